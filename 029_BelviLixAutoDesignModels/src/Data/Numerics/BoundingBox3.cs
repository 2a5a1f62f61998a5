/*
 * Holds the two corner points of a 3D box and can test whether the box is the all-zero
 * placeholder.
 */
using BelviLix.AutoDesign.Math.Interfaces.Geometry;
using BelviLix.AutoDesign.Math.Interfaces.Models;
using BelviLix.AutoDesign.Models.Extensions;

namespace BelviLix.AutoDesign.Models.Data.Numerics
{
    public class BoundingBox3 : IBoundingBox3
    {
        public BoundingBox3(IVector3<double> min, IVector3<double> max)
        {
            Min = min;
            Max = max;
        }

        public IVector3<double> Min { get; }

        public IVector3<double> Max { get; }

        /// <summary>
        /// True only when all six coordinates are almost zero, as judged by IsAlmostEqual's
        /// tolerance.
        /// </summary>
        public bool IsNill =>
            Min.X.IsAlmostEqual(0d) &&
            Min.Y.IsAlmostEqual(0d) &&
            Min.Z.IsAlmostEqual(0d) &&
            Max.X.IsAlmostEqual(0d) &&
            Max.Y.IsAlmostEqual(0d) &&
            Max.Z.IsAlmostEqual(0d);

        /// <summary>
        /// Each read builds a new instance, so callers never share or change one placeholder.
        /// </summary>
        public static BoundingBox3 Nill => new BoundingBox3(new Vector3(0, 0, 0), new Vector3(0, 0, 0));
    }
}
