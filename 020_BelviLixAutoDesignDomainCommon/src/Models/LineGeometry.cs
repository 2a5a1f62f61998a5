/*
 * Describes a line segment by its midpoint, length and rotation in degrees, and derives its start
 * and end points in the XY plane on each access.
 */
using BelviLix.AutoDesign.Math.Extensions.MathNet;
using BelviLix.AutoDesign.Math.Extensions;
using BelviLix.AutoDesign.Math.Interfaces.Geometry;
using BelviLix.AutoDesign.Math.Interfaces.Models;
using BelviLix.AutoDesign.Math.Models;
using BelviLix.AutoDesign.Models.Extensions.Data.Numerics;
using MathNet.Spatial.Euclidean;
using MathNet.Spatial.Units;

namespace BelviLix.AutoDesign.Domain.Common.Models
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
        
        
        public IVector3<double> StartPoint => GetStartPoint();

        public IVector3<double> EndPoint => GetEndPoint();
        
        private Vector3 GetEndPoint()
        {
            Point2D midPoint = _position.To2D().ToPoint2D();
            var rotVec = Vector2D.XAxis;
            // Rotating the X axis by the angle gives the unit direction; the end point lies half
            // the length along it and the start point half the length against it. Example:
            // midpoint (0,0), length 4 and rotation 90 give direction (0,1), end (0,2) and start
            // (0,-2).
            rotVec = rotVec.Rotate(Angle.FromDegrees(_rotation));
            Point2D endPoint = midPoint + rotVec * (_len / 2.0);
            return endPoint.ToVector3();
        }
        
        private Vector3 GetStartPoint()
        {
            Point2D midPoint = _position.To2D().ToPoint2D();
            var rotVec = Vector2D.XAxis;
            rotVec = rotVec.Rotate(Angle.FromDegrees(_rotation));
            Point2D endPoint = midPoint - rotVec * (_len / 2.0);
            return endPoint.ToVector3();
        }
    }
}
