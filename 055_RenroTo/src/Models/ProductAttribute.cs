/*
 * Holds one attribute of a product-database element: an id, a name, a value, and a declared Type
 * that becomes fixed once it is set explicitly. Type, TypeIsSet and Value are read and changed
 * under one lock, so they stay in step. The SetValue overloads differ in how they treat the type:
 * SetValue(object) takes the value's runtime type, SetValue<T> forces T, and SetValue(object,
 * Type) fixes the given type. The SetValueAccordingToType overloads parse text into the declared
 * type and split lists and arrays on ';'. Equality compares id, name, type and contents, and Clone
 * carries over an explicitly set type.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using RenroTo.Models.OverridedMagiQpd;
using RenroTo.Utils;

namespace RenroTo.Models
{
    /// <summary> This class holds a value belonging to an attribute id. </summary>
    public class ProductAttribute
    {
        /// <summary>
        /// Leaves AttributeID at 0 and AttributeName null, and Type reads as object until something
        /// sets it.
        /// </summary>
        public ProductAttribute() { }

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
        /// <summary>
        /// Backing field of Type. It is null until first read or set, and is then read as
        /// typeof(object).
        /// </summary>
        private Type Type_m;
        /// <summary>
        /// Callers change the value through SetValue, TrySetValue, SetValueAccordingToType or
        /// Clear, which also keep Type in step with it.
        /// </summary>
        public object Value { get; protected set; }

        /// <summary>
        /// Guards Type_m, TypeIsSet and Value together.
        /// </summary>
        private readonly Object valueAndTypeLock = new object();

        /// <summary>
        /// Leaves Type unset, so the first SetValue(object) takes the runtime type of the value it
        /// is given.
        /// </summary>
        public ProductAttribute(short attrId, string name)
        {
            AttributeID = attrId;
            AttributeName = name;
        }

        /// <summary>
        /// A non-null type marks TypeIsSet here, so later SetValue(object) calls keep this type
        /// instead of taking the value's.
        /// </summary>
        public ProductAttribute(short attrId, string name, Type type) : this(attrId, name)
        {
            Type = type;
        }

        public short AttributeID { get; set; }

        public string AttributeName { get; set; }

        /// <summary> Name of the native structure the value is stored as ("" for simple values). </summary>
        public string StructureType { get; set; }

        public bool IsSimpleType => IsSimpleTypeInQpd(Type);

        public bool IsComplexType => Type.IsClass && !IsSimpleType && !IsArray;

        /// <summary>
        /// A string implements IEnumerable but counts as simple, so it is not an array, while
        /// List&lt;float&gt; is.
        /// </summary>
        public bool IsArray => Type.IsArray && Type.HasElementType || !IsSimpleType && typeof(IEnumerable).IsAssignableFrom(Type);

        public bool IsSimpleTypeArray => IsArray && GetElementTypeOf(Type) is Type elementType && IsSimpleTypeInQpd(elementType);

        public bool IsComplexTypeArray => IsArray && GetElementTypeOf(Type) is Type elementType && elementType.IsClass && !IsSimpleTypeInQpd(elementType);

        /// <summary>
        /// Unlike IsArray, this is null for List&lt;float&gt;, even though IsSimpleTypeArray is
        /// true for that type.
        /// </summary>
        public Type ElementType => !Type.IsArray ? null : GetElementTypeOf(Type);

        /// <summary>
        /// A value set to null counts as not set.
        /// </summary>
        public bool IsValueSet => Value != null;

        /// <summary>
        /// Only the value is dropped; Type and TypeIsSet stay, so a later value is still checked
        /// against the fixed type.
        /// </summary>
        public void Clear() => Value = null;

        public override bool Equals(object other) => other is ProductAttribute && Equals((ProductAttribute)other);

        public bool Equals(ProductAttribute other) =>
            AttributeID == other.AttributeID &&
            AttributeName == other.AttributeName &&
            IsValueEqual(other);

        /// <summary>
        /// When either value is null, both must be null and the types equal. Otherwise the types
        /// must match and the contents are compared by CommonUtils.IsRecordsContainSameValues.
        /// </summary>
        public bool IsValueEqual(ProductAttribute other)
        {
            var value1 = GetValue<object>();
            var value2 = other.GetValue<object>();
            if (value1 == null || value2 == null)
                return Type.Equals(other.Type) && value1 == value2;
            return Type.Equals(other.Type) && CommonUtils.IsRecordsContainSameValues(value1, value2);
        }

        public override int GetHashCode() => base.GetHashCode();

        public Type Type
        {
            get
            {
                lock (valueAndTypeLock)
                {
                    // Filling in object here does not set TypeIsSet, so an explicit type can still
                    // be given later.
                    if (Type_m == null)
                        Type_m = typeof(object);
                    return Type_m;
                }
            }
            set
            {
                lock (valueAndTypeLock)
                {
                    // Setting the same type again does nothing, even after it is fixed. Setting a
                    // different type after that throws.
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

        public T GetValue<T>()
        {
            lock (valueAndTypeLock)
            {
                // The cast unboxes exactly. A short 3 read with GetValue<int> throws
                // InvalidCastException, while GetValue<object> returns it.
                return Value == null ? default(T) : (T)Value;
            }
        }

        public T SetValue<T>(T value)
        {
            lock (valueAndTypeLock)
            {
                // A value that fits the declared type keeps it; otherwise the type becomes T.
                if (typeof(T) == typeof(object) || (TypeIsSet && Type_m.IsInstanceOfType(value)))
                    return (T)SetValue((object)value);
                // If the type is unset, T becomes the fixed type. If it is fixed to another type,
                // this throws: with the type fixed as string, SetValue<int>(5) ends here and
                // throws.
                Type = typeof(T);
                Value = value;
                // The result is read back through GetValue<T>, so the caller gets the stored value
                // cast to T.
                return GetValue<T>();
            }
        }

        public object SetValue(object value)
        {
            lock (valueAndTypeLock)
            {
                if (TypeIsSet == false)
                {
                    // Without an explicit type, each call replaces the type with the value's
                    // runtime type (or object for null) and leaves TypeIsSet false, so the next
                    // value can change it again.
                    Type_m = value != null ? value.GetType() : typeof(object);
                }
                Value = value;
                return Value;
            }
        }

        public object SetValue(object value, Type type)
        {
            lock (valueAndTypeLock)
            {
                // Throws if the type is already fixed to a different one. The value itself is not
                // checked against the type.
                Type = type;
                Value = value;
                return Value;
            }
        }

        public bool TrySetValue<T>(T value)
        {
            lock (valueAndTypeLock)
            {
                // This is kept so that a failed conversion or comparison can restore the previous
                // value.
                var oldValue = Value;
                try
                {
                    if (TypeIsSet == false)
                    {
                        // With no type yet, T becomes the fixed type.
                        Type = typeof(T);
                    }
                    else if (!Type.IsAssignableFrom(typeof(T)))
                    {
                        // A declared float with T = int is rejected here and the value is left as
                        // it was.
                        return false;
                    }
                    Value = value;
                    // Reads the value back as T and compares it to the input; null always counts
                    // as success.
                    return value == null || GetValue<T>().Equals(value);
                }
                catch (Exception)
                {
                }
                Value = oldValue;
                return false;
            }
        }

        /// <summary>
        /// Converts the text to the declared Type and stores it. Lists take ';'-separated items.
        /// </summary>
        public bool SetValueAccordingToType(string valueStr)
        {
            // Raw text, including null or empty, is stored as is for string and object types.
            if (Type == typeof(string) || Type == typeof(object))
            {
                SetValue((object)valueStr);
                return true;
            }
            if (string.IsNullOrEmpty(valueStr))
            {
                Clear();
                return true;
            }
            // For List<float>, "1; 2,5" splits into "1" and "2,5", which convert to 1 and 2.5. The
            // first item that fails returns false and leaves the value unchanged.
            if (Type.IsGenericType && Type.GetGenericTypeDefinition() == typeof(List<>))
            {
                var elementType = Type.GetGenericArguments()[0];
                var list = (IList)Activator.CreateInstance(Type);
                foreach (var item in valueStr.Split(';'))
                {
                    if (!TryConvert(item.Trim(), elementType, out object converted))
                        return false;
                    list.Add(converted);
                }
                SetValue((object)list);
                return true;
            }
            // If any item fails, this falls through to converting the whole string as one value.
            if (Type.IsArray && TryConvertArray(valueStr.Split(';'), Type.GetElementType(), out object array))
            {
                SetValue(array);
                return true;
            }
            if (TryConvert(valueStr, Type, out object value))
            {
                SetValue(value);
                return true;
            }
            return false;
        }

        /// <summary>
        /// Stores the value converted to the declared Type.
        /// </summary>
        public bool SetValueAccordingToType(object valueObj)
        {
            // Null and values already of the declared type are stored directly. Anything else goes
            // through invariant text, so a double 2.5 for a float type becomes "2.5" and then
            // 2.5f.
            if (valueObj == null || Type.IsInstanceOfType(valueObj))
            {
                SetValue(valueObj);
                return true;
            }
            return SetValueAccordingToType(Convert.ToString(valueObj, CultureInfo.InvariantCulture));
        }

        public ProductAttribute Clone()
        {
            var clone = new ProductAttribute(AttributeID, AttributeName) { StructureType = StructureType };
            // Without an explicit type, the clone takes its type from the copied value in
            // SetValue(object).
            if (TypeIsSet)
                clone.Type = Type;
            // The value is copied through CommonUtils.CloneObject before it is stored in the
            // clone.
            clone.SetValue(CommonUtils.CloneObject(GetValue<object>()));
            return clone;
        }

        /// <summary> The value as a list of octave-band attenuations (dLw). </summary>
        public List<QvDpLwPointsGeneral> DLwArrayToList() => CommonUtils.DLwArrayToList(this);

        private static bool TryConvertArray(string[] items, Type elementType, out object array)
        {
            // The out array stays null unless every item converts.
            var result = Array.CreateInstance(elementType, items.Length);
            array = null;
            for (int i = 0; i < items.Length; i++)
            {
                if (!TryConvert(items[i].Trim(), elementType, out object converted))
                    return false;
                result.SetValue(converted, i);
            }
            array = result;
            return true;
        }

        private static bool TryConvert(string text, Type type, out object value)
        {
            value = null;
            try
            {
                // Enum names match case-insensitively. A bool also accepts "0" and "1". Anything
                // else has commas turned into dots and is parsed with the invariant culture, so
                // "3,5" as float gives 3.5.
                if (type.IsEnum)
                    value = Enum.Parse(type, text, true);
                else if (type == typeof(bool) && (text == "0" || text == "1"))
                    value = text == "1";
                else
                    value = Convert.ChangeType(text.Replace(',', '.'), type, CultureInfo.InvariantCulture);
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// decimal is not primitive, so it does not count as simple here.
        /// </summary>
        private static bool IsSimpleTypeInQpd(Type type) => type.IsPrimitive || type == typeof(string) || type.IsEnum;

        /// <summary>
        /// Takes an array's element type, or otherwise the first generic argument, so
        /// List&lt;float&gt; gives float.
        /// </summary>
        private static Type GetElementTypeOf(Type type) => type.GetElementType() ?? type.GetGenericArguments().FirstOrDefault();

        /// <summary>
        /// For example: "[12] 'Name' = (System.Single) 2.5".
        /// </summary>
        public override string ToString() => $"[{AttributeID}] \'{AttributeName}\' = ({Type}) {Value}";
    }
}
