using System.Collections.Generic;
using System.Linq;
using Autodesk.AutoCAD.DatabaseServices;
using RenriRix.Data;
using AcadApp = Autodesk.AutoCAD.ApplicationServices.Core.Application;

namespace DalneNex.Connect.AutoCAD.Commands
{
    /// <summary>
    /// Base of the commands that browse products and insert the selected ones: the operation browses, the
    /// post-operation inserts. When the feature asks for it, the handles of the objects the insert created are
    /// collected.
    /// </summary>
    public abstract partial class InsertCommandBase : CommandBase
    {
        /// <summary>
        /// Handles of the objects the last insert created (when Info.CollectObjectHandles is set), else null.
        /// </summary>
        protected List<string> CollectedHandles { get; private set; }

        /// <summary>
        /// The connection info of the button the command runs from.
        /// </summary>
        protected DalneNexConnectionInfo ConnectionInfo => productSelection?.Settings?.ActiveButton?.ConnInfo;

        public override bool StartOperation(params object[] parameters)
        {
            return productSelection.BrowseProducts();
        }

        public override bool StartPostOperation(params object[] parameters)
        {
            var before = Info?.CollectObjectHandles == true ? DrawingHandles() : null;
            bool result = productSelection.InsertProducts();
            CollectedHandles = before == null ? null : DrawingHandles().Except(before).ToList();
            return result;
        }

        /// <summary>
        /// Inserts one product that the product browser hands over while it stays open (InsertWithoutClosingHandler).
        /// </summary>
        protected bool InsertProductWithoutClosingHandler(ProductData productData)
        {
            return new ProductCreator(productSelection.Settings, productData).Insert();
        }

        private static HashSet<string> DrawingHandles()
        {
            var db = AcadApp.DocumentManager.MdiActiveDocument.Database;
            var handles = new HashSet<string>();
            using (var t = db.TransactionManager.StartTransaction())
            {
                var space = (BlockTableRecord)t.GetObject(db.CurrentSpaceId, OpenMode.ForRead);
                foreach (ObjectId id in space)
                    handles.Add(id.Handle.ToString());
                t.Commit();
            }
            return handles;
        }
    }
}
