using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Qbase;
using RenriRix.Data;
using RenriRix.Extensions;
using RenriRix.Interfaces;
using RenroTo.Models;
using RenroTo.QbaseHandlers;

namespace RenriRix
{
    /// <summary>
    /// Work on a received product's database stream through the product-database engine: its metadata, and the family
    /// or size database the host inserts.
    /// </summary>
    public static class QpdUtils
    {
        /// <summary>
        /// Fills the product's ids and classes that the page left out from its database (the first record), and brings
        /// class id and part class in line. An MRV stream is not a product database: only the classes are synced.
        /// </summary>
        public static void SetAdditionalProductData(ProductData data, bool isMrv)
        {
            if (!isMrv)
            {
                var ids = ReadIds(data.QpdStream);
                if (string.IsNullOrEmpty(data.ProductID) && ids.Count > 0)
                    data.ProductID = ids.Keys.First();
                if (data.ClassID == 0 && data.ProductID != null && ids.TryGetValue(data.ProductID, out var classIds) && classIds.Length > 0)
                    data.ClassID = classIds[0];
            }
            data.SyncClassIdAndPartClassIdNameAndValue();
        }

        /// <summary>
        /// Writes the selection tool's modifications into the product's database stream: each attribute value (by
        /// name) on the record the modification was made from, converted to the type the record holds it in.
        /// </summary>
        public static void ApplyModifications(ProductData data, bool useMrvInsteadOfQpd)
        {
            if (useMrvInsteadOfQpd || data.Modifications == null)
                return;
            var file = Open(data.QpdStream);
            try
            {
                var ids = new QbaseController(file).ReadAllIDs();
                foreach (var modification in data.Modifications)
                {
                    foreach (uint classId in ids[modification.OriginalID])
                    {
                        file.fetchEqualRec(classId, modification.OriginalID);
                        foreach (var modified in modification.ProductAttributes)
                        {
                            short attributeId = eaid.GetMCKey(modified.Name);
                            if (attributeId == 0)
                                throw new InvalidDataException($"'{modified.Name}' is no attribute name.");
                            object stored = null;
                            var attribute = file.getStruct(attributeId, ref stored) && stored is ProductAttribute held
                                ? held : new ProductAttribute(attributeId, modified.Name, typeof(string));
                            if (!attribute.SetValueAccordingToType(modified.Value))
                                throw new InvalidDataException($"'{modified.Value}' is no value of {modified.Name} ({attribute.Type.Name}).");
                            file.setStruct(attributeId, attribute);
                        }
                        file.saveRec();
                    }
                }
                data.QpdStream = Write(file);
            }
            finally
            {
                file.closeDatabase();
            }
        }

        /// <summary> Keeps in the stream only the product and its chosen size. </summary>
        public static void CreateSizeDatabase(IDalneNexSearchProductsArgs info, ProductData data) =>
            Reduce(data, id => id == data.ProductID || id == data.VariantID);

        /// <summary> Keeps in the stream only the product family (the product and the records it was sent with for it). </summary>
        public static void CreateFamilyDatabase(IDalneNexSearchProductsArgs info, ProductData data) =>
            Reduce(data, id => id == data.ProductID || data.VariantIDs == null || data.VariantIDs.ContainsKey(id));

        private static void Reduce(ProductData data, Func<string, bool> keep)
        {
            var file = Open(data.QpdStream);
            try
            {
                var controller = new QbaseController(file);
                var remove = controller.ReadAllIDs().Where(pair => !keep(pair.Key)).ToDictionary(pair => pair.Key, pair => pair.Value);
                if (remove.Count > 0 && !controller.RemoveEntries(remove))
                    throw new InvalidOperationException("Removing records from the product database failed.");
                data.QpdStream = Write(file);
                SetAdditionalProductData(data, false);
            }
            finally
            {
                file.closeDatabase();
            }
        }

        private static MemoryStream Write(CQbaseFile file)
        {
            MemoryStream stream = null;
            if (!file.writeStreamBuffer(ref stream))
                throw new InvalidOperationException("Writing the product database failed.");
            return stream;
        }

        private static Dictionary<string, uint[]> ReadIds(MemoryStream stream)
        {
            var file = Open(stream);
            try
            {
                return new QbaseController(file).ReadAllIDs();
            }
            finally
            {
                file.closeDatabase();
            }
        }

        private static CQbaseFile Open(MemoryStream stream)
        {
            var file = new CQbaseFile();
            if (stream == null || !file.readStreamBuffer(stream))
                throw new InvalidDataException("The product data stream is not a product database.");
            stream.Position = 0;
            return file;
        }
    }
}
