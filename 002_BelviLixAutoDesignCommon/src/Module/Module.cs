/*
 * Holds the process-wide application type in a settable static, and recomputes its abbreviation
 * through ToAbbreviation on every read.
 */
using BelviLix.AutoDesign.Common.Enums;
using BelviLix.AutoDesign.Common.Extensions;

namespace BelviLix.AutoDesign.Common.Module
{
    public static class Module
    {
        public static AppType AppType { get; set; }                           // AppType for the current runtime process.
        public static string AppAbbr => AppType.ToAbbreviation();
    }
}
