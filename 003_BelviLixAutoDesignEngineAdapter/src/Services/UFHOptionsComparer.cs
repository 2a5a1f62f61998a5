/*
 * Treats two IOptions as equal when their ML flag and country code match, with the country code
 * compared ignoring case. If both have route options, their clearance and spacings must also be
 * almost equal, the configuration type and override flag must match, and the start points must
 * agree pairwise within 0.001. GetHashCode uses only the ML flag and country code, so options that
 * compare equal hash alike. Both options are cast to IMLOptions, which throws if they do not
 * implement it.
 */
using BelviLix.AutoDesign.Models.Interfaces.Data.Parameter;
using System.Collections.Generic;
using BelviLix.AutoDesign.Models.Extensions;
using System.Linq;
using BelviLix.AutoDesign.Models.Interfaces.Data.Result;
using System;
using BelviLix.AutoDesign.Models.Extensions.Data.Numerics;

namespace BelviLix.AutoDesign.Engine.Adapter.Services
{
    internal class UFHOptionsComparer : IEqualityComparer<IOptions>
    {
        public bool Equals(IOptions x, IOptions y)
        {
            // Two nulls are equal; exactly one null is not.
            if (x == null && y == null) return true;
            if (x == null || y == null) return false;
            return FunctionalEquality(x, y);
        }
        public int GetHashCode(IOptions obj)
        {
            return GetHashCodeFunctional(obj);
        }

        private int GetHashCodeFunctional(IOptions obj)
        {
            // Only the fields that Equals always compares exactly are hashed: route options are
            // compared with tolerances, and not at all when either side has none.
            int hash = 17 * 23;

            // Call the GetHashCode method for each object in the class and multiply it by 23
            hash = hash * 23 + ((IMLOptions)obj).MLEnabled.GetHashCode();
            hash = hash * 23 + StringComparer.OrdinalIgnoreCase.GetHashCode(obj.CountryCode);
            return hash;
        }

        /// <summary>
        /// Starts from 487 and folds in each point as current * 31 + item, so order matters: hashes
        /// a and b give (487*31 + a)*31 + b, with overflow wrapping.
        /// </summary>
        private int GetHashCode(IEnumerable<IRoutePoint> enumerable)
        {
            return enumerable
                .Select(item => GetHashCode(item))
                .Aggregate(487, (current, itemHashCode) => (current * 31) + itemHashCode);
        }

        private int GetHashCode(IRoutePoint pt)
        {
            // This is a plain sum of the X, Y and Z hashes, so swapping coordinates gives the same
            // hash.
            int hash = 17 * 23;
            hash += pt.Position.X.GetHashCode();
            hash += pt.Position.Y.GetHashCode();
            hash += pt.Position.Z.GetHashCode();
            return hash;
        }

        private bool FunctionalEquality(IOptions x, IOptions y)
        {
            if (((IMLOptions)x).MLEnabled != ((IMLOptions)y).MLEnabled)
                return false;

            if (!string.Equals(x.CountryCode, y.CountryCode, StringComparison.OrdinalIgnoreCase))
                return false;

            // If either side lacks route options, route options are not compared, so null against
            // set route options counts as equal.
            if (x.RouteOptions is not null && y.RouteOptions is not null)
            {
                if (!x.RouteOptions.WallClearance.IsAlmostEqual(y.RouteOptions.WallClearance))
                    return false;

                if (!x.RouteOptions.SegmentSpacing.IsAlmostEqual(y.RouteOptions.SegmentSpacing))
                    return false;

                if (!x.RouteOptions.DenserPatternSegmentSpacing.IsAlmostEqual(y.RouteOptions.DenserPatternSegmentSpacing))
                    return false;

                if (x.RouteOptions.RouteConfigurationType != y.RouteOptions.RouteConfigurationType)
                    return false;

                if (x.RouteOptions.AllowSegmentSpacingOverride != y.RouteOptions.AllowSegmentSpacingOverride)
                    return false;

                if (x.RouteOptions.StartList.Count() != y.RouteOptions.StartList.Count())
                    return false;

                // Points are paired by index, so the same points in another order differ, and a
                // distance of exactly 0.001 still counts as equal.
                if (x.RouteOptions.StartList
                    .Select((stPt, idx) => stPt.Position.Distance(y.RouteOptions.StartList.ElementAt(idx).Position))
                    .Any(dist => dist > 0.001))
                { return false; }

            }

            return true;
        }
    }
}
