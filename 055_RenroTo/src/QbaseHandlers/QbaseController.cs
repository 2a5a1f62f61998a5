using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using RenroTo.Models;
using Qbase;

namespace RenroTo.QbaseHandlers
{
    /// <summary>
    /// Reads and writes products, variants and groups of the open product database (.qpd) through Qbase.
    /// A record is stored under its class id and id; each attribute under its attribute id. A variant's
    /// record also holds the id of its product (attribute eaid.ProductID), so a product is read back with
    /// its variants.
    /// </summary>
    public class QbaseController
    {
        private readonly object fileLock = new object();

        /// <summary> The controller of the database the user works on. </summary>
        public static QbaseController Current { get; set; }

        public QbaseController() : this(new CQbaseFile())
        {
            CurrentQBaseFile.createFile();
        }

        public QbaseController(CQbaseFile qbaseFile)
        {
            CurrentQBaseFile = qbaseFile;
        }

        public CQbaseFile CurrentQBaseFile { get; }

        /// <summary> The manufacturer whose database is open. </summary>
        public string Manufacturer { get; set; }

        #region 3D models

        /// <summary>
        /// The 3D model (Qmodel) stored under the given name; false when the database holds none.
        /// </summary>
        public bool Get3DGeometry(string modelName, ref MemoryStream stream)
        {
            lock (fileLock)
            {
                return !string.IsNullOrEmpty(modelName) && CurrentQBaseFile.readStream(modelName, ref stream);
            }
        }

        #endregion

        #region Write

        /// <summary> Creates the product's record (and its variants' records) and saves them. </summary>
        public bool CreateProduct(Product product, bool saveVariants)
        {
            lock (fileLock)
            {
                if (!CurrentQBaseFile.existRec(product.ClassID, product.ID))
                {
                    CurrentQBaseFile.createRec(product.ClassID, product.ID);
                }
                return SaveProductWithoutUpdate(product, saveVariants);
            }
        }

        /// <summary> Runs the product's update before save and saves it with its variants. </summary>
        public bool SaveProduct(Product product)
        {
            product.ProductUpdateBeforeSave(true);
            lock (fileLock)
            {
                bool success = WriteRecord(product, null);
                foreach (var variant in product.Variants ?? new List<Variant>())
                {
                    success &= SaveVariant(variant);
                }
                return success;
            }
        }

        /// <summary> Saves the product as it is, and its variants as they are when saveVariants is set. </summary>
        public bool SaveProductWithoutUpdate(Product product, bool saveVariants)
        {
            lock (fileLock)
            {
                bool success = WriteRecord(product, null);
                if (saveVariants)
                {
                    foreach (var variant in product.Variants ?? new List<Variant>())
                    {
                        success &= SaveVariant(variant, false);
                    }
                }
                return success;
            }
        }

        public bool SaveVariant(Variant variant)
        {
            return SaveVariant(variant, true);
        }

        /// <summary> Saves a variant under its product (its Parent), after its update before save when asked. </summary>
        public bool SaveVariant(Variant variant, bool updateBeforeSave)
        {
            if (updateBeforeSave)
            {
                variant.VariantUpdateBeforeSave();
            }
            lock (fileLock)
            {
                return WriteRecord(variant, (variant.Parent as BaseElement)?.ID);
            }
        }

        private bool WriteRecord(BaseElement element, string ownerId)
        {
            if (!CurrentQBaseFile.existRec(element.ClassID, element.ID) && !CurrentQBaseFile.createRec(element.ClassID, element.ID))
            {
                return false;
            }
            if (!CurrentQBaseFile.fetchEqualRec(element.ClassID, element.ID))
            {
                return false;
            }
            foreach (var attributeId in CurrentQBaseFile.getAttributeIds())
            {
                CurrentQBaseFile.removeAttribute(attributeId);
            }
            foreach (var attribute in element.Attributes.Values)
            {
                if (attribute.IsValueSet)
                {
                    CurrentQBaseFile.setStruct(attribute.AttributeID, attribute.Clone());
                }
            }
            if (ownerId != null)
            {
                CurrentQBaseFile.setStruct(eaid.ProductID, ownerId);
            }
            return CurrentQBaseFile.saveRec();
        }

        #endregion

        #region Read

        /// <summary> Every record of the database (or of one class): id and the class ids it is stored under. </summary>
        public Dictionary<string, uint[]> ReadAllIDs(uint? classID = null)
        {
            var ids = new Dictionary<string, List<uint>>();
            lock (fileLock)
            {
                string id = null;
                uint classId = 0;
                for (bool found = CurrentQBaseFile.fetchFirstMember(classID ?? 0); found; found = CurrentQBaseFile.fetchNextMember())
                {
                    CurrentQBaseFile.getObjId(ref id);
                    CurrentQBaseFile.getClassId(ref classId);
                    if (!ids.TryGetValue(id, out var classes))
                    {
                        ids.Add(id, classes = new List<uint>());
                    }
                    classes.Add(classId);
                }
            }
            return ids.ToDictionary(pair => pair.Key, pair => pair.Value.ToArray());
        }

        /// <summary> Removes the given records. </summary>
        public bool RemoveEntries(Dictionary<string, uint[]> ids)
        {
            bool success = true;
            lock (fileLock)
            {
                foreach (var pair in ids)
                {
                    foreach (var classId in pair.Value)
                    {
                        success &= CurrentQBaseFile.deleteRec(classId, pair.Key);
                    }
                }
            }
            return success;
        }

        /// <summary>
        /// Reads the product's attributes, and (when readVariants is set) its variants, into the given product.
        /// False when the database holds no such product.
        /// </summary>
        public bool ReadProduct(uint classId, string id, Product product, bool readVariants)
        {
            lock (fileLock)
            {
                if (!ReadRecord(classId, id, product))
                {
                    return false;
                }
                if (readVariants)
                {
                    product.Variants = new List<Variant>();
                    var variantFactory = new VariantFactory();
                    foreach (var pair in ReadAllIDs())
                    {
                        foreach (var variantClassId in pair.Value)
                        {
                            object owner = null;
                            if (CurrentQBaseFile.fetchEqualRec(variantClassId, pair.Key) && CurrentQBaseFile.getStruct(eaid.ProductID, ref owner) && Equals(owner, id))
                            {
                                var variant = variantFactory.GetVariantTemplate(variantClassId, product);
                                ReadRecord(variantClassId, pair.Key, variant);
                                product.Variants.Add(variant);
                            }
                        }
                    }
                }
            }
            product.ProductUpdateAfterRead(classId, this, false);
            return true;
        }

        public bool ReadGroup(uint classId, string id, Group group)
        {
            lock (fileLock)
            {
                return ReadRecord(classId, id, group);
            }
        }

        private bool ReadRecord(uint classId, string id, BaseElement element)
        {
            if (!CurrentQBaseFile.fetchEqualRec(classId, id))
            {
                return false;
            }
            element.ClassID = classId;
            element.ClassName = ecid.GetClassName(classId);
            element.ID = id;
            foreach (var attributeId in CurrentQBaseFile.getAttributeIds())
            {
                object value = null;
                if (CurrentQBaseFile.getStruct(attributeId, ref value) && value is ProductAttribute stored)
                {
                    element.Attributes[stored.AttributeName] = stored.Clone();
                }
            }
            return true;
        }

        #endregion
    }
}
