/*
 * Copies an AutoDesign 2D vector's X and Y into a new legacy Point2, MathNet Point2D or Vector2D,
 * with no scaling or other change.
 */
using BelviLix.AutoDesign.Math.Interfaces.Models;

using MathNet.Spatial.Euclidean;

using SyveRia.Models.Geometry;

namespace SyveRia.Adapter.Extensions.MAD;

public static class Vector2Extensions
{
    public static Point2<double> ToPoint2(this IVector2<double> vector) => new(vector.X, vector.Y);

    public static Point2D ToPoint2D(this IVector2<double> vector) => new(vector.X, vector.Y);

    public static Vector2D ToVector2D(this IVector2<double> vector) => new(vector.X, vector.Y);
}
