/*
 * Holds a polygon as an object's local-space shape. FromWorldPolygon brings a world-space polygon
 * into that local frame by inverting the object's translation plus rotation about Z. Area is
 * measured with Clipper on integer-truncated vertices, and Buffer replaces the polygon with an
 * offset copy.
 */
using ClipperLib;
using BelviLix.AutoDesign.Domain.UFH.Extensions;
using BelviLix.AutoDesign.Engine.Common;
using BelviLix.AutoDesign.Engine.Interfaces;
using BelviLix.AutoDesign.Engine.Interfaces.Models.Geometry;
using BelviLix.AutoDesign.Math.Interfaces.Geometry;
using BelviLix.AutoDesign.Math.Models;
using System.Linq;
using System.Text.Json.Serialization;
namespace BelviLix.AutoDesign.Domain.Models
{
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

        public static PolygonGeometry FromWorldPolygon(Polygon polygon, Double3 pos, double cRotation = 0)
        {
            var rotation = cRotation;
            var zAxis = new Vector3(0, 0, 1);
            // The rotation is given in degrees, so 90 becomes π/2 radians before building the
            // Z-axis rotation matrix.
            var rad = rotation * System.Math.PI / 180;
            var rotMatrix = new RotationMatrix3(rad, zAxis);
            var transPoint = new Vector3(pos.X, pos.Y, pos.Z);
            var cs = new RigidTransformation3(transPoint, rotMatrix);

            // Inverting turns the local-to-world transform into world-to-local, which is the
            // direction the input polygon needs.
            cs.Invert();

            var pgTransformed = polygon.GetTransformed(cs);
            return new PolygonGeometry(pgTransformed);
        }

        IPolygon3 IPolygonGeometry.Polygon
        {
            get => Polygon;
        }

        public Polygon Polygon { get; set; }

        public double GetAreaSize()
        {
            // The cast to long drops fractions (2.9 becomes 2), so coordinates should be in units
            // where that loss is negligible.
            var points = Polygon.Vertices.Select(pt => new IntPoint((long)pt.X, (long)pt.Y)).ToList();

            // Clipper's area is signed by winding order, so Abs gives the same size for clockwise
            // and counter-clockwise polygons.
            return System.Math.Abs(Clipper.Area(points));
        }

        public void CopyFrom(PolygonGeometry other)
        {
            // Copies into the existing Polygon object, so Polygon must not be null here.
            Polygon.CopyFrom(other.Polygon);
        }

        public void Buffer(double distance)
        {
            // Replaces the reference with the buffered result; SimulationPolygon.ApplyMargin
            // passes a negated margin here.
            Polygon = Polygon.GetBuffered(distance);
        }
    }
}
