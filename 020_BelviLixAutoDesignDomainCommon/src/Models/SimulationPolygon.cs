/*
 * Base for simulation objects whose shape is a flat polygon held in local coordinates and placed
 * in the world by the object's nested rigid transformation. The constructor that takes a geometry
 * derives Size from its bounding rectangle. World queries either transform the whole polygon
 * (GetWorldPolygon, GetClosestPoint) or pick a point in the local bounding rectangle and transform
 * it (GetRandomPoint). A rigid transformation moves the position and adds only its Z rotation.
 * Equality compares the polygons alone.
 */
using System;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Text.Json.Serialization;
using BelviLix.AutoDesign.Domain.Common.Extensions;
using BelviLix.AutoDesign.Domain.Common.Interfaces;
using BelviLix.AutoDesign.Engine.Interact.Enums;
using BelviLix.AutoDesign.Engine.Interact.Interfaces;
using BelviLix.AutoDesign.Engine.Interfaces.Domain;
using BelviLix.AutoDesign.Math.Models;

namespace BelviLix.AutoDesign.Domain.Common.Models;

public abstract class SimulationPolygon : SimulationObject, ISimulationGeometry, ICopy<SimulationPolygon>,
    IEquatable<SimulationPolygon>
{
    protected SimulationPolygon(ISimulatable parent) : base(parent)
    {
        Geometry = new PolygonGeometry();
    }
    
    [JsonConstructor]
    public SimulationPolygon(ISimulatable parent, PolygonGeometry geom) : base(parent)
    {
        Geometry = geom;
        // Size is the XY extent of the local bounding rectangle with zero depth; for min (0,0) and
        // max (4,3) it is (4,3,0).
        var (min, max) = geom.Polygon.GetBoundingRect();
        var srfSizeArr = new Double3(max.X - min.X, max.Y - min.Y, 0);
        Size = srfSizeArr;
    }

    public PolygonGeometry Geometry { get; set; }

    /// <summary>
    /// Needs more than three vertices, and any null along the Geometry, Polygon, Vertices chain
    /// yields false.
    /// </summary>
    public override bool IsInitialized => Geometry?.Polygon?.Vertices?.Count() > 3;

    public virtual void ApplyMargin(double margin)
    {
        // The margin is passed to Buffer negated, so a positive margin is sent as a negative
        // buffer distance.
        Geometry.Buffer(-1.0 * margin);
    }
    
    public override Vector3 GetRandomPoint(float a0, float a1)
    {
        var transformMatrix = this.GetNestedRigidTransformation();

        var (bbMin, bbMax) = Geometry.Polygon.GetBoundingRect();

        var domainX = (bbMax.X - bbMin.X);
        var domainY = (bbMax.Y - bbMin.Y);
        // a0 and a1 scale across the local bounding rectangle, so with X from 2 to 6 an a0 of 0.5
        // gives X = 4; the point is drawn from the rectangle, not restricted to the polygon.
        var point = new Vector3(
            a0 * domainX + bbMin.X,
            a1 * domainY + bbMin.Y,
            0);

        var xyz = default(Vector3);
        transformMatrix.TransformPoint(ref point, ref xyz);

        // The transformed Z is discarded, so the result always lies in the Z = 0 plane.
        return new Vector3(xyz.X, xyz.Y, 0);
    }
    
    public override Vector3 GetRandomSize(float a0, float a1)
    {
        throw new NotImplementedException();
    }

    public override Vector3 GetClosestPoint(Vector3 tP)
    {
        // The world polygon is treated as a closed polyline, so the nearest point lies on the
        // outline, including the closing edge.
        return new PolyLine3(GetWorldPolygon().GetPoints(), true).ClosestPoint(tP);
    }
    
    public Polygon GetWorldPolygon()
    {
        var transformation = this.GetNestedRigidTransformation();
        return Geometry.Polygon.GetTransformed(transformation);
    }

    public void CopyFrom(SimulationPolygon other)
    {
        base.CopyFrom(other);
        Geometry!.CopyFrom(other.Geometry!);
    }
    
    public void ApplyRigidTransformation(RigidTransformation3 cs)
    {
        var xyz = default(Vector3);
        var localPoint = Position.LocalPoint;
        cs.TransformPoint(ref localPoint, ref xyz);
        Position.LocalPoint = xyz;
        // Only the Z rotation from rows 0 and 1 is extracted; any X or Y tilt in the transform is
        // ignored.
        RotationZ += System.Math.Atan2(cs.Rotation.row1[0], cs.Rotation.row0[0]) * 180 / System.Math.PI;
    }
    
    public override bool Equals(object? other)
    {
        return other is SimulationPolygon polygon && Equals(polygon);
    }
    
    public bool Equals(SimulationPolygon? other)
    {
        // Compares only the polygons; position, rotation and other base state are not considered.
        return other != null && Geometry!.Polygon!.Equals(other.Geometry!.Polygon);
    }
}
