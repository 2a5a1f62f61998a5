using System;
using BelviLix.Plugins.Models;

namespace BelviLix.Plugins.Extensions
{
    public static class ClassIdExtensions
    {
        /// <summary>
        /// The class id of a product class name ("ProductSupply", or the id as a number); Unknown for others.
        /// </summary>
        public static ClassIds ToClassId(this string className) =>
            Enum.TryParse(className, true, out ClassIds id) && Enum.IsDefined(typeof(ClassIds), id) ? id : ClassIds.Unknown;

        /// <summary>
        /// The add-on's part type define of the class: air terminal devices for supply/extract products and roof
        /// inlets, an untyped part otherwise.
        /// </summary>
        public static string ToTypeDefine(this ClassIds classId) =>
            classId switch
            {
                ClassIds.ProductSupply or ClassIds.ProductExtract => "EWAPART_AIRTERMINAL",
                ClassIds.Roofinlets => "EWAPART_ROOFINLET",
                _ => "EWAPART_UNTYPED"
            };
    }
}
