using System;

namespace BelviLix.AutoDesign.Models.Extensions
{
    public static class DoubleExtensions
    {
        /// <summary>
        /// Determines if doubles is almost equal, i.e. within a tolerance.
        /// </summary>
        /// <param name="d1">First value</param>
        /// <param name="d2">Second value</param>
        /// <param name="tolerance"></param>
        /// <returns></returns>
        public static bool IsAlmostEqual(this double d1, double d2, double tolerance = 0.000001)
        {
            // The tolerance is inclusive: 1.0 and 1.0000005 differ by 5e-7 and count as equal. NaN
            // on either side never does.
            var diff = System.Math.Abs(d1 - d2);
            return diff <= tolerance;
        }
    }
}
