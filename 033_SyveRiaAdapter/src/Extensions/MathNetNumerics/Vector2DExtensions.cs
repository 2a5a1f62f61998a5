using MathNet.Spatial.Euclidean;

using CoreVector2 = BelviLix.AutoDesign.Models.Data.Numerics.Vector2;

namespace SyveRia.Adapter.Extensions.MathNetNumerics;

public static class Vector2DExtensions
{
    /// <summary>
    /// Converts a MathNet vector to the design model's vector.
    /// </summary>
    public static CoreVector2 ToMAD(this Vector2D vector) => new CoreVector2(vector.X, vector.Y);
}
