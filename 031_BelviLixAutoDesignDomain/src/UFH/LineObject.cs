/*
 * Models a straight line on the XY plane as a centre point, a length and a rotation in degrees
 * about Z, and keeps a LineGeometry built from the same values. GetLinePoints and the
 * coordinate-system methods derive endpoints and a rotation-only transformation from these fields.
 * GetLine3D instead reads the endpoints stored in Geometry.
 */
using BelviLix.AutoDesign.Domain.Models;
using BelviLix.AutoDesign.Engine.Interfaces;
using BelviLix.AutoDesign.Engine.Interfaces.Models;
using BelviLix.AutoDesign.Math.Models;
using System.Collections.Generic;

namespace BelviLix.AutoDesign.Domain.UFH
{
    public class LineObject : SimulationObject, ICopy<LineObject>
    {
        private Models.LineGeometry _lg = null;
        /// <summary>
        /// Total length; the two endpoints lie half of it on each side of Point.
        /// </summary>
        private float Length;
        public Vector3 Point { get; private set; }
        public LineSegment3 GetLine3D()
        {
            return new LineSegment3(new Vector3(this.Geometry.StartPoint.X, this.Geometry.StartPoint.Y, this.Geometry.StartPoint.Z), 
                new Vector3(this.Geometry.EndPoint.X, this.Geometry.EndPoint.Y, this.Geometry.EndPoint.Z));
        }

        /// <summary>
        /// Compares only Point, Length and Rotation, with exact equality; Geometry is not compared,
        /// and other must not be null.
        /// </summary>
        public bool Equals(LineObject other)
        {
            if (!this.Point.Equals(other.Point))
                return false;
            if (this.Length != other.Length)
                return false;
            if (this.Rotation != other.Rotation)
                return false;
            return true;
        }

        /// <summary>
        /// The direction is the X unit vector passed through RotateAngleAxis with the rotation in
        /// radians about Z. At rotation 0, Point (1,2,0) with Length 4 gives (-1,2,0) and then
        /// (3,2,0).
        /// </summary>
        public List<Vector3> GetLinePoints()
        {
            Vector3 axisY = new Vector3(1, 0, 0);
            double rot = this.Rotation * System.Math.PI / 180;
            var axisZ = new Vector3(0, 0, 1);
            axisY.RotateAngleAxis(rot, axisZ);

            var points = new List<Vector3>();

            points.Add(Point - axisY * (Length / 2.0f));
            points.Add(Point + axisY * (Length / 2.0f));

            return points;
        }

        /// <summary>
        /// With no parent, Position.LocalPoint is left untouched; only the other constructor sets
        /// it.
        /// </summary>
        public LineObject(Vector3 sPos, float l, float rotation):
            base(null)
        {
            _lg = new Models.LineGeometry(sPos, l, rotation);
            this.Geometry = _lg;
            this.Point = sPos;
            this.Length = l;            
            this.Rotation = rotation;
        }

        /// <summary>
        /// This overload fills Position.LocalPoint, the line geometry, Point and Length.
        /// </summary>
        public LineObject(ISimulatable parent, Vector3 sPos, float l, float rotation):
            base(parent)
        {
            _lg = new Models.LineGeometry(sPos, l, rotation);
            this.Geometry = _lg;
            this.Position.LocalPoint = sPos;
            this.Point = sPos;
            this.Length = l;
            this.Rotation = rotation;                       
        }

        /// <summary>
        /// Rotation only about Z with zero translation, so Point is not part of this frame.
        /// </summary>
        public RigidTransformation3 GetCoordinateSystem()
        {            
            double rot = this.Rotation * System.Math.PI / 180;            
            var RotMatrZ = new RotationMatrix3(rot, new Vector3(0, 0, 1));
            var CsLst = new RigidTransformation3(new Vector3(), RotMatrZ);
            return CsLst;
        }

        public RigidTransformation3 GetInvertedCoordinateSystem()
        {
            // GetCoordinateSystem builds a new transformation on every call, so inverting it in
            // place changes nothing shared.
            var invCs = GetCoordinateSystem();
            invCs.Invert();
            return invCs;
        }

        public LineGeometry Geometry { get; private set; }
        public override bool IsInitialized { get { return true; } }
    }
}
