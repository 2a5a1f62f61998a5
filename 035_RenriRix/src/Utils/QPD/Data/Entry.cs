/*
 * Holds one catalogue entry: a class id and name, a string ID, an untyped Parent, and its
 * attributes keyed by short attribute id. Lookups by name convert the name to an id with
 * eaid.GetMCKey and then use the id-based methods. SetAttribute creates a missing attribute with
 * the given type before storing the value, while AddAttribute inserts directly and throws on a
 * duplicate id.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using RenroTo.Models;

namespace RenriRix.Utils.QPD.Data
{
    public class Entry
    {
        protected Dictionary<short, ProductAttribute> AttributesDictionary;

        /// <summary>
        /// Takes the class name from ecid.GetClassName and then runs the three-argument
        /// constructor.
        /// </summary>
        public Entry(uint cid, string id) : this(cid, ecid.GetClassName(cid), id) { }

        public Entry(uint classId, string className, string id)
        {
            ClassID = classId;
            ClassName = className;
            ID = id;

            AttributesDictionary = new Dictionary<short, ProductAttribute>();
        }

        public uint ClassID { get; set; }

        public string ClassName { get; set; }

        /// <summary> ID is a string because in the future it is desired to support prefix etc. in the id </summary>
        public string ID { get; set; }

        public object Parent { get; set; }

        #region attribute methods

        public bool HasAttribute(short attId) => // Note that this doesn't guarantee that the value is not null.
            AttributesDictionary.ContainsKey(attId);

        public bool HasAttribute(string name) => // Note that this doesn't guarantee that the value is not null.
            AttributesDictionary.ContainsKey(eaid.GetMCKey(name));

        public List<ProductAttribute> GetAttributes() =>
            AttributesDictionary.Values.ToList();

        public ProductAttribute GetAttribute(short attId) =>
            AttributesDictionary.TryGetValue(attId, out var attribute) ?
            attribute :
            null;

        public ProductAttribute GetAttribute(string name) =>
            GetAttribute(eaid.GetMCKey(name));

        /// <summary>
        /// The type is taken from T only when the attribute is created. For an existing attribute,
        /// ProductAttribute throws if its fixed type differs from T.
        /// </summary>
        public void SetAttribute<T>(short attId, T value)
        {
            var productAttribute = GetAttribute(attId);
            if (productAttribute == null)
            {
                productAttribute = AddAttribute(attId, typeof(T));
            }
            productAttribute.SetValue(value);
        }

        public void SetAttribute(short attId, object value, Type type)
        {
            var productAttribute = GetAttribute(attId);
            if (productAttribute == null)
            {
                productAttribute = AddAttribute(attId, type);
            }
            productAttribute.SetValue(value, type);
        }

        public ProductAttribute AddAttribute(short attId, Type type)
        {
            var att = new ProductAttribute(attId, eaid.GetMCName(attId), type);
            return AddAttribute(att);
        }

        public ProductAttribute AddAttribute(ProductAttribute attribute)
        {
            // Dictionary.Add throws ArgumentException when the id is already present, so callers
            // that may repeat an id should use SetAttribute.
            AttributesDictionary.Add(attribute.AttributeID, attribute);
            return attribute;
        }


        public void RemoveAttribute(short attId)
        {
            if (HasAttribute(attId))
            {
                AttributesDictionary.Remove(attId);
            }
        }


        /// <summary>
        /// Unlike RemoveAttribute, which ignores absent ids, this throws for an absent id. For a
        /// present one it keeps the attribute and its type and only nulls the value.
        /// </summary>
        public void ClearAttribute(short attId)
        {
            var productAttribute = GetAttribute(attId);
            if (productAttribute == null)
                throw new NullReferenceException($"Entry doesn't have the specified attribute (id='{attId}' name='{eaid.GetMCName(attId)}'");
            productAttribute.Clear();
        }

        #endregion attribute methods
    }
}
