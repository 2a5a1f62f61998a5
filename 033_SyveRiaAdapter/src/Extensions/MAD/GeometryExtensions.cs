/*
 * Reads heights, outlines, bounding boxes and centres out of an IGeometry for the legacy models.
 * Each reader switches on geometry.Type. None gives an empty, default or null result, and
 * Extrusion reads IExtrusionGeometryData. BRep, Sweep and Mesh throw NotImplementedException, and
 * unknown values throw ArgumentOutOfRangeException. GetCenterPoint builds on GetSizeAndOffset,
 * which treats an extrusion as an axis-aligned box spanning its outline's X/Y extent, from ZOffset
 * up by Height.
 */
using BelviLix.AutoDesign.Math.Interfaces.Models;
using BelviLix.AutoDesign.Models.Enums;
using BelviLix.AutoDesign.Models.Interfaces.Data.Numerics;

using MathNet.Spatial.Euclidean;

using SyveRia.Models.Geometry;
using ConvertCore = System.Converter<BelviLix.AutoDesign.Math.Interfaces.Models.IVector2<double>, MathNet.Spatial.Euclidean.Point2D>;
using ConvertLegacy = System.Converter<BelviLix.AutoDesign.Math.Interfaces.Models.IVector2<double>, SyveRia.Models.Geometry.Point2<double>>;

namespace SyveRia.Adapter.Extensions.MAD;

public static class GeometryExtensions
{
    public static double GetZ(this IGeometry geometry)
    {
        switch (geometry.Type)
        {
            case GeometryType.None:
                return default;
            case GeometryType.Extrusion:
                // The as cast gives null when Data is not extrusion data, and reading ZOffset then
                // throws. An Extrusion geometry must therefore carry IExtrusionGeometryData, and
                // the same holds in the methods below.
                return (geometry.Data as IExtrusionGeometryData).ZOffset;
            case GeometryType.BRep:
            case GeometryType.Sweep:
            case GeometryType.Mesh:
                throw new NotImplementedException();
            default:
                throw new ArgumentOutOfRangeException();
        }
    }
    public static Point2<double>[] GetAreaPoints(this IGeometry geometry)
    {
        switch (geometry.Type)
        {
            case GeometryType.None:
                return Array.Empty<Point2<double>>();
            case GeometryType.Extrusion:
                // The ?. makes a null vertex list return null rather than an array, while
                // ToPolygon2D and GetSizeAndOffset dereference Vertices directly. Each vertex is
                // copied into a legacy Point2 by ToPoint2, and the Converter wrapper only forwards
                // that call.
                return (geometry.Data as IExtrusionGeometryData).Outline.Vertices?.ToList().ConvertAll((v) =>
                {
                    return new ConvertLegacy(v => v.ToPoint2())(v);
                }).ToArray();
            case GeometryType.BRep:
            case GeometryType.Sweep:
            case GeometryType.Mesh:
                throw new NotImplementedException();
            default:
                throw new ArgumentOutOfRangeException();
        }
    }

    public static double GetHeight(this IGeometry geometry)
    {
        switch (geometry.Type)
        {
            case GeometryType.None:
                return default;
            case GeometryType.Extrusion:
                return (geometry.Data as IExtrusionGeometryData).Height;
            case GeometryType.BRep:
            case GeometryType.Sweep:
            case GeometryType.Mesh:
                throw new NotImplementedException();
            default:
                throw new ArgumentOutOfRangeException();
        }
    }

    public static Polygon2D ToPolygon2D(this IGeometry geometry)
    {
        switch (geometry.Type)
        {
            case GeometryType.None:
                // A None geometry yields a null polygon, which callers must check for.
                return null;
            case GeometryType.Extrusion:
                // Distinct removes every repeated vertex by value equality before the polygon is
                // built. For example, an outline that repeats its first point at the end keeps one
                // copy of that point.
                return new Polygon2D((geometry.Data as IExtrusionGeometryData).Outline.Vertices.ToList().ConvertAll((v) =>
                                     {
                                         return new ConvertCore(v => v.ToPoint2D())(v);
                                     }).Distinct());
            case GeometryType.BRep:
            case GeometryType.Sweep:
            case GeometryType.Mesh:
                throw new NotImplementedException();
            default:
                throw new ArgumentOutOfRangeException();
        }
    }

    public static (Point3<double> size, Point3<double> offset) GetSizeAndOffset(this IGeometry geometry)
    {
        switch (geometry.Type)
        {
            case GeometryType.None:
                return (null, null);
            case GeometryType.Extrusion:
                IExtrusionGeometryData extrusion = geometry.Data as IExtrusionGeometryData;

                // The min and max of the vertices' X and Y give the outline's bounding rectangle,
                // so its shape is lost. Vertices (1,2), (4,2), (4,5), (1,5) with Height 3 and
                // ZOffset 0.5 give size (3, 3, 3) and offset (1, 2, 0.5). An empty vertex list
                // makes Min throw InvalidOperationException.
                double dimx1 = extrusion.Outline.Vertices.ToList().ConvertAll((v) => { return v.X; }).Min();
                double dimx2 = extrusion.Outline.Vertices.ToList().ConvertAll((v) => { return v.X; }).Max();

                double dimy1 = extrusion.Outline.Vertices.ToList().ConvertAll((v) => { return v.Y; }).Min();
                double dimy2 = extrusion.Outline.Vertices.ToList().ConvertAll((v) => { return v.Y; }).Max();

                // The offset is the box's minimum corner, not its centre.
                return (new Point3<double>(dimx2 - dimx1, dimy2 - dimy1, extrusion.Height), new Point3<double>(dimx1, dimy1, extrusion.ZOffset));
            case GeometryType.BRep:
            case GeometryType.Sweep:
            case GeometryType.Mesh:
                throw new NotImplementedException();
            default:
                throw new ArgumentOutOfRangeException();
        }
    }

    public static Point3D GetCenterPoint(this IGeometry geometry, bool zeroHeight = false)
    {
        (Point3<double> size, Point3<double> offset) = geometry.GetSizeAndOffset();

        // For a None geometry, GetSizeAndOffset returns nulls, and reading offset.X throws. With
        // the example above, the centre is (2.5, 3.5, 2), or (2.5, 3.5, 0) when zeroHeight is
        // true.
        return new Point3D(offset.X + size.X / 2,
                           offset.Y + size.Y / 2,
                           zeroHeight ? default : offset.Z + size.Z / 2);
    }
}
