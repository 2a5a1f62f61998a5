using System;
using BelviLix.AutoDesign.Math.Interfaces.Services;
using MathNet.Spatial.Euclidean;

namespace BelviLix.AutoDesign.Math.Services
{
    /// <summary>
    ///     Ray math functions
    /// </summary>
    public class RayMathService : IRayMathService
    {
        /// <summary>
        ///     Finds the intersection between two rays.
        /// </summary>
        /// <param name="startPoint1">The starting point1.</param>
        /// <param name="direction1">The direction1.</param>
        /// <param name="startPoint2">The starting point2.</param>
        /// <param name="direction2">The direction2.</param>
        /// <returns>Whether the rays intersect and the intersection point.</returns>
        public (bool intersects, Point2D intersection) FindIntersectionBetweenRays(
            Point2D startPoint1,
            Vector2D direction1,
            Point2D startPoint2,
            Vector2D direction2)
        {
            // This is the 2x2 determinant of the two directions; it is zero when they are parallel
            // or either direction is zero.
            double determinant = -direction1.X * direction2.Y + direction2.X * direction1.Y;

            // Near-parallel rays are treated as not intersecting, even when they overlap.
            if (System.Math.Abs(determinant) < 1e-9)
            {
                // The origin is only a placeholder; callers must check the flag first.
                return (false, new Point2D(0, 0));
            }

            // Cramer's rule gives the distance along each ray in units of its own direction
            // length.
            double firstScale = ((startPoint2.X - startPoint1.X) * -direction2.Y +
                                 (startPoint2.Y - startPoint1.Y) * direction2.X) /
                                determinant;
            double secondScale = ((startPoint2.Y - startPoint1.Y) * direction1.X -
                                  (startPoint2.X - startPoint1.X) * direction1.Y) /
                                 determinant;
            // Both scales must be non-negative so the point lies ahead of both starts; zero
            // counts, so a shared start point intersects.
            if (firstScale >= 0 && secondScale >= 0)
            {
                // Example: start (0,0) dir (1,0) and start (2,-1) dir (0,1) give determinant 1,
                // firstScale 2, point (2,0).
                Point2D intersection = startPoint1 + firstScale * direction1;
                return (true, intersection);
            }

            return (false, new Point2D(0, 0));
        }
    }
}
