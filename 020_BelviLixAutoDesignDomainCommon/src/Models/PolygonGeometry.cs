/*
 * Wraps a local-space Polygon as the geometry of a simulation object and exposes it through
 * IPolygonGeometry. FromWorldPolygon turns a world-space outline into local coordinates by undoing
 * a translation and a Z rotation. Area is measured with Clipper on the XY outline, CopyFrom
 * overwrites the held polygon's contents, and Buffer replaces it with a buffered one.
 */
using System.Linq;
using System.Runtime.CompilerServices;
using System.Text.Json.Serialization;
using ClipperLib;
using BelviLix.AutoDesign.Domain.Common.Extensions;
using BelviLix.AutoDesign.Engine.Interact.Enums;
using BelviLix.AutoDesign.Engine.Interact.Interfaces;
using BelviLix.AutoDesign.Engine.Interfaces.Domain;
using BelviLix.AutoDesign.Math.Interfaces.Geometry;
using BelviLix.AutoDesign.Math.Interfaces.Models;

// ReSharper disable InconsistentNaming

namespace BelviLix.AutoDesign.Domain.Common.Models;

public class PolygonGeometry : IPolygonGeometry, ICopy<PolygonGeometry>
{
    [JsonConstructor]
    public PolygonGeometry()
    {
        Polygon = new Polygon();
    }

    public PolygonGeometry(Polygon polygon)
    {
        Polygon = polygon;
    }
    
    public static PolygonGeometry FromWorldPolygon(Polygon polygon, Math.Models.Double3 pos, double cRotation = 0)
    {
        var zAxisRotation = cRotation;
        var axis = new Math.Models.Vector3(0, 0, 1);
        // The rotation arrives in degrees and is turned into radians here, so a cRotation of 90
        // gives π/2 about the Z axis.
        var angle = zAxisRotation * System.Math.PI / 180;
        var rotationMatrix = new Math.Models.RotationMatrix3(angle, axis);
        var position = new Math.Models.Vector3(pos.X, pos.Y, pos.Z);
        var rigidTransformation = new Math.Models.RigidTransformation3(position, rotationMatrix);
        // Inverting the position-plus-rotation transform maps world points into the object's local
        // frame rather than out of it.
        rigidTransformation.Invert();
        return new PolygonGeometry(polygon.GetTransformed(rigidTransformation));
    }

    IPolygon3 IPolygonGeometry.Polygon => Polygon;

    public Polygon Polygon { get; set; }

    public double GetAreaSize()
    {
        // The long cast truncates each X and Y toward zero, so the area is that of the
        // integer-snapped XY outline, and Z is dropped; Abs removes the sign that depends on
        // winding order.
        var path = Polygon.Vertices.Select(pt => new IntPoint((long)pt.X, (long)pt.Y)).ToList();
        return System.Math.Abs(Clipper.Area(path));
    }

    public void CopyFrom(PolygonGeometry other)
    {
        // Writes into the existing Polygon instance instead of swapping the reference, so holders
        // of that instance see the copied vertices.
        Polygon.CopyFrom(other.Polygon);
    }
    
    public void Buffer(double distance)
    {
        // Reassigns Polygon to the result of GetBuffered, so a reference taken to the previous
        // Polygon is not updated by this call.
        Polygon = Polygon.GetBuffered(distance);
    }
}
