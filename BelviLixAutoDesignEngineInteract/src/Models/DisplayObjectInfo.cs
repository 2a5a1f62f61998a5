/*
 * Describes one shape for a viewer and builds it through four factory methods. Two copy a point
 * sequence into a new list, and two store a circle or ellipse as its centre, the only point, plus
 * two radii. Properties that a factory does not set keep their defaults, so ParentObjectID is 0
 * and Thickness is 1.0 unless a factory sets them.
 */
using System.Collections.Generic;
using System.Linq;
using BelviLix.AutoDesign.Engine.Interact.Enums;
using BelviLix.AutoDesign.Math.Interfaces.Models;

namespace BelviLix.AutoDesign.Engine.Interact.Models
{
    /// <summary>
    /// One shape a viewer draws: its id, the object it belongs to, how its points are joined, the
    /// points (or a circle's centre and radii) and the line weight.
    /// </summary>
    public class DisplayObjectInfo
    {
        public int ObjectID { get; set; }
        public int ParentObjectID { get; set; }
        public ShapeType Shape { get; set; }
        /// <summary>
        /// Starts as an empty list, so a shape built without points has none rather than null. For
        /// a circle it holds only the centre.
        /// </summary>
        public List<IDouble2> Points { get; set; } = new List<IDouble2>();
        public float Thickness { get; set; } = 1.0f;
        /// <summary>
        /// When true, Points[0] is the centre and RadiusX and RadiusY are the two semi-axes. The
        /// factories leave both radii at 0 for point shapes.
        /// </summary>
        public bool IsCircle { get; set; }
        public double RadiusX { get; set; }
        public double RadiusY { get; set; }

        public static DisplayObjectInfo FromPoints(int objectID, ShapeType shape, IEnumerable<IDouble2> points, float thickness)
        {
            // ToList reads the sequence once and copies it, so later changes to the caller's
            // collection do not reach this shape. A null sequence throws ArgumentNullException.
            return new DisplayObjectInfo { ObjectID = objectID, Shape = shape, Points = points.ToList(), Thickness = thickness };
        }

        public static DisplayObjectInfo FromPoints(int objectID, int parentObjectID, ShapeType shape, IEnumerable<IDouble2> points)
        {
            return new DisplayObjectInfo { ObjectID = objectID, ParentObjectID = parentObjectID, Shape = shape, Points = points.ToList() };
        }

        public static DisplayObjectInfo Circle(int objectID, IDouble2 center, double radiusX, double radiusY)
        {
            // Uses the object's own id as its parent id. For example, Circle(7, c, 2, 1) gives
            // ObjectID 7 and ParentObjectID 7.
            return Circle(objectID, objectID, center, radiusX, radiusY);
        }

        public static DisplayObjectInfo Circle(int objectID, int parentObjectID, IDouble2 center, double radiusX, double radiusY)
        {
            return new DisplayObjectInfo
            {
                ObjectID = objectID,
                ParentObjectID = parentObjectID,
                Shape = ShapeType.Polygon,
                Points = new List<IDouble2> { center },
                IsCircle = true,
                RadiusX = radiusX,
                RadiusY = radiusY
            };
        }
    }
}
