/*
 * Compares IOptions values so that ML flag and country code must match exactly, with country code
 * ignoring case. When both sides have route options, the three spacing values must agree within
 * 1e-06, the configuration type and the override flag must match, and the start points must pair
 * up by index within 0.001. Equals handles nulls and then delegates to FunctionalEquality.
 * GetHashCode hashes only the two exactly compared fields, so options that are equal always hash
 * alike.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BelviLix.AutoDesign.Models.Extensions;
using BelviLix.AutoDesign.Models.Extensions.Data.Numerics;
using BelviLix.AutoDesign.Models.Interfaces.Data.Parameter;
using BelviLix.AutoDesign.Models.Interfaces.Data.Result;

namespace BelviLix.AutoDesign.Engine.V1.Adapter.Services
{
    // override equals and gethashcode to compare submitted option
    // this is because medialtype and float precisions can cause conparison for floats to differ
    internal class UFHOptionsComparer : IEqualityComparer<IOptions>
    {
        public bool Equals(IOptions x, IOptions y)
        {
            if (x == null && y == null)
            {
                return true;
            }

            if (x == null || y == null)
            {
                return false;
            }

            return FunctionalEquality(x, y);
        }

        public int GetHashCode(IOptions obj)
        {
            return GetHashCodeFunctional(obj);
        }

        /// <summary>
        /// A null CountryCode makes StringComparer.GetHashCode throw ArgumentNullException, even
        /// though Equals accepts null codes.
        /// </summary>
        private int GetHashCodeFunctional(IOptions obj)
        {
            // Only the fields that Equals always compares exactly are hashed: route options are
            // compared with tolerances, and not at all when either side has none.
            return (unchecked(17 * 23) + obj.MLEnabled.GetHashCode()) * 23 + StringComparer.OrdinalIgnoreCase.GetHashCode(obj.CountryCode);
        }

        /// <summary>
        /// Point hashes are folded in order, starting at 487, multiplying by 31 and adding each
        /// point's hash. For example, points hashing to 1 and 2 give (487*31+1)*31+2 = 468040.
        /// </summary>
        private int GetHashCode(IEnumerable<IRoutePoint> enumerable)
        {
            return enumerable.Select(item => GetHashCode(item)).Aggregate(487, (current, itemHashCode) => (current * 31) + itemHashCode);
        }

        private int GetHashCode(IRoutePoint pt)
        {
            // The coordinate hashes are added to 391, so points whose coordinates are the same
            // values in another order hash alike.
            return unchecked(17 * 23) + pt.Position.X.GetHashCode() + pt.Position.Y.GetHashCode() + pt.Position.Z.GetHashCode();
        }

        /// <summary>
        /// Compares parameters used to ensure that active loaded domain extension works is based on same parameters
        /// </summary>
        private bool FunctionalEquality(IOptions x, IOptions y)
        {
            if (x.MLEnabled != y.MLEnabled)
            {
                return false;
            }

            // Two null country codes count as equal here.
            if (!string.Equals(x.CountryCode, y.CountryCode, StringComparison.OrdinalIgnoreCase))
            {
                return false;
            }

            // If either side has no route options, all route fields are skipped and the options
            // count as equal.
            if (x.RouteOptions != null && y.RouteOptions != null)
            {
                // Each spacing value is compared with a tolerance of 1e-06 through IsAlmostEqual.
                if (!x.RouteOptions.WallClearance.IsAlmostEqual(y.RouteOptions.WallClearance, 1e-06))
                {
                    return false;
                }

                if (!x.RouteOptions.SegmentSpacing.IsAlmostEqual(y.RouteOptions.SegmentSpacing, 1e-06))
                {
                    return false;
                }

                if (!x.RouteOptions.DenserPatternSegmentSpacing.IsAlmostEqual(y.RouteOptions.DenserPatternSegmentSpacing, 1e-06))
                {
                    return false;
                }

                if (x.RouteOptions.RouteConfigurationType != y.RouteOptions.RouteConfigurationType)
                {
                    return false;
                }

                if (x.RouteOptions.AllowSegmentSpacingOverride != y.RouteOptions.AllowSegmentSpacingOverride)
                {
                    return false;
                }

                // Start lists must have the same length before they are paired by index below.
                if (x.RouteOptions.StartList.Count() != y.RouteOptions.StartList.Count())
                {
                    return false;
                }

                // Points are matched by index, not as a set. For example, a point 0.0005 away
                // still matches, but one 0.002 away does not. ElementAt re-walks y's list for each
                // index.
                if (x.RouteOptions.StartList.Select((stPt, idx) => stPt.Position.Distance(y.RouteOptions.StartList.ElementAt(idx).Position)).Any(dist => dist > 0.001))
                {
                    return false;
                }
            }

            return true;
        }
    }
}
