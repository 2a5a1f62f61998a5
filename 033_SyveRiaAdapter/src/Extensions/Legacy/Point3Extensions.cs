using MathNet.Spatial.Euclidean;

using SyveRia.Models.Geometry;

namespace SyveRia.Adapter.Extensions.Legacy;

public static class Point3Extensions
{
    /// <summary>
    /// Converts the routing engine's point to the MathNet point type.
    /// </summary>
    public static Point3D ToPoint3D(this Point3<double> point) => new(point.X, point.Y, point.Z);
}
