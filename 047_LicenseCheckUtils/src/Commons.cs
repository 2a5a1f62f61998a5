/*
 * Holds shared label strings and reflection helpers that turn an enum value into display text. The
 * helpers find the public field whose name matches the value's ToString() and read a
 * DescriptionAttribute or LocalizedToolTipAttribute from it. When the attribute is absent, they
 * fall back to the member name.
 */
using System;
using System.ComponentModel;
using System.Linq;
using System.Reflection;

namespace LicenseCheckUtils
{
    public class Commons
    {
        public const string forRevitStr = "for Revit";
        public const string forACStr = "for AutoCAD";
        public const string RiuskaStr = "Riuska";
        public const string forBricsCADStr = "for BricsCAD";
        public const string SuiteStr = "Suite";
        public const string AllStr = "All";
        public const string ABSuiteStr = "AB-Suite";
        public const string BetaStr = "Beta";
        /// <summary>
        /// Unlike the other labels, this value ends with a space, so exact comparisons or
        /// concatenations with it must include that space.
        /// </summary>
        public const string DtStr = "Demonstration ";
		public const string TrialStr = "Trial";
        public const string NAStr = "NA";
    }

    // Extensions for Enum
    public static class EnumExtensions
    {
        /// <summary>
        /// Gets the description from enum item
        /// </summary>
        /// <param name="enumValue">Enum as object</param>
        /// <returns>Description having [Description] attribute</returns>
        public static string GetDescription(this Enum enumValue)
        {
            // Asking for DescriptionAttribute also returns derived attributes such as
            // LocalizedDescriptionAttribute, so localized text is picked up here as well; for
            // example Platform.All yields "All platforms".
            DescriptionAttribute[] attributes = (DescriptionAttribute[])enumValue.GetType().GetField(enumValue.ToString()).GetCustomAttributes(typeof(DescriptionAttribute), false);

            // A member with no attribute, such as ProductState.TEST, yields its own name, "TEST".
            if (attributes.Length == 0)
            {
                return enumValue.ToString();
            }

            return attributes[0].Description;
        }
        /// <summary>
        /// Not an extension method, so it is called as EnumExtensions.GetDescriptionForEnum(value);
        /// otherwise it reads the attribute the same way as GetDescription.
        /// </summary>
        public static string GetDescriptionForEnum(Enum value)
        {
            FieldInfo field = value.GetType().GetField(value.ToString());

            // A value without a named member has no field, so "Unknown Error" is returned. For
            // example, default(Platform) has ToString() "0", and no field is called "0".
            if (field == null)
            {
                return "Unknown Error";
            }

            DescriptionAttribute[] attributes = (DescriptionAttribute[])field.GetCustomAttributes(typeof(DescriptionAttribute), false);

            if (attributes.Length == 0)
            {
                return value.ToString();
            }

            return attributes[0].Description;
        }

        /// <summary>
        /// Gets the tooltip from enum item
        /// </summary>
        /// <param name="enumValue">Enum as object</param>
        /// <returns>Tooltip having [LocalizedToolTip] attribute</returns>
        public static string GetToolTip(this Enum enumValue)
        {
            // LocalizedToolTipAttribute does not derive from DescriptionAttribute, so a member
            // needs its own tooltip attribute; without one, the member name is returned.
            LocalizedToolTipAttribute[] attributes = (LocalizedToolTipAttribute[])enumValue.GetType().GetField(enumValue.ToString()).GetCustomAttributes(typeof(LocalizedToolTipAttribute), false);

            if (attributes.Length == 0)
            {
                return enumValue.ToString();
            }

            return attributes[0].ToolTip;
        }
    }
}
