/*
 * Bundles a polygon geometry with placement data: a midpoint, height, Z offset and Z rotation.
 */
using System.Runtime.CompilerServices;
using BelviLix.AutoDesign.Math.Interfaces.Models;
using BelviLix.AutoDesign.Math.Models;

namespace BelviLix.AutoDesign.Domain.Common.Models;

public class PolygonInfo
{
    public PolygonInfo(PolygonGeometry geometry, IVector3<double> midPoint = null, double height = 0,
        double zoffset = 0, double rotation = 0)
    {
        Geometry = geometry;
        // A null midpoint falls back to the origin, so MidPoint is non-null right after
        // construction; Geometry is the only value fixed afterwards.
        MidPoint = midPoint ?? new Vector3(0.0, 0.0, 0.0);
        Height = height;
        ZOffset = zoffset;
        RotationZ = rotation;
    }

    public PolygonGeometry Geometry { get; }
    public IVector3<double> MidPoint { get; set; }
    public double Height { get; set; }
    public double ZOffset { get; set; }
    public double RotationZ { get; set; }
}
