using RenriRix.Utils.QPD.Extensions;
using System;

namespace RenriRix.Utils.QPD.Data
{
    /// <summary> This class holds a value belonging to an attribute id. </summary>
    public class ProductAttribute
    {
        /// <summary>
        /// Creates an attribute with a registrered name if the attribute exists. Otherwise it treats the attribute as custom and the is the name of the id.
        /// </summary>
        /// <param name="attrId"> The attribute id of the value. </param>
        public ProductAttribute(short attrId) : this(attrId, eaid.GetMCName(attrId)) { }


        /// <summary>
        /// Set once Type has been given explicitly. After that, the Type setter refuses to change
        /// it.
        /// </summary>
        private bool TypeIsSet;
        private Type Type_m;
        protected object Value;

        /// <summary>
        /// Guards Type_m, TypeIsSet and Value together. Clear and ToString read Value without
        /// taking it.
        /// </summary>
        private readonly Object valueAndTypeLock = new object();

        public ProductAttribute(short attrId, string name)
        {
            AttributeID = attrId;
            AttributeName = name;
        }


        public ProductAttribute(short attrId, string name, Type type) : this(attrId, name)
        {
            Type = type;
        }

        public short AttributeID { get; set; }

        public string AttributeName { get; set; }

        /// <summary>
        /// Indicates wether or not the attribute is simple type or string.
        /// </summary>
        public bool IsSimpleType => Type.IsSimpleTypeInQpd();

        /// <summary>
        /// Indicates wether or not the attribute is complex type.
        /// </summary>
        public bool IsComplexType => Type.IsComplexTypeInQpd();

        /// <summary>
        /// Indicates wether or not the attribute is one dimention array or a collection.
        /// </summary>
        public bool IsArray => Type.IsArrayInQpd();

        /// <summary>
        /// Indicates wether or not the attribute is one dimention array of simple types or ICOllection of simple types.
        /// </summary>
        public bool IsSimpleTypeArray => Type.IsSimpleTypeArrayInQpd();

        /// <summary>
        /// Indicates wether or not the attribute is one dimention array of complex types or ICOllection of compolex types.
        /// </summary>
        public bool IsComplexTypeArray => Type.IsComplexTypeArrayInQpd();

        /// <summary>
        /// A value set to null counts as not set.
        /// </summary>
        public bool IsValueSet => Value != null;

        public void Clear() => Value = null;

        public override bool Equals(object other) => other is ProductAttribute && Equals((ProductAttribute)other);

        /// <summary>
        /// Throws NullReferenceException when other is null.
        /// </summary>
        public bool Equals(ProductAttribute other) =>
            AttributeID == other.AttributeID &&
            AttributeName == other.AttributeName &&
            IsValueEqual(other);

        public bool IsValueEqual(ProductAttribute other)
        {
            var value1 = GetValue<object>();
            var value2 = other.GetValue<object>();
            var value1IsNull = value1 == null;
            var value2IsNull = value2 == null;
            // Both values must be null or both non-null before CompareUtils is consulted.
            return Type.Equals(other.Type) && value1IsNull == value2IsNull && CompareUtils.AreEqual(this, other);
        }

        /// <summary>
        /// Uses reference identity, so two attributes that are Equal can still hash differently.
        /// Avoid using them as keys in hashed collections.
        /// </summary>
        public override int GetHashCode() => base.GetHashCode();

        public Type Type
        {
            // An unset type reads as object but is not fixed. Setting it later is still allowed.
            get
            {
                lock (valueAndTypeLock)
                {
                    if (Type_m == null)
                        Type_m = typeof(object);
                    return Type_m;
                }
            }
            set
            {
                lock (valueAndTypeLock)
                {
                    // Assigning the same type again is a no-op. A different type after the first
                    // assignment throws.
                    if (Type_m != value)
                    {
                        if (TypeIsSet)
                            throw new Exception("The type cannot be changed after it is determined.");

                        TypeIsSet = true;
                        Type_m = value;
                    }
                }
            }
        }

        /// <summary>
        /// Element type does not make sense for non-latent types. If type is a non-latent type HasElementType is false.
        /// </summary>
        public Type ElementType => Type.GetElementTypeInQpd();

        public T GetValue<T>()
        {
            lock (valueAndTypeLock)
            {
                // The cast throws InvalidCastException when T does not match the stored value. A
                // null value gives default(T), so 0 for int.
                return Value == null ? default(T) : (T)Value;
            }
        }

        public T SetValue<T>(T value)
        {
            lock (valueAndTypeLock)
            {
                // Fixes the type to T, so a later SetValue with another T throws.
                Type = typeof(T);
                Value = value;
                return GetValue<T>();
            }
        }

        public object SetValue(object value)
        {
            lock (valueAndTypeLock)
            {
                // Infers the type from the value without marking it fixed, so a later typed set
                // can still replace it. A null value leaves the type as object.
                if (TypeIsSet == false)
                {
                    Type_m = value != null ? value.GetType() : typeof(object);
                }
                Value = value;
                return Value;
            }
        }

        /// <summary>
        /// Fixes the type explicitly. It does not check that value is actually of that type.
        /// </summary>
        public object SetValue(object value, Type type)
        {
            lock (valueAndTypeLock)
            {
                Type = type;
                Value = value;
                return Value;
            }
        }

        public bool TrySetValue<T>(T value)
        {
            lock (valueAndTypeLock)
            {
                var oldValue = Value;
                try
                {
                    // The first successful typed set fixes the type to T.
                    if (TypeIsSet == false)
                    {
                        Type = typeof(T);
                    }
                    else if (!Type.IsAssignableFrom(typeof(T)))
                    {
                        return false;
                    }
                    Value = value;
                    // Reads the value back to confirm it, since GetValue may throw on the cast.
                    // The catch then restores the old value.
                    return value == null || GetValue<T>().Equals(value);
                }
                catch (Exception)
                {
                    // Ignore this exception, restore the old value and return false.
                }
                Value = oldValue;
                return false;
            }
        }

        public override string ToString() => $"[{AttributeID}] \'{AttributeName}\' = ({Type}) {Value}";
    }
}
