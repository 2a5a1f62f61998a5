/*
 * Holds an optional throttling range (open and close limits) and an optional dp range in pascals
 * for an operation point. A range counts as set only when its upper value exceeds its lower value
 * by more than 0.00001, so the zeroed state that empty returns has neither range set.
 */
namespace QProductBrowse.Common
{
    /// <summary>
    /// Class for operation point limits.
    /// </summary>
    public class COperationPointLimits
    {
        /// <summary>
        /// Create operation limits.
        /// </summary>
        /// <param name="ol">Open limit</param>
        /// <param name="cl">Closed limit</param>
        /// <param name="dpmin">Minimum dp</param>
        /// <param name="dpmax">Maximum dp</param>
        public COperationPointLimits(float ol, float cl, float dpmin, float dpmax)
        {
            // Unlike the setters, this constructor does no ordering check, so passing ol >= cl
            // gives limits whose isThrottlingSet is false.
            openLimit = ol;
            closeLimit = cl;
            dpMin_pa = dpmin;
            dpMax_pa = dpmax;
        }

        private COperationPointLimits()
        {
            resetThrottling();
            resetDpRange();
        }

        public float openLimit { get; private set; }

        public float closeLimit { get; private set; }

        public float dpMin_pa { get; private set; }

        public float dpMax_pa { get; private set; }

        public bool isThrottlingSet
        {
            get { return closeLimit - openLimit > 0.00001; }
        }

        public bool isDpRangeSet
        {
            get { return (dpMax_pa - dpMin_pa > 0.00001); }
        }

        public static COperationPointLimits empty
        {
            // Returns a new instance on every call, so no two callers share one empty object.
            get { return new COperationPointLimits(); }
        }

        public void resetThrottling()
        {
            openLimit = 0;
            closeLimit = 0;
        }

        public void resetDpRange()
        {
            dpMin_pa = 0;
            dpMax_pa = 0;
        }

        public bool setThrottling(float ol, float cl)
        {
            // Rejects ol >= cl and keeps the previous values, so for example (5, 5) returns false
            // and leaves the limits as they were.
            if (ol < cl)
            {
                openLimit = ol;
                closeLimit = cl;

                return true;
            }

            return false;
        }

        public bool setDpRange(float dpmin_pa, float dpmax_Pa)
        {
            if (dpmin_pa < dpmax_Pa)
            {
                dpMin_pa = dpmin_pa;
                dpMax_pa = dpmax_Pa;

                return true;
            }

            return false;
        }
    }
}
