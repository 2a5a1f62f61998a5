/*
 * Opens a product database from a memory stream and flattens its product-to-class id table into
 * one entry per product and class pair. Each entry also gets the part class id that the product
 * database server computes from the class id.
 */
using System.Collections.Generic;
using System.IO;
using MagiQpdSrv;
using Qbase;
using RenriRix.Data;
using RenroTo.QbaseHandlers;

namespace RenriRix.Utils.QPD
{
    /// <summary>
    /// Reads the products of a product database stream (the CAD add-on's dataset).
    /// </summary>
    public static class DatasetReader
    {
        public static List<DatasetEntry> ReadEntries(MemoryStream datasetStream)
        {
            var entries = new List<DatasetEntry>();
            var file = new CQbaseFile();
            // A stream that cannot be read gives an empty list rather than an exception, so
            // callers cannot tell it apart from a database without products.
            if (!file.readStreamBuffer(datasetStream))
            {
                return entries;
            }
            try
            {
                // Each pair holds a product id and its class ids. A product with three class ids
                // gives three entries that share the same ProductId.
                foreach (var pair in new QbaseController(file).ReadAllIDs())
                {
                    foreach (uint classId in pair.Value)
                    {
                        entries.Add(new DatasetEntry
                        {
                            ProductId = pair.Key,
                            ClassId = classId,
                            PartClassId = (uint)QpdSrv.qpdClassIdToPcId(classId)
                        });
                    }
                }
            }
            finally
            {
                // Closing in finally also runs when reading the ids or converting a class id
                // throws.
                file.closeDatabase();
            }
            return entries;
        }
    }
}
