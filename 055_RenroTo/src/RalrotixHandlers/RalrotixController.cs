using RenroTo.Models;
using RenroTo.QbaseHandlers;

namespace RenroTo.RalrotixHandlers
{
    /// <summary>
    /// The product database the tools read products and groups from: the database open in QbaseController.Current.
    /// </summary>
    public class RalrotixController
    {
        private static readonly RalrotixController current = new RalrotixController();

        public static RalrotixController Current => current;

        /// <summary>
        /// Reads the product (with its variants unless liteRead) into the given product; false when the database
        /// holds no such product or no database is open.
        /// </summary>
        public bool ReadProduct(uint classId, string id, Product product, bool liteRead)
        {
            return QbaseController.Current != null && QbaseController.Current.ReadProduct(classId, id, product, !liteRead);
        }

        /// <summary> Reads the group into the given group; false when the database holds no such group. </summary>
        public bool ReadGroup(uint classId, string id, Group group)
        {
            return QbaseController.Current != null && QbaseController.Current.ReadGroup(classId, id, group);
        }
    }
}
