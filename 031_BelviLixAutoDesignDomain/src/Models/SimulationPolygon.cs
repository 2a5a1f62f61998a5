/*
 * Base for simulation objects whose shape is a local-space polygon. The JSON constructor sets Size
 * from the polygon's bounding rectangle. The random point and size methods sample from that
 * rectangle, and points are mapped to world space through the nested parent transform.
 * GetClosestPoint and GetWorldPolygon work on the world-space outline, and a rigid transformation
 * moves the position and adds its Z rotation. Equality compares only the polygons.
 */
using BelviLix.AutoDesign.Domain.UFH;
using BelviLix.AutoDesign.Domain.UFH.Extensions;
using BelviLix.AutoDesign.Domain.UFH.Interfaces;
using BelviLix.AutoDesign.Engine.Common;
using BelviLix.AutoDesign.Engine.Interfaces;
using BelviLix.AutoDesign.Engine.Interfaces.Models;
using BelviLix.AutoDesign.Math.Models;
using MathNet.Spatial.Euclidean;
using System;
using System.Linq;
using System.Text.Json.Serialization;

namespace BelviLix.AutoDesign.Domain.Models
{
    public abstract class SimulationPolygon : SimulationObject, ISimulationGeometry, ICopy<SimulationPolygon>, IEquatable<SimulationPolygon>
    {
        protected SimulationPolygon(ISimulatable parent) : base(parent)
        {
            // Size is not set by this constructor, unlike the JSON constructor.
            Geometry = new PolygonGeometry();
        }

        [JsonConstructor]
        public SimulationPolygon(ISimulatable parent, PolygonGeometry geom) : base(parent)
        {
            Geometry = geom;
            var (min, max) = geom.Polygon.GetBoundingRect();
            // Size is the bounding extent in X and Y with zero height; for example, a rectangle
            // from (0,0) to (4,2) gives (4,2,0).
            var size = new Double3(max.X - min.X, max.Y - min.Y, 0);
            Size = size;
        }

        public PolygonGeometry Geometry { get; set; }

        /// <summary>
        /// Needs more than three vertices, so a triangle or an empty polygon counts as not
        /// initialized.
        /// </summary>
        public override bool IsInitialized => (Geometry?.Polygon?.Vertices?.Count() ?? 0) > 3;

        public virtual void ApplyMargin(double margin)
        {
            // The margin is negated before buffering; for example, a margin of 0.1 calls
            // Buffer(-0.1).
            Geometry.Buffer(margin * -1);
        }

        public override Vector3 GetRandomPoint(float rand0, float rand1)
        {
            var cs = this.GetNestedTransform();

            (var min, var max) = Geometry.Polygon.GetBoundingRect();
            var minx = min.X;
            var miny = min.Y;
            var lenX = max.X - min.X;
            var lenY = max.Y - min.Y;

            // Scales the random factors across the bounding rectangle, not the polygon itself; for
            // example, 0.5 and 0.5 in a (0,0) to (4,2) box give (2,1). The point is then moved to
            // world space, and Z is dropped.
            var testPoint = new Point3D(rand0 * lenX + minx, rand1 * lenY + miny, 0);
            testPoint = testPoint.TransformBy(cs);
            return new Vector3(testPoint.X, testPoint.Y, 0);
        }

        public override Vector3 GetRandomSize(float rand0, float rand1)
        {
            (var min, var max) = Geometry.Polygon.GetBoundingRect();
            var lenX = max.X - min.X;
            var lenY = max.Y - min.Y;
            // Uses the longer side for both axes; for example, with a length of 4 and rand0 of
            // 0.5, X becomes 3 unless that is below Space.MinFillSpacing.
            var len = System.Math.Max(lenX, lenY);
            return new Vector3(System.Math.Max(rand0 * len * 1.5, Space.MinFillSpacing), System.Math.Max(rand1 * len * 1.5, Space.MinFillSpacing), 0);
        }

        public override Vector3 GetClosestPoint(Vector3 tP)
        {
            // The closed polyline includes the edge from the last vertex back to the first, so the
            // result lies on the world-space outline.
            var polyLine = new PolyLine3(GetWorldPolygon().GetPoints(), true);
            return polyLine.ClosestPoint(tP);
        }

        public Polygon GetWorldPolygon()
        {
            var cs = this.GetNestedRigidTransformation();
            return Geometry.Polygon.GetTransformed(cs);
        }

        public void CopyFrom(SimulationPolygon other)
        {
            // Base object state is copied first; the geometry is then copied into the existing
            // PolygonGeometry.
            base.CopyFrom(other);
            Geometry.CopyFrom(other.Geometry);
        }

        public void ApplyRigidTransformation(RigidTransformation3 cs)
        {
            var newVertex = new Vector3();
            var localPoint = Position.LocalPoint;
            // Moves the local position point by the given transformation.
            cs.TransformPoint(ref localPoint, ref newVertex);

            Position.LocalPoint = newVertex;

            //apply Rotation as well
            Rotation += (System.Math.Atan2(cs.Rotation.row1[0], cs.Rotation.row0[0])) * (180 / System.Math.PI);
        }
        public override bool Equals(object other)
        {
            var item = other as SimulationPolygon;

            return item != null && Equals(item);
        }

        public bool Equals(SimulationPolygon other)
        {
            if (other == null)
                return false;

            // Position and rotation are ignored, so equal polygons at different places compare
            // equal.
            return Geometry.Polygon.Equals(other.Geometry.Polygon);
        }
    }
}
