/*
 * Copies an AutoDesign 3D vector's X, Y and Z into a new legacy Point3 or MathNet Point3D. Each
 * component is carried over as is, with no scaling, axis swap or offset, so both results hold
 * exactly the same coordinates as the source.
 */
using BelviLix.AutoDesign.Math.Interfaces.Models;

using MathNet.Spatial.Euclidean;

using SyveRia.Models.Geometry;

namespace SyveRia.Adapter.Extensions.MAD;

public static class Vector3Extensions
{
    public static Point3<double> ToPoint3(this IVector3<double> vector) => new(vector.X,
                                                                               vector.Y,
                                                                               vector.Z);

    public static Point3D ToPoint3D(this IVector3<double> vector) => new(vector.X,
                                                                         vector.Y,
                                                                         vector.Z);
}
