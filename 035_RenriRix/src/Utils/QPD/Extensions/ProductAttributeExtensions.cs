using RenriRix.Utils.QPD.Data;
using System;

namespace RenriRix.Utils.QPD.Extensions
{
    public static class ProductAttributeExtensions
    {
        /// <summary>
        /// Converts the string to the attribute's declared Type before storing it.
        /// </summary>
        public static void SetValueAccordingToType(this ProductAttribute productAttribute, string value)
        {
            var propertyType = productAttribute.Type;
            if (propertyType != typeof(string))
            {
                object convertedValue;
                // The Try result is ignored. Whatever ends up in convertedValue is stored, so a
                // failed parse still overwrites the previous value.
                if (propertyType.IsPrimitive)
                    ParseUtils.TryParsePrimitive(value, propertyType, out convertedValue);
                else
                    ParseUtils.TryParse(value, propertyType, out convertedValue);
                productAttribute.SetValue(convertedValue);
            }
            else
            {
                // The generic overload sets Type to string. This is allowed because the type is
                // already string.
                productAttribute.SetValue<string>(value);
            }
        }
    }
}
