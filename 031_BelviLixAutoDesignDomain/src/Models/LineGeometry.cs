/*
 * Describes a line segment by its midpoint, length and rotation in degrees, and computes both
 * endpoints on each read. Each endpoint lies half the length from the projected 2D midpoint, along
 * the X axis rotated by the angle, and is returned with Z set to 0.
 */
using BelviLix.AutoDesign.Math.Extensions;
using BelviLix.AutoDesign.Math.Extensions.MathNet;
using BelviLix.AutoDesign.Math.Interfaces.Geometry;
using BelviLix.AutoDesign.Math.Models;
using BelviLix.AutoDesign.Models.Extensions.Data.Numerics;
using MathNet.Spatial.Euclidean;
using MathNet.Spatial.Units;
using System;

namespace BelviLix.AutoDesign.Domain.Models
{
    public class LineGeometry : ILine
    {
        private double _rotation;
        private Vector3 _position;
        private double _len;

        public LineGeometry(Vector3 midPoint, double len, double rotation)
        {
            _position = midPoint;
            _rotation = rotation;
            _len = len;
        }

        public BelviLix.AutoDesign.Math.Interfaces.Models.IVector3<double> StartPoint => GetStartPoint();

        public BelviLix.AutoDesign.Math.Interfaces.Models.IVector3<double> EndPoint => GetEndPoint();

        private Vector3 GetEndPoint()
        {
            var p = _position.To2D().ToPoint2D();
            Vector2D dir = Vector2D.XAxis;
            dir = dir.Rotate(Angle.FromDegrees(_rotation));

            // For example, midpoint (0,0), length 4 and rotation 90 give end (0,2), while the
            // start point mirrors it at (0,-2).
            return (p + dir * (_len / 2)).ToVector3(0d);
        }

        private Vector3 GetStartPoint()
        {
            var p = _position.To2D().ToPoint2D();
            Vector2D dir = Vector2D.XAxis;
            dir = dir.Rotate(Angle.FromDegrees(_rotation));
            return (p - dir * (_len / 2)).ToVector3(0d);
        }
    }
}
