using System.Globalization;
using RenroTo.Models.OverridedMagiQpd;

namespace RenroTo.Models
{
    /// <summary>
    /// Reads the Qmodel parameter string (attribute QModelParams, "L=100;W=20;...").
    /// </summary>
    public static class QmodelParams
    {
        public static ProductAttribute GetQmodelParams(BaseElement element)
        {
            element.TryGetAttribute(aid.QModelParams, out ProductAttribute attribute);
            return attribute;
        }

        /// <summary>
        /// The value of the named parameter, or 0 when it is missing or not a number.
        /// </summary>
        public static float GetValue(ProductAttribute qmodelParams, string name)
        {
            var parameters = new BaseElement().GetQmodelParamsDictionary(qmodelParams?.GetValue<string>());
            if (parameters != null && parameters.TryGetValue(name.ToUpper(), out string text) &&
                float.TryParse(text, NumberStyles.Float, CultureInfo.InvariantCulture, out float value))
            {
                return value;
            }
            return 0f;
        }
    }
}
