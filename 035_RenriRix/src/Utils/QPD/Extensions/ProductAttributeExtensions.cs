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
                // Only a successful parse or an empty value is stored, so a failed parse keeps the
                // previous value and type, and an empty value clears it.
                bool parsed;
                if (propertyType.IsPrimitive)
                    parsed = ParseUtils.TryParsePrimitive(value, propertyType, out convertedValue);
                else
                    parsed = ParseUtils.TryParse(value, propertyType, out convertedValue);
                if (parsed || string.IsNullOrEmpty(value))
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
