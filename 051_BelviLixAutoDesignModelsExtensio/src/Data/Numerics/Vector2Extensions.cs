/*
 * Extension methods for 2D double vectors cover component arithmetic, lengths, distances, unit
 * vectors, angles, perpendiculars, building lines and polygon orientation. Most operations come in
 * pairs, one on the IVector2<double> interface and one on the concrete Vector2. The arithmetic
 * methods build a new Vector2 instead of changing their input. AngleBetween builds on
 * AngleInDegrees, and the three line builders share GetConstant, so every Line2 they create stores
 * its Constant under the same convention. ArePointsClockWise reads only the sign of
 * SignedPolygonArea.
 */
namespace BelviLix.AutoDesign.Models.Extensions.Data.Numerics;

using System;
using System.Collections.Generic;
using System.Linq;
using global::BelviLix.AutoDesign.Math.Interfaces.Models;
using BelviLix.AutoDesign.Models.Data.Numerics;
using BelviLix.AutoDesign.Models.Enums;

public static class Vector2Extensions
{
        /// <summary>
        /// Returns a concrete Vector2 typed as the interface; the Vector2 overload below does the
        /// same arithmetic but keeps the concrete type for its callers.
        /// </summary>
        public static IVector2<double> Add(this IVector2<double> vector, IVector2<double> other)
        {
            return new Vector2(vector.X + other.X, vector.Y + other.Y);
        }
        
        public static Vector2 Add(this Vector2 vector, Vector2 other)
        {
            return new Vector2(vector.X + other.X, vector.Y + other.Y);
        }

        public static IVector2<double> Subtract(this IVector2<double> vector, IVector2<double> other)
        {
            return new Vector2(vector.X - other.X, vector.Y - other.Y);
        }
        
        public static Vector2 Subtract(this Vector2 vector, Vector2 other)
        {
            return new Vector2(vector.X - other.X, vector.Y - other.Y);
        }

        /// <summary>
        /// Euclidean length from the two components; for example (3, 4) gives 5.
        /// </summary>
        public static double Length(this IVector2<double> vector)
        {
            return Math.Sqrt((vector.X * vector.X) + (vector.Y * vector.Y));
        }

        public static IVector2<double> Multiply(this IVector2<double> vector, double scalar)
        {
            return new Vector2(vector.X * scalar, vector.Y * scalar);
        }
        
        public static Vector2 Multiply(this Vector2 vector, double scalar)
        {
            return new Vector2(vector.X * scalar, vector.Y * scalar);
        }

        /// <summary>
        /// Dividing by zero follows double rules: a nonzero component becomes an infinity and a
        /// zero component becomes NaN.
        /// </summary>
        public static IVector2<double> Divide(this IVector2<double> vector, double scalar)
        {
            return new Vector2(vector.X / scalar, vector.Y / scalar);
        }
        
        public static Vector2 Divide(this Vector2 vector, double scalar)
        {
            return new Vector2(vector.X / scalar, vector.Y / scalar);
        }

        /// <summary>
        /// Uses Vector2's own Length member on the difference, while the interface overload below
        /// uses the Length extension; for example (1, 1) to (4, 5) gives 5.
        /// </summary>
        public static double DistanceTo(this Vector2 vector, Vector2 vector2)
        {
            return vector.Subtract(vector2).Length;
        }
        
        public static double DistanceTo(this IVector2<double> vector, IVector2<double> vector2)
        {
            return vector.Subtract(vector2).Length();
        }

        /// <summary>
        /// Each component is compared separately against the same tolerance, so this is a per-axis
        /// check, not a check on the distance between the two points.
        /// </summary>
        public static bool IsAlmostEqual(this Vector2 vector, Vector2 other, double tolerance = 0.000001)
        {
            return vector.X.IsAlmostEqual(other.X, tolerance) && vector.Y.IsAlmostEqual(other.Y, tolerance);
        }

        public static bool IsParallelTo(this Vector2 vector, Vector2 other, double tolerance = 1e-6)
        {
            // Normalizing both vectors makes the dot product the cosine of the angle between them,
            // so their lengths do not matter; taking its absolute value also counts opposite
            // directions as parallel, e.g. (1, 0) and (-2, 0) give a cosine of -1 and return true.
            var angle = vector.Normalize().DotProduct(other.Normalize());
            // Calculate the absolute cosine of the angle between the vectors.
            var absCosAngle = Math.Abs(angle);

            //Check if the vectors are almost parallel.
            return Math.Abs(1.0 - absCosAngle) <= tolerance;
        }

        public static IVector2<double> UnitVector(this IVector2<double> vector)
        {
            return vector.Divide(vector.Length());
        }

        /// <summary>
        /// The cast selects the Length extension above instead of Vector2's own Length member; a
        /// zero vector divides by zero and yields NaN components.
        /// </summary>
        public static Vector2 UnitVector(this Vector2 vector)
        {
            return vector.Divide(((IVector2<double>)vector).Length());
        }

        /// <summary>
        /// Returns the direction measured from the positive X axis in degrees, within (-180, 180].
        /// Axis-aligned vectors are handled exactly before any division by X. For X &lt; 0, Atan
        /// alone would point the opposite way, so 180 is added for positive Y and subtracted for
        /// negative Y: (-1, 1) gives -45 + 180 = 135 and (-1, -1) gives 45 - 180 = -135.
        /// </summary>
        public static Angle AngleInDegrees(this IVector2<double> vector)
        {
            if (vector.X == 0 && vector.Y == 0)
            {
                throw new ArgumentException("Zero vector is not supported.");
            }

            // If x is zero, the vector is either straight up or straight down.
            if (vector.X == 0)
            {
                if (vector.Y > 0)
                {
                    return new Angle(90f, AngleUnits.Degree);
                }

                return new Angle(-90f, AngleUnits.Degree);
            }
            
            // If y is zero, the vector is either pointing to the left or to the right.
            if (vector.Y == 0)
            {
                if (vector.X > 0)
                {
                    return new Angle(0f, AngleUnits.Degree);
                }

                return new Angle(180f, AngleUnits.Degree);
            }
            
            // Calculate the angle using arctangent.
            if (vector.X > 0) // Vector is in the first or fourth quadrant.
            {
                // Atan of Y/X already gives the right angle here, within (-90, 90); for example
                // (1, 1) gives 45.
                return new Angle(180 * (Math.Atan(vector.Y / vector.X) / Math.PI), AngleUnits.Degree);
            }
            
            // Vector is in the second or third quadrant.
            return new Angle(180 * (Math.Atan(vector.Y / vector.X) / Math.PI) + Math.Sign(vector.Y) * 180, AngleUnits.Degree);
        }

        /// <summary>
        /// The result lies in [0, 180]: the difference of the two direction angles is made
        /// non-negative and then folded so that the shorter way round is returned.
        /// </summary>
        public static Angle AngleBetween(this Vector2 vector, Vector2 other)
        {
            var vector1Angle = vector.AngleInDegrees();
            var vector2Angle = other.AngleInDegrees();

            var angle = vector1Angle - vector2Angle;
            // For direction angles -170 and 170 the difference is -340, which becomes 340 and then
            // 360 - 340 = 20.
            if (angle.Value < 0)
            {
                angle *= -1;
            }
            
            if (angle.Value > 180)
            {
                // The other way round is shorter. For example, 200 becomes 360 - 200 = 160.
                angle = new Angle(360, AngleUnits.Degree) - angle;
            }

            return angle;
        }

        public static Vector3 To3D(this Vector2 vector, double z = 0)
        {
            return new Vector3(vector.X, vector.Y, z);
        }

        /// <summary>
        /// Positive when the vectors point within 90 degrees of each other, zero when perpendicular
        /// and negative otherwise.
        /// </summary>
        public static double DotProduct(this IVector2<double> vector1, IVector2<double> vector2)
        {
            // Calculate products of corresponding components
            var xProduct = vector1.X * vector2.X;
            var yProduct = vector1.Y * vector2.Y;

            // Return sum of these products
            return xProduct + yProduct;
        }

        /// <summary>
        /// Rotates by a quarter turn without changing length; for example (1, 0) becomes (0, -1).
        /// </summary>
        public static IVector2<double> PerpendicularClockwise(this IVector2<double> vector)
        {
            return new Vector2(vector.Y, -vector.X);
        }

        public static Vector2 PerpendicularClockwise(this Vector2 vector)
        {
            return new Vector2(vector.Y, -vector.X);
        }

        /// <summary>
        /// (1, 0) becomes (0, 1), the exact negation of the PerpendicularClockwise result.
        /// </summary>
        public static IVector2<double> PerpendicularCounterClockwise(this IVector2<double> vector)
        {
            return new Vector2(-vector.Y, vector.X);
        }
        
        public static Vector2 PerpendicularCounterClockwise(this Vector2 vector)
        {
            return new Vector2(-vector.Y, vector.X);
        }

        /// <summary>
        /// Ordering the points by X and then by Y makes the line the same whichever point is passed
        /// first, and keeps the direction's X non-negative.
        /// </summary>
        public static Line2 LineToPoint(this Vector2 point1, Vector2 point2)
        {
            if (point1.X > point2.X
                || (point1.X == point2.X && point1.Y > point2.Y))
            {
                var p = point1;
                point1 = point2;
                point2 = p;
            }

            // For (3, 1) and (1, 1) the points swap, giving direction (1, 0), slope 0 and constant
            // 1; if the points coincide, the difference has zero length and the unit direction
            // becomes NaN.
            var direction = (point2 - point1).UnitVector();
            var slope = GetSlope(direction);
            return new Line2
            {
                Point = point1,
                Direction = direction,
                Slope = slope,
                Constant = GetConstant(point1, slope)
            };
        }

        /// <summary>
        /// Unlike LineToPoint, the given direction is only normalized, not reoriented, so opposite
        /// directions give opposite Direction values but the same Slope and Constant.
        /// </summary>
        public static Line2 LineByDir(this Vector2 point1, Vector2 dir)
        {
            var direction = dir.UnitVector();
            var slope = GetSlope(direction);
            return new Line2
            {
                Point = point1,
                Direction = direction,
                Slope = slope,
                Constant = GetConstant(point1, slope)
            };
        }

        /// <summary>
        /// The Direction is a unit vector, as in LineToPoint and LineByDir. For example, point (2,
        /// 3) with slope 0 gives Direction (1, 0).
        /// </summary>
        public static Line2 LineBySlope(this Vector2 point, double slope)
        {
            var direction = default(Vector2);
            if (slope == 0)
            {
                direction = new Vector2(1, 0);
            }
            else if (double.IsInfinity(slope))
            {
                // Positive and negative infinite slopes both get this upward direction.
                direction = new Vector2(0, 1);
            }
            else
            {
                // A slope of 2 gives (1, 2) / sqrt(5), about (0.447, 0.894).
                direction = new Vector2(1, slope).UnitVector();
            }

            return new Line2
            {
                Point = point,
                Direction = direction,
                Slope = slope,
                Constant = GetConstant(point, slope)
            };
        }

        /// <summary>
        /// The same vector serves as the start point and as the direction: the result is true when
        /// it has a positive component along the line from itself to the target, e.g. (1, 0) with
        /// target (3, 0) gives true and with target (0, 0) gives false.
        /// </summary>
        public static bool IsVectorPointingTowards(this Vector2 vector, Vector2 targetPoint)
        {
            // Calculate the direction vector towards the target point.
            Vector2 directionToTarget = Vector2.Normalize(targetPoint - vector);

            // Calculate the dot product of 'vector' and 'directionToTarget'.
            // If the dot product is positive, 'vector' is pointing towards 'targetPoint'.
            return vector.DotProduct(directionToTarget) > 0;
        }

        /// <summary>
        /// True for a negative signed area, which under the sign convention of SignedPolygonArea
        /// means clockwise order with Y pointing up.
        /// </summary>
        public static bool ArePointsClockWise(this List<Vector2> pointsList)
        {
            return pointsList.SignedPolygonArea() < 0;
        }

        /// <summary>
        /// Shoelace-style sum over the edges: the counterclockwise unit square (0,0), (1,0), (1,1),
        /// (0,1) gives +1 and its reverse gives -1. Empty lists and lists with fewer than three
        /// points give 0.
        /// </summary>
        public static double SignedPolygonArea(this List<Vector2> pointsList)
        {
            var numberOfPoints = pointsList.Count;
            var xList = pointsList.Select(p => p.X).ToArray();
            var yList = pointsList.Select(p => p.Y).ToArray();

            // Get the areas.
            var area = 0.0;
            // Starting j at the last point makes the first term the closing edge from the last
            // point back to the first.
            var j = numberOfPoints - 1;
            for (var i = 0; i < numberOfPoints; i++)
            {
                area += (xList[j] - xList[i]) * (yList[j] + yList[i]);
                j = i;
            }

            return area / 2;
        }

        /// <summary>
        /// The Constant is the line's Y for slope 0 and its X for an infinite slope; otherwise it
        /// satisfies y = slope * x - Constant, e.g. point (2, 3) with slope 2 gives 4 - 3 = 1.
        /// </summary>
        private static double GetConstant(Vector2 point, double slope)
        {
            if (slope == 0)
            {
                return point.Y;
            }

            if (double.IsInfinity(slope))
            {
                return point.X;
            }

            return (slope * point.X) - point.Y;
        }

        /// <summary>
        /// Rise over run of the direction; a zero X gives a signed infinity for a vertical
        /// direction and 0 for the zero vector, which GetConstant then treats as horizontal.
        /// </summary>
        private static double GetSlope(Vector2 dir)
        {
            if (dir.X != 0)
            {
                return dir.Y / dir.X;
            }

            if (dir.Y == 0)
            {
                return 0;
            }

            return dir.Y > 0 ? double.PositiveInfinity : double.NegativeInfinity;
        }

        /// <summary>
        /// Negates the X-Y values of the point
        /// </summary>
        /// <returns>Negated point</returns>
        public static Vector2 Negate(
            this Vector2 pnt)
        {
            return new Vector2(-1 * pnt.X, -1 * pnt.Y);
        }
    }
