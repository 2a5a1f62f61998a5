using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Reflection;
using Qdraw;
using RenroTo.Models;
using RenroTo.Models.OverridedMagiQpd;

namespace RenroTo.Utils
{
    /// <summary> How two connection points of a model lie to each other. </summary>
    public enum ConnectionPortOrientation
    {
        Unknown = 0,
        OppositeSameLine = 1,
        OppositeNotSameLine = 2,
        RightAngle = 3,
        SameDirection = 4,
        Other = 5
    }

    public static class CommonUtils
    {
        /// <summary> Value of the attribute SizingMode for products sized through their variants' model parameters. </summary>
        public const short SIZING_MODE_2 = 2;

        private const double AngleTolerance = 1e-3;

        #region Names

        /// <summary>
        /// The attribute name of a member, type or indexer key: () => X.Member gives "Member",
        /// () => new T() gives "T" and () => Attributes["Key"] gives "Key".
        /// </summary>
        public static string GetName<T>(Expression<Func<T>> expression)
        {
            return GetName(expression.Body);
        }

        private static string GetName(Expression body)
        {
            switch (body)
            {
                case UnaryExpression unary:
                    return GetName(unary.Operand);
                case MemberExpression member:
                    return member.Member.Name;
                case NewExpression newExpression:
                    return newExpression.Type.Name;
                case MethodCallExpression call when call.Arguments.Count == 1:
                    return Expression.Lambda(call.Arguments[0]).Compile().DynamicInvoke()?.ToString();
                case ConstantExpression constant when constant.Value is Enum:
                    return constant.Value.ToString();
                case ConstantExpression constant when constant.Value is short || constant.Value is int:
                    // An attribute id constant (as () => RectanglesList): its name in the attribute table.
                    return eaid.GetMCName(Convert.ToInt16(constant.Value));
                default:
                    throw new ArgumentException("No name can be taken from " + body);
            }
        }

        /// <summary>
        /// The attribute name of an id holder (its id looked up in the attribute table), of an enum
        /// value (its value as attribute id) or of an anonymous object (its single property, as in
        /// new { Width }).
        /// </summary>
        public static string GetName<T>(this T item)
        {
            switch (item)
            {
                case IAttributeIdHolder holder:
                    return eaid.GetMCName(holder.AttributeId);
                case Enum value:
                    return eaid.GetMCName(Convert.ToInt16(value));
                case short id:
                    return eaid.GetMCName(id);
                case int id:
                    return eaid.GetMCName((short)id);
                default:
                    return item.GetType().GetProperties().First().Name;
            }
        }

        /// <summary>
        /// The attribute name of a constant of TClass given by its value (an attribute id).
        /// </summary>
        public static string GetName<TClass, TValue>(TValue value)
        {
            return eaid.GetMCName(Convert.ToInt16(value));
        }

        #endregion

        #region Collections and objects

        public static void ForEach<T>(this IEnumerable<T> items, Action<T> action)
        {
            if (items == null)
            {
                return;
            }
            foreach (var item in items.ToList())
            {
                action(item);
            }
        }

        public static bool IsNullOrEmpty(string text)
        {
            return string.IsNullOrWhiteSpace(text);
        }

        /// <summary>
        /// Deep copy of a record, an array or a list of records; strings and values are returned as they are.
        /// </summary>
        public static T CloneObject<T>(T source)
        {
            return (T)CloneValue(source);
        }

        private static object CloneValue(object source)
        {
            if (source is ProductAttribute attribute)
            {
                return attribute.Clone();
            }
            if (source == null || source is string || source.GetType().IsValueType)
            {
                return source;
            }
            if (source is Array array)
            {
                var copy = Array.CreateInstance(array.GetType().GetElementType(), array.Length);
                for (int i = 0; i < array.Length; i++)
                {
                    copy.SetValue(CloneValue(array.GetValue(i)), i);
                }
                return copy;
            }
            if (source is IList list && source.GetType().IsGenericType)
            {
                var copy = (IList)Activator.CreateInstance(source.GetType());
                foreach (var item in list)
                {
                    copy.Add(CloneValue(item));
                }
                return copy;
            }
            var clone = typeof(object).GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(source, null);
            foreach (var field in source.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
            {
                var value = field.GetValue(source);
                if (value is Array || value is IList)
                {
                    field.SetValue(clone, CloneValue(value));
                }
            }
            return clone;
        }

        /// <summary>
        /// Copies the public fields and properties of source into the members of target that have the same name and type.
        /// </summary>
        public static void CopyObject<TSource, TTarget>(TSource source, ref TTarget target)
        {
            if (source == null || target == null)
            {
                return;
            }
            object boxedTarget = target;
            foreach (var field in typeof(TSource).GetFields(BindingFlags.Instance | BindingFlags.Public))
            {
                var targetField = typeof(TTarget).GetField(field.Name, BindingFlags.Instance | BindingFlags.Public);
                if (targetField != null && targetField.FieldType == field.FieldType)
                {
                    targetField.SetValue(boxedTarget, field.GetValue(source));
                }
            }
            foreach (var property in typeof(TSource).GetProperties(BindingFlags.Instance | BindingFlags.Public).Where(p => p.CanRead))
            {
                var targetProperty = typeof(TTarget).GetProperty(property.Name, BindingFlags.Instance | BindingFlags.Public);
                if (targetProperty != null && targetProperty.CanWrite && targetProperty.PropertyType == property.PropertyType)
                {
                    targetProperty.SetValue(boxedTarget, property.GetValue(source));
                }
            }
            target = (TTarget)boxedTarget;
        }

        /// <summary>
        /// True when both records hold the same values in their public fields and properties (arrays and lists item by item).
        /// </summary>
        public static bool IsRecordsContainSameValues(object first, object second, IEnumerable<string> exceptProperties = null)
        {
            if (first == null || second == null)
            {
                return first == second;
            }
            if (first is string || first.GetType().IsPrimitive || first is decimal || first is Enum)
            {
                return first.Equals(second);
            }
            if (first is IEnumerable firstItems && second is IEnumerable secondItems)
            {
                var a = firstItems.Cast<object>().ToList();
                var b = secondItems.Cast<object>().ToList();
                return a.Count == b.Count && a.Zip(b, (x, y) => IsRecordsContainSameValues(x, y, exceptProperties)).All(same => same);
            }
            if (first.GetType() != second.GetType())
            {
                return false;
            }
            var skipped = exceptProperties?.ToList() ?? new List<string>();
            foreach (var field in first.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public).Where(f => !skipped.Contains(f.Name)))
            {
                if (!IsRecordsContainSameValues(field.GetValue(first), field.GetValue(second)))
                {
                    return false;
                }
            }
            foreach (var property in first.GetType().GetProperties(BindingFlags.Instance | BindingFlags.Public)
                .Where(p => p.CanRead && p.CanWrite && p.GetIndexParameters().Length == 0 && !skipped.Contains(p.Name)))
            {
                if (!IsRecordsContainSameValues(property.GetValue(first), property.GetValue(second)))
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// True when the new list differs from the current one in length or in any item.
        /// </summary>
        public static bool IsListChanges<T>(List<T> currentList, List<T> newList)
        {
            if (currentList == null || newList == null)
            {
                return (currentList?.Count ?? 0) != (newList?.Count ?? 0);
            }
            return !currentList.SequenceEqual(newList);
        }

        #endregion

        #region Numbers

        /// <summary>
        /// Rounds a value to the precision the product database keeps (four decimals).
        /// </summary>
        public static float RoundForQpd(float value)
        {
            return (float)Math.Round(value, 4, MidpointRounding.AwayFromZero);
        }

        #endregion

        #region Sound and curves

        /// <summary>
        /// The sound attenuation rows (CadLw) of the attribute as editable rows; FanSpeed holds the adjustment a.
        /// </summary>
        public static List<QvDpLwPointsGeneral> AdLwArrayToList(ProductAttribute attribute)
        {
            var list = new List<QvDpLwPointsGeneral>();
            var values = attribute?.GetValue<object>() as IEnumerable;
            if (values == null)
            {
                return list;
            }
            foreach (CadLw adLw in values)
            {
                list.Add(new QvDpLwPointsGeneral(adLw.a, 0, 0, 0, Lw(adLw.dLw63), Lw(adLw.dLw125), Lw(adLw.dLw250), Lw(adLw.dLw500),
                    Lw(adLw.dLw1000), Lw(adLw.dLw2000), Lw(adLw.dLw4000), Lw(adLw.dLw8000)));
            }
            return list;
        }

        /// <summary>
        /// The sound attenuation rows (CdLw) of the attribute as editable rows.
        /// </summary>
        public static List<QvDpLwPointsGeneral> DLwArrayToList(ProductAttribute attribute)
        {
            var list = new List<QvDpLwPointsGeneral>();
            var values = attribute?.GetValue<object>() as IEnumerable;
            if (values == null)
            {
                return list;
            }
            foreach (CdLw dLw in values)
            {
                list.Add(new QvDpLwPointsGeneral(0, 0, 0, 0, Lw(dLw.dLw63), Lw(dLw.dLw125), Lw(dLw.dLw250), Lw(dLw.dLw500),
                    Lw(dLw.dLw1000), Lw(dLw.dLw2000), Lw(dLw.dLw4000), Lw(dLw.dLw8000)));
            }
            return list;
        }

        /// <summary>
        /// The Qv-Dp-Lw points (CQvDpLwPoints) as editable rows, with the reference level of the sound point of the same index.
        /// </summary>
        public static List<QvDpLwPointsGeneral> QvDpLwPointArrayToList(BaseElement element, object[] points, ProductAttribute soundPointsAttribute,
            bool isConstantQv, bool isAdjustable, bool isStaticPressureDrop)
        {
            if (points == null)
            {
                return null;
            }
            var soundPoints = soundPointsAttribute?.GetValue<object[]>();
            var list = new List<QvDpLwPointsGeneral>();
            for (int i = 0; i < points.Length; i++)
            {
                var point = (CQvDpLwPoints)points[i];
                short refLw = soundPoints != null && i < soundPoints.Length ? ((CMcrSoundPointsSupply)soundPoints[i]).RefLw : (short)0;
                list.Add(new QvDpLwPointsGeneral(0F, refLw, point.Qv, point.Dp, point.Lw63, point.Lw125, point.Lw250, point.Lw500,
                    point.Lw1000, point.Lw2000, point.Lw4000, point.Lw8000));
            }
            return list;
        }

        /// <summary>
        /// The adjustment range of the aDp curves: max and min become the largest and smallest a,
        /// numDampers the number of curves. Without curves the values stay as given.
        /// </summary>
        public static void DefineMaxAndMinPressureAdjustment(ref float max, ref float min, ref int numDampers, List<ADpCurves> aDpCurves)
        {
            if (aDpCurves == null || aDpCurves.Count == 0)
            {
                return;
            }
            max = aDpCurves.Max(c => c.a);
            min = aDpCurves.Min(c => c.a);
            numDampers = aDpCurves.Count;
        }

        /// <summary> True when the device dimension data function code is a total pressure function. </summary>
        public static bool IsTotal(this short func)
        {
            return eaid.IsTotal(func);
        }

        /// <summary> The bytes of a fixed-width text field without its trailing padding (spaces and zeros). </summary>
        public static byte[] TrimEnd(this byte[] bytes)
        {
            if (bytes == null)
            {
                return new byte[0];
            }
            int length = bytes.Length;
            while (length > 0 && (bytes[length - 1] == 0 || bytes[length - 1] == (byte)' '))
            {
                length--;
            }
            return bytes.Take(length).ToArray();
        }

        private static long Lw(float value)
        {
            return (long)Math.Round(value);
        }

        #endregion

        #region Localizations

        /// <summary> The market areas: country code and the culture of its language. </summary>
        private static readonly string[,] Countries =
        {
            { "AUT", "de-AT" }, { "BEL", "nl-BE" }, { "BGR", "bg-BG" }, { "BIH", "bs-BA" }, { "CHE", "de-CH" }, { "CHN", "zh-CN" },
            { "CZE", "cs-CZ" }, { "DEU", "de-DE" }, { "DNK", "da-DK" }, { "ESP", "es-ES" }, { "EST", "et-EE" }, { "FIN", "fi-FI" },
            { "FRA", "fr-FR" }, { "GBR", "en-GB" }, { "HRV", "hr-HR" }, { "HUN", "hu-HU" }, { "ISL", "is-IS" }, { "ITA", "it-IT" },
            { "JPN", "ja-JP" }, { "LTU", "lt-LT" }, { "LVA", "lv-LV" }, { "NLD", "nl-NL" }, { "NOR", "nb-NO" }, { "POL", "pl-PL" },
            { "PRT", "pt-PT" }, { "ROU", "ro-RO" }, { "RUS", "ru-RU" }, { "SWE", "sv-SE" }, { "SVK", "sk-SK" }, { "SVN", "sl-SI" },
            { "TUR", "tr-TR" }, { "UKR", "uk-UA" }, { "USA", "en-US" }
        };

        /// <summary>
        /// Every market area with its culture and its product code, description and web link attribute ids (from the
        /// attribute table, named ProductCode_XXX, Description_XXX and qpdWeblink_XXX).
        /// </summary>
        public static List<Localization> GetAllLocalizations()
        {
            var localizations = new List<Localization>();
            for (int i = 0; i < Countries.GetLength(0); i++)
            {
                string code = Countries[i, 0];
                localizations.Add(new Localization
                {
                    CountryCode = code,
                    CultureName = Countries[i, 1],
                    ProductCodeAttributeId = eaid.GetMCKey("ProductCode_" + code),
                    DescriptionAttributeId = eaid.GetMCKey("Description_" + code),
                    WebLinkAttributeId = eaid.GetMCKey("qpdWeblink_" + code)
                });
            }
            return localizations;
        }

        #endregion

        #region Models

        /// <summary>
        /// True for the generic and standard manufacturers, whose products everybody may edit.
        /// </summary>
        public static bool IsGenericOrStandard(string manufacturer)
        {
            return string.IsNullOrEmpty(manufacturer) ||
                manufacturer.IndexOf("generic", StringComparison.OrdinalIgnoreCase) >= 0 ||
                manufacturer.IndexOf("standard", StringComparison.OrdinalIgnoreCase) >= 0;
        }

        /// <summary>
        /// How the directions of two connection points lie to each other.
        /// </summary>
        public static ConnectionPortOrientation GetPortOrientation(CQmdConnectionPoint first, CQmdConnectionPoint second)
        {
            if (first == null || second == null)
            {
                return ConnectionPortOrientation.Unknown;
            }
            double[] d1 = first.direction();
            double[] d2 = second.direction();
            double[] p1 = first.position();
            double[] p2 = second.position();
            double dot = d1[0] * d2[0] + d1[1] * d2[1] + d1[2] * d2[2];
            double len = Math.Sqrt(d1[0] * d1[0] + d1[1] * d1[1] + d1[2] * d1[2]) * Math.Sqrt(d2[0] * d2[0] + d2[1] * d2[1] + d2[2] * d2[2]);
            if (len == 0)
            {
                return ConnectionPortOrientation.Unknown;
            }
            double cos = dot / len;
            if (Math.Abs(cos) < AngleTolerance)
            {
                return ConnectionPortOrientation.RightAngle;
            }
            if (cos > 1 - AngleTolerance)
            {
                return ConnectionPortOrientation.SameDirection;
            }
            if (cos < -1 + AngleTolerance)
            {
                // Opposite directions: on one line when the offset between the points is parallel to the directions.
                double[] offset = { p2[0] - p1[0], p2[1] - p1[1], p2[2] - p1[2] };
                double[] cross =
                {
                    offset[1] * d1[2] - offset[2] * d1[1],
                    offset[2] * d1[0] - offset[0] * d1[2],
                    offset[0] * d1[1] - offset[1] * d1[0]
                };
                bool sameLine = Math.Sqrt(cross[0] * cross[0] + cross[1] * cross[1] + cross[2] * cross[2]) < AngleTolerance;
                return sameLine ? ConnectionPortOrientation.OppositeSameLine : ConnectionPortOrientation.OppositeNotSameLine;
            }
            return ConnectionPortOrientation.Other;
        }

        #endregion
    }
}
