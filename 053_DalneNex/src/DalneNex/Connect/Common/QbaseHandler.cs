using System;
using System.IO;
using Qbase;
using RenroTo.QbaseHandlers;

namespace DalneNex.Connect.Common
{
    /// <summary>
    /// Reads from a product's database stream through the product-database engine.
    /// </summary>
    public static class QbaseHandler
    {
        /// <summary>
        /// Writes the 3D model of the product (the model stored under the product's id) to a temp file and returns its
        /// path; null when the database has no model for it.
        /// </summary>
        public static string GetQmodel(MemoryStream qpd, uint classId, string productId)
        {
            var file = new CQbaseFile();
            if (qpd == null || string.IsNullOrEmpty(productId) || !file.readStreamBuffer(qpd))
                return null;
            try
            {
                qpd.Position = 0;
                MemoryStream model = null;
                if (!file.existRec(classId, productId) || !new QbaseController(file).Get3DGeometry(productId, ref model) || model == null)
                    return null;
                string path = Path.Combine(GenericUtils.GetTempPath(), $"{productId}_{Guid.NewGuid():N}.qmd");
                Directory.CreateDirectory(Path.GetDirectoryName(path));
                File.WriteAllBytes(path, model.ToArray());
                return path;
            }
            finally
            {
                file.closeDatabase();
            }
        }
    }
}
