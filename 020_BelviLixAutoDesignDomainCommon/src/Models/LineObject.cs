/*
 * Models a straight line in the simulation by its centre point, length and rotation about the Z
 * axis in degrees, and keeps a LineGeometry built from the same values. The constructors fill the
 * geometry and the fields together. GetLinePoints rebuilds the endpoints from centre, length and
 * angle, while GetLine3D copies them from the geometry. GetCoordinateSystem yields a rotation-only
 * transform about Z, and GetInvertedCoordinateSystem inverts a freshly built one.
 */
using System;
using System.Collections.Generic;
using BelviLix.AutoDesign.Math.Models;
using BelviLix.AutoDesign.Engine.Interact.Interfaces;
using BelviLix.AutoDesign.Engine.Interfaces.Domain;

namespace BelviLix.AutoDesign.Domain.Common.Models
{
    public class LineObject:SimulationObject, ICopy<LineObject>
    {
        private float Length;
        private LineGeometry _lg; 
        public Vector3 Point { get; private set; }

        /// <summary>
        /// Copies each coordinate of the geometry's start and end point into new vectors.
        /// </summary>
        public LineSegment3 GetLine3D()
        {
            return new LineSegment3(
                 new Vector3(Geometry.StartPoint.X, Geometry.StartPoint.Y, Geometry.StartPoint.Z),
                 new Vector3(Geometry.EndPoint.X, Geometry.EndPoint.Y, Geometry.EndPoint.Z)
                );
        }

        /// <summary>
        /// Two lines match only if the centre point, the length and all three Rotation components
        /// are exactly equal; the floats are compared with !=, so no tolerance applies.
        /// </summary>
        public bool Equals(LineObject other)
        {
            if (!this.Point.Equals(other.Point))
            {
                return false;
            }

            if (this.Length != other.Length)
            {
                return false;
            }

            var r1 = this.Rotation;
            var r2 = other.Rotation;

            if (r1.Item1 != r2.Item1 || r1.Item2 != r2.Item2 || r1.Item3 != r2.Item3)
            {
                return false;
            }

            return true;
        }

        public List<Vector3> GetLinePoints()
        {
            var dir = new Vector3(1, 0, 0);
            // RotationZ is in degrees, so it is converted to radians before rotating; for example,
            // 90 becomes π/2.
            double ang = RotationZ * System.Math.PI / 180;
            dir.RotateAngleAxis(ang, new Vector3(0, 0, 1));
            // The endpoints sit half the length either side of the centre along the rotated
            // direction; with Point (0,0,0), Length 4 and RotationZ 0 they are (-2,0,0) and
            // (2,0,0).
            var startP = Point - dir * (Length / 2);
            var endP = Point + dir * (Length / 2);
            var tmp = new List<Vector3>() { startP, endP };
            var l = startP.DistanceTo(endP);
            return tmp;
        }

        /// <summary>
        /// This overload has no parent. It keeps the centre point, length, rotation and line
        /// geometry.
        /// </summary>
        public LineObject(Vector3 sPos, float l, float rotation) : base(null)
        {
            _lg = new LineGeometry(sPos, l, rotation);
            Geometry = _lg;
            Point = sPos;
            Length = l;
            RotationZ = rotation;
        }

        /// <summary>
        /// Same as the parentless overload, but it also sets the object's local position to the
        /// centre point.
        /// </summary>
        public LineObject(ISimulatable parent, Vector3 sPos, float l, float rotation) : base(parent)
        {
            _lg = new LineGeometry(sPos, l, rotation);
            Geometry = _lg;
            Point = sPos;
            Length = l;
            Position.LocalPoint = sPos;
            RotationZ = rotation;
        }

        public RigidTransformation3 GetCoordinateSystem()
        {
            double ang = RotationZ * System.Math.PI / 180;
            var vact = new Vector3(0, 0, 1);
            var amp = new RotationMatrix3(ang, vact);
            // The transform has zero translation, so it rotates about the origin rather than about
            // Point.
            var newCs = new RigidTransformation3(new Vector3(), amp);
            return newCs;
        }

        public RigidTransformation3 GetInvertedCoordinateSystem()
        {
            // A new transform is built on each call, so inverting it in place changes no stored
            // state.
            RigidTransformation3 cs = GetCoordinateSystem();
            cs.Invert();
            return cs;
        }

        /// <summary>
        /// The constructors set this to the same LineGeometry instance held in _lg.
        /// </summary>
        public LineGeometry Geometry { get; private set; }

        public override bool IsInitialized => true;

        public override Vector3 GetRandomPoint(float bounds0, float bounds1)
        {
            throw new NotImplementedException();
        }

        public override Vector3 GetRandomSize(float a0, float a1)
        {
            throw new NotImplementedException();
        }

        public override Vector3 GetClosestPoint(Vector3 tP)
        {
            throw new NotImplementedException();
        }

        public void CopyFrom(LineObject other)
        {
            throw new NotImplementedException();
        }
    }
}
