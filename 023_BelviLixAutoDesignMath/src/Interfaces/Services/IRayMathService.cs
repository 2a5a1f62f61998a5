/*
 * Declares a test of whether two 2D rays, each given as a start point and a direction, intersect,
 * and where.
 */
using MathNet.Spatial.Euclidean;
using System;

namespace BelviLix.AutoDesign.Math.Interfaces.Services;

public interface IRayMathService
{
    (bool intersects, Point2D intersection) FindIntersectionBetweenRays(Point2D startPoint1, Vector2D direction1, Point2D startPoint2, Vector2D direction2);
}
