using System;
using MathNet.Spatial.Euclidean;
using BelviLix.AutoDesign.Math.Interfaces.Models;

namespace BelviLix.AutoDesign.Math.Models
{
    /// <summary>
    /// Three-dimensional line segment.
    /// </summary>
    public struct LineSegment3
    {
        /// <summary>
        /// Start point of the line.
        /// </summary>
        public Vector3 StartPoint;

        /// <summary>
        /// End point of the line.
        /// </summary>
        public Vector3 EndPoint;

        /// <summary>
        /// Three-dimensional line segment
        /// </summary>
        /// <param name="startPoint">Start point of the line</param>
        /// <param name="endPoint">End point of the line</param>
        public LineSegment3(Vector3 startPoint, Vector3 endPoint)
        {
            StartPoint = startPoint;
            EndPoint = endPoint;
        }

        /// <summary>
        /// Helper to find intersection point for lines.
        /// </summary>
        /// <param name="_line1">First line</param>
        /// <param name="_line2">Second line</param>
        /// <param name="retPoint">Intersect point</param>
        /// <param name="includeEndPoints">If line end points are included or not</param>
        /// <returns>True if line intersects, otherwise false.</returns>
        public static bool LineIntersectWithLine(LineSegment3 _line1, LineSegment3 _line2, ref Vector3 retPoint, bool includeEndPoints = false)
        {
            // For cases where the line is almost or completely a point, we need to check here, since none of these checks would account for this
            if (_line1.StartPoint.DistanceTo(_line1.EndPoint) < 0.01f)
            {
                // A segment shorter than 0.01 has no usable direction, so it never intersects.
                return false;
            }

            if (_line2.StartPoint.DistanceTo(_line2.EndPoint) < 0.01f)
            {
                return false;
            }

            // retPoint is overwritten by the test even when this method later returns false.
            if (_line1.Intersects(_line2, ref retPoint, 0.00001))
            {
                // Verify that the intersection occurs within the XY bounds of both of the line segments.
                bool returnVal = true;

                // Line 1
                float minX1 = (float) System.Math.Min(_line1.StartPoint.X, _line1.EndPoint.X) - 0.01f;
                // The XY box of each segment is widened by 0.01 on every side to absorb rounding;
                // Z is not bounded here.
                float maxX1 = (float) System.Math.Max(_line1.StartPoint.X, _line1.EndPoint.X) + 0.01f;
                float minY1 = (float) System.Math.Min(_line1.StartPoint.Y, _line1.EndPoint.Y) - 0.01f;
                float maxY1 = (float) System.Math.Max(_line1.StartPoint.Y, _line1.EndPoint.Y) + 0.01f;
                // Line 2
                float minX2 = (float) System.Math.Min(_line2.StartPoint.X, _line2.EndPoint.X) - 0.01f;
                float maxX2 = (float) System.Math.Max(_line2.StartPoint.X, _line2.EndPoint.X) + 0.01f;
                float minY2 = (float) System.Math.Min(_line2.StartPoint.Y, _line2.EndPoint.Y) - 0.01f;
                float maxY2 = (float) System.Math.Max(_line2.StartPoint.Y, _line2.EndPoint.Y) + 0.01f;
                if (!includeEndPoints)
                {
                    // Without includeEndPoints, a hit within 0.01 of either end of the first line
                    // is rejected; the ends of the second line are not checked.
                    if (retPoint.DistanceTo(_line1.StartPoint) < 0.01f || retPoint.DistanceTo(_line1.EndPoint) < 0.01f)
                    {
                        returnVal = false;
                    }
                }

                // The hit must lie inside the widened XY box of the first segment.
                if (!(retPoint.X >= minX1) || !(retPoint.X <= maxX1) || !(retPoint.Y >= minY1) ||
                    !(retPoint.Y <= maxY1))
                {
                    returnVal = false;
                }

                // The hit must also lie inside the widened XY box of the second segment.
                if (!(retPoint.X >= minX2) || !(retPoint.X <= maxX2) || !(retPoint.Y >= minY2) ||
                    !(retPoint.Y <= maxY2))
                {
                    returnVal = false;
                }

                if (returnVal)
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Return the length of the line.
        /// </summary>
        /// <returns>Length of the line.</returns>
        public double Length()
        {
            // Norm is the Euclidean length, e.g. from (0,0,0) to (3,4,0) it is 5.
            return (EndPoint - StartPoint).Norm();
        }

        /// <summary>
        /// Returns normalized direction of the line.
        /// </summary>
        /// <returns>Direction vector.</returns>
        public Vector3 Direction()
        {
            // For a zero-length segment there is no direction to normalize, so the result is not a
            // unit vector.
            Vector3 direction = EndPoint - StartPoint;
            direction.Normalize();
            return direction;
        }

        /// <summary>
        /// Does line have the same direction as the given vector.
        /// </summary>
        /// <param name="direction">Direction to compare to.</param>
        /// <param name="tolerance">Angle tolerance.</param>
        /// <returns>True if is parallel, otherwise false.</returns>
        public bool IsParallelTo(in Vector3 direction, double tolerance = 0.0000001)
        {
            // Check if direction is same as line direction
            Vector3 nDirection = Direction();

            // The check compares vector components, so the given direction must be a unit vector,
            // or a parallel longer vector fails.
            if (direction.ApproximatelyEquals(nDirection, tolerance))
            {
                return true;
            }

            // Check if direction is same as negated line direction
            nDirection.Negate();

            // The negated direction is compared too, so opposite segments also count as parallel.
            if (direction.ApproximatelyEquals(nDirection, tolerance))
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Check if direction vector is within wanted tolerance
        /// </summary>
        /// <param name="direction">Direction vector to compare to.</param>
        /// <param name="expectedAngleDegrees">Angle to compare.</param>
        /// <param name="angleToleranceDegrees">Tolerance given towards the original angle.</param>
        /// <returns>True if within the tolerance.</returns>
        public bool IsAtAngle(in Vector3 direction, double expectedAngleDegrees, double angleToleranceDegrees)
        {
            // cosA = (a·b)/(|a||b|)
            // A = arccos[(a·b)/(|a||b|)]
            double expectedDotResult = direction.DotProduct(Direction());

            // The dot product equals the cosine only for unit vectors, and Acos returns NaN when
            // rounding pushes it past 1, which makes this false.
            if (System.Math.Abs(System.Math.Acos(expectedDotResult) - (expectedAngleDegrees * System.Math.PI / 180)) <
                angleToleranceDegrees * System.Math.PI / 180)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Check if direction vectors are within wanted tolerance
        /// </summary>
        /// <param name="other">Other line segment to compare to.</param>
        /// <param name="expectedAngleDegrees">Angle to compare.</param>
        /// <param name="angleToleranceDegrees">Tolerance given towards the original angle.</param>
        /// <returns>True if within the tolerance.</returns>
        public bool IsAtAngle(in LineSegment3 other, double expectedAngleDegrees, double angleToleranceDegrees)
        {
            // The angle uses directions only, so position and length of the other segment do not
            // matter.
            return IsAtAngle(other.Direction(), expectedAngleDegrees, angleToleranceDegrees);
        }

        /// <summary>
        /// Check if direction is parallel or reversed within, given value.
        /// </summary>
        /// <param name="direction">Direction vector to compare to.</param>
        /// <param name="angleToleranceDegrees">Tolerance given towards the original angle and the reversed angle.</param>
        /// <returns>True if within the tolerance.</returns>
        public bool IsParallelToWithinAngle(in Vector3 direction, double angleToleranceDegrees)
        {
            // Both 0 and 180 degrees are accepted, so orientation does not matter.
            if (IsAtAngle(direction, 0d, angleToleranceDegrees) == true
                || IsAtAngle(direction, 180d, angleToleranceDegrees) == true)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Check if line is parallel to other line.
        /// </summary>
        /// <param name="other">Other line to compare to.</param>
        /// <param name="tolerance">Tolerance given towards the angle comparison.</param>
        /// <returns>True if within given angle tolerance.</returns>
        public bool IsParallelTo(in LineSegment3 other, double tolerance = 0.0000001)
        {
            // Only directions are compared, so parallel lines that are offset still count as
            // parallel.
            return IsParallelTo(other.Direction(), tolerance);
        }

        /// <summary>
        /// Check if line and other line are parallel or reversed within, given value.
        /// </summary>
        /// <param name="other">Other line to compare to.</param>
        /// <param name="angleToleranceDegrees">Tolerance given towards the original angle and the reversed angle.</param>
        /// <returns>True if within the tolerance.</returns>
        public bool IsParallelToWithinAngle(in LineSegment3 other, double angleToleranceDegrees)
        {
            return IsParallelToWithinAngle(other.Direction(), angleToleranceDegrees);
        }

        /// <summary>
        /// Check if line intersects other line.
        /// </summary>
        /// <param name="other">Other line to check intersection against.</param>
        /// <returns>True if within the tolerance given in function body.</returns>
        public bool IntersectsInBetweenEnds(in LineSegment3 other)
        {
            // Lines on the same XY plane are compared in 2D, including overlapping parallel lines.
            // https://stackoverflow.com/a/153915
            if (this.StartPoint.Z == this.EndPoint.Z && this.StartPoint.Z == other.StartPoint.Z &&
                this.StartPoint.Z == other.EndPoint.Z)
            {
                // This branch needs every Z to be exactly equal; a tiny Z difference falls through
                // to the 3D test.
                Vector3 direction = this.EndPoint - this.StartPoint;

                // A degenerate segment skips the overlap test and goes straight to the 2D formula.
                if (direction.Norm() > 0.000001)
                {
                    direction.Normalize();
                    Vector3 direction2 = other.EndPoint - other.StartPoint;
                    double direction2Length = direction2.Norm();

                    // |unit direction · other| equals the other's length only when the two are
                    // collinear in direction.
                    if (System.Math.Abs(System.Math.Abs(direction.DotProduct(direction2)) - direction2Length) < 0.0000001)
                    {
                        // Both ends are pulled inward by 2.5e-7 so that merely touching at an end
                        // does not count as overlap.
                        var firstPoint = this.StartPoint + (direction * 0.00000025);
                        var secondPoint = this.EndPoint - (direction * 0.00000025);

                        if (other.Intersects(firstPoint, tolerance: 0.0000001))
                        {
                            return true;
                        }

                        if (other.Intersects(secondPoint, tolerance: 0.0000001))
                        {
                            return true;
                        }

                        // The other segment may lie wholly inside this one.
                        if (this.Intersects((other.StartPoint + other.EndPoint) * 0.5, tolerance: 0.0000001))
                        {
                            return true;
                        }
                    }
                }

                // ua is the parameter along this line where it meets the other line in XY.
                var ua_t = ((this.StartPoint.X - other.StartPoint.X) *
                            (other.StartPoint.Y - other.EndPoint.Y)) -
                           ((this.StartPoint.Y - other.StartPoint.Y) *
                            (other.StartPoint.X - other.EndPoint.X));
                var ub_t = ((this.StartPoint.X - this.EndPoint.X) *
                            (other.StartPoint.Y - other.EndPoint.Y)) -
                           ((this.StartPoint.Y - this.EndPoint.Y) *
                            (other.StartPoint.X - other.EndPoint.X));

                double ua = 0;
                // For a zero denominator (parallel in XY), ua stays 0 and the next check rejects
                // it.
                if (System.Math.Abs(ub_t) > 0.000000000001)
                {
                    ua = ua_t / ub_t;
                }

                // Strict bounds exclude this line's own ends, e.g. ua = 0.5 is the midpoint.
                if (ua <= 0 || ua >= 1)
                {
                    return false;
                }

                // ub is the parameter along the other line; its denominator equals the one for ua.
                var ub_zero = ((this.StartPoint.X - other.StartPoint.X) *
                               (this.StartPoint.Y - this.EndPoint.Y)) -
                              ((this.StartPoint.Y - other.StartPoint.Y) *
                               (this.StartPoint.X - this.EndPoint.X));
                var ub_prompt = ((this.StartPoint.X - this.EndPoint.X) *
                                 (other.StartPoint.Y - other.EndPoint.Y)) -
                                ((this.StartPoint.Y - this.EndPoint.Y) *
                                 (other.StartPoint.X - other.EndPoint.X));

                double ub = 0;
                if (System.Math.Abs(ub_prompt) > 0.000000000001)
                {
                    ub = ub_zero / ub_prompt;
                }

                // Inclusive bounds here, so touching the other line's ends still counts.
                if (ub < 0 || ub > 1)
                {
                    return false;
                }

                return true;
            }

            // Otherwise the intersection point must not be one of the ends of this line.
            Vector3 intersectionPoint = default(Vector3);
            // In 3D, a hit at either end of this line is rejected, while the other line's ends are
            // allowed.
            if (this.Intersects(other, ref intersectionPoint) && !intersectionPoint.ApproximatelyEquals(this.StartPoint) &&
                !intersectionPoint.ApproximatelyEquals(this.EndPoint))
            {
                return true;
            }
            
            return false;
        }

        /// <summary>
        /// Check if line intersects point within given tolerance.
        /// </summary>
        /// <param name="point">Point to check intersection.</param>
        /// <param name="tolerance">Tolerance to consider intersection.</param>
        /// <returns>True if point is within tolerance of the line, otherwise false.</returns>
        public bool Intersects(Vector3 point, double tolerance = 0.0000001)
        {
            // Points at either end count first, which also covers zero-length segments.
            if (point.ApproximatelyEquals(this.StartPoint, tolerance) ||
                point.ApproximatelyEquals(this.EndPoint, tolerance))
            {
                return true;
            }

            // A point lies on the segment when it is nearer than the length and sits in the same
            // direction from the start.
            var distance = point - this.StartPoint;

            // Strict less-than: the far end is only covered by the end-point check above.
            if (distance.Norm() < this.Length())
            {
                distance.Normalize();

                var normalized = this.Direction();

                // The tolerance compares unit vectors, so the allowed offset grows with distance
                // from the start.
                if (distance.ApproximatelyEquals(normalized, tolerance))
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Check if line intersects other line within given tolerance.
        /// </summary>
        /// <param name="other">Other line to check intersection against.</param>
        /// <param name="intersectionPoint">Point of intersection.</param>
        /// <param name="tolerance">Tolerance to consider intersection.</param>
        /// <returns>True if lines intersect, otherwise false.</returns>
        public bool Intersects(in LineSegment3 other, ref Vector3 intersectionPoint, double tolerance = 0.0000001)
        {
            // Parallel segments would divide by zero below, so overlap is found by testing the
            // other segment's ends instead.
            if (IsParallelTo(other, tolerance))
            {
                // When the other segment contains this one, this segment's start is tested on it.
                if (Intersects(other.StartPoint, tolerance))
                {
                    intersectionPoint = other.StartPoint;
                    return true;
                }

                if (Intersects(other.EndPoint, tolerance))
                {
                    intersectionPoint = other.EndPoint;
                    return true;
                }

                if (other.Intersects(StartPoint, tolerance))
                {
                    intersectionPoint = StartPoint;
                    return true;
                }
            }

            var p1 = StartPoint;
            var p2 = other.StartPoint;

            var v_hat_p1 = Direction();
            var v_hat_p2 = other.Direction();

            // Cross products of the directions give the shortest connecting vector
            var n_hat_p1 = v_hat_p1.CrossProduct(v_hat_p2);
            var n_hat_p2 = v_hat_p1.CrossProduct(n_hat_p1);
            var n_hat_p3 = v_hat_p2.CrossProduct(n_hat_p1);

            // Find key points
            var p_prime_1 = p1 + (v_hat_p1 * (((p2 - p1).DotProduct(n_hat_p3)) / v_hat_p1.DotProduct(n_hat_p3)));
            var p_prime_2 = p2 + (v_hat_p2 * (((p1 - p2).DotProduct(n_hat_p2)) / v_hat_p2.DotProduct(n_hat_p2)));

            // The lines must truly meet, and then the point must lie within both finite segments.
            if (System.Math.Abs((p_prime_1 - p_prime_2).Norm()) < tolerance)
            {
                if (Intersects(p_prime_1, tolerance) && other.Intersects(p_prime_2, tolerance))
                {
                    intersectionPoint = p_prime_1;
                    return true;
                }
            }

            return false;
        }

        // See: https://stackoverflow.com/a/43096882
        /// <summary>
        /// Check if line intersects other line or ray defined by a point with given direction. Intersection point is also updated.
        /// </summary>
        /// <param name="point">Ray starting point</param>
        /// <param name="direction">Ray direction.</param>
        /// <param name="intersectionPoint">Intersection point as ref</param>
        /// <param name="asRay">True if we consider ray as a ray, meaning it is half way inifinite and does not extend to negative infinity (like line does) from the given starting point</param>
        /// <returns>True if line or ray intersected this line, false if not.</returns>
        public bool Intersects(Vector3 point, Vector3 direction, bool asRay, ref Vector3 intersectionPoint)
        {
            // Intersection point is one of the line endpoint
            if (point.ApproximatelyEquals(this.StartPoint))
            {
                intersectionPoint = point;
                return true;
            }

            if (point.ApproximatelyEquals(this.EndPoint))
            {
                intersectionPoint = point;
                return true;
            }

            // When two lines are parallel, function body gets divided by zero
            if (IsParallelTo(direction))
            {
                if (asRay)
                {
                    var firstVector = this.StartPoint - point;
                    firstVector.Normalize();
                    var secondVector = this.EndPoint - point;
                    secondVector.Normalize();

                    // Unit vectors that cancel mean the two ends lie on opposite sides, so the ray
                    // start is on the segment.
                    if ((firstVector + secondVector).Norm() < 0.0000001)
                    {
                        intersectionPoint = point;
                        return true;
                    }

                    // A dot product of 1 means the ray points straight at that end; the start end
                    // is tested first.
                    if (System.Math.Abs(firstVector.DotProduct(direction) - 1d) < 0.0000001)
                    {
                        intersectionPoint = this.StartPoint;
                        return true;
                    }

                    if (System.Math.Abs(secondVector.DotProduct(direction) - 1d) < 0.0000001)
                    {
                        intersectionPoint = this.EndPoint;
                        return true;
                    }
                }

                // A full line can go either way, so the absolute dot product is used, and the
                // nearer end is returned.
                if (!asRay)
                {
                    var firstVector = this.StartPoint - point;
                    var firstLength = firstVector.Norm();
                    firstVector.Normalize();

                    var firstDotProduct = firstVector.DotProduct(direction);
                    firstDotProduct = System.Math.Abs(firstDotProduct);

                    var secondVector = this.EndPoint - point;
                    var secondLength = secondVector.Norm();
                    secondVector.Normalize();

                    if ((firstVector + secondVector).Norm() < 0.0000001)
                    {
                        intersectionPoint = point;
                        return true;
                    }

                    if (System.Math.Abs(firstDotProduct - 1d) < 0.0000001)
                    {
                        if (firstLength <= secondLength)
                        {
                            intersectionPoint = this.StartPoint;
                            return true;
                        }

                        intersectionPoint = this.EndPoint;
                        return true;
                    }
                }

                // Parallel but not on the same line means no intersection.
                return false;
            }

            var p1 = StartPoint;
            var p2 = point;

            var v_hat_p1 = Direction();
            var v_hat_p2 = direction;

            // Cross products of the directions give the shortest connecting vector
            var n_hat_p1 = v_hat_p1.CrossProduct(v_hat_p2);
            var n_hat_p2 = v_hat_p1.CrossProduct(n_hat_p1);
            var n_hat_p3 = v_hat_p2.CrossProduct(n_hat_p1);

            // Find key points
            var p_prime_1 = p1 + (v_hat_p1 * (((p2 - p1).DotProduct(n_hat_p3)) / v_hat_p1.DotProduct(n_hat_p3)));
            var p_prime_2 = p2 + (v_hat_p2 * (((p1 - p2).DotProduct(n_hat_p2)) / v_hat_p2.DotProduct(n_hat_p2)));

            // The fixed 1e-7 tolerance applies here whatever tolerance other calls use.
            if (System.Math.Abs((p_prime_1 - p_prime_2).Norm()) < 0.0000001)
            {
                if (Intersects(p_prime_1) && asRay == false)
                {
                    intersectionPoint = p_prime_1;
                    return true;
                }

                // A ray only counts the point if it lies ahead of the start, or on the start
                // itself.
                if (Intersects(p_prime_1) && asRay)
                {
                    if ((p_prime_1 - point).DotProduct(direction) > 0d)
                    {
                        intersectionPoint = p_prime_1;
                        return true;
                    }

                    if ((p_prime_1 - point).Norm() < 0.0000001)
                    {
                        intersectionPoint = p_prime_1;
                        return true;
                    }
                }
            }

            return false;
        }

        // https://gamedev.stackexchange.com/questions/44484/how-do-i-calculate-the-distance-between-a-point-and-a-line
        /// <summary>
        /// Check where the line is closest regarding the given point.
        /// </summary>
        /// <param name="point">The point.</param>
        /// <returns>The closest point on the line.</returns>
        public Vector3 ClosestPoint(Vector3 point)
        {
            // The offset is projected onto the unit direction, giving the foot of the
            // perpendicular on the infinite line.
            var projectPointStart = point - StartPoint;
            var direction = this.Direction();
            var projection = Vector3.ProjectAonB(projectPointStart, direction);
            var resultPoint = StartPoint + projection;

            // A foot outside the segment falls back to the nearer end; a tie picks the start.
            if (Intersects(resultPoint))
            {
                return resultPoint;
            }

            var startPointDistance = (point - StartPoint).Norm();
            var endPointDistance = (point - EndPoint).Norm();

            if (startPointDistance <= endPointDistance)
            {
                return StartPoint;
            }

            return EndPoint;
        }

        /// <summary>
        /// Returns the distance between between the given point and the line.
        /// </summary>
        /// <param name="point">The point to compare.</param>
        /// <returns>Distance between the point and the line.</returns>
        public double DistanceTo(Vector3 point)
        {
            // Example: segment (0,0,0) to (10,0,0) and point (5,3,0) give closest point (5,0,0)
            // and distance 3.
            double distance = (ClosestPoint(point) - point).Norm();

            return distance;
        }
    }
}
