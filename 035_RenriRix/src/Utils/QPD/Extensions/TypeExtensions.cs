/*
 * Classifies types for QPD attributes. Simple means primitive, string or enum. Array means a real
 * array or any other non-simple IEnumerable, so List<int> counts as a simple-type array through
 * its generic argument. Complex means any remaining class.
 */
using System;
using System.Collections;
using System.Linq;

namespace RenriRix.Utils.QPD.Extensions
{
    public static class TypeExtensions
    {
        public static bool IsSimpleTypeInQpd(this Type type) => 
            type.IsPrimitive || type == typeof(string) || type.IsEnum;

        /// <summary>
        /// &amp;&amp; binds tighter than ||, so string, though it is IEnumerable, is not an array
        /// because it is simple.
        /// </summary>
        public static bool IsArrayInQpd(this Type type) =>
            type.IsArray && type.HasElementType ||
            !IsSimpleTypeInQpd(type) && typeof(IEnumerable).IsAssignableFrom(type);

        public static bool IsComplexTypeInQpd(this Type type) => 
            type.IsClass && !IsSimpleTypeInQpd(type) && !IsArrayInQpd(type);

        public static bool IsSimpleTypeArrayInQpd(this Type type) => 
            IsArrayInQpd(type) && GetElementType(type) is Type elementType && IsSimpleTypeInQpd(elementType);

        public static bool IsComplexTypeArrayInQpd(this Type type) => 
            IsArrayInQpd(type) && GetElementType(type) is Type elementType && IsComplexTypeInQpd(elementType);

        /// <summary>
        /// Returns null for anything but a real array, so a List&lt;int&gt; yields null here.
        /// </summary>
        public static Type GetElementTypeInQpd(this Type type) =>
            !type.IsArray ? null : GetElementType(type);

        // Types that impliment IEnumerable<SomeClass> use arguments instead of element types.
        private static Type GetElementType(Type type) =>
            type.GetElementType() ?? type.GetGenericArguments().FirstOrDefault();
    }
}
