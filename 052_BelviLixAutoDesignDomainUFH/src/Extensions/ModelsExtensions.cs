/*
 * Converts model-side obstacles and rooms with extrusion geometry into domain Obstacle and Space
 * objects through the factory singletons. It also shifts every outline of a space in place. Each
 * conversion reads the outline from the geometry data and passes the polygon to FromWorldPolygon.
 * ToSpace also derives a main direction angle in degrees, either from the room outline or from a
 * single cold wall.
 */
using BelviLix.AutoDesign.Domain.UFH.Factories;
using BelviLix.AutoDesign.Domain.UFH.Models;
using System.Collections.Generic;
using System.Linq;
using BelviLix.AutoDesign.Math.Extensions;
using BelviLix.AutoDesign.Models.Data.Numerics;
using BelviLix.AutoDesign.Models.Interfaces;
using BelviLix.AutoDesign.Models.Interfaces.Data.Parameter;
using MathNet.Spatial.Euclidean;
using BelviLix.AutoDesign.Domain.Common.Extensions;
using BelviLix.AutoDesign.Math.Extensions.MathNet;
using BelviLix.AutoDesign.Math.Models;
using static System.Math;
using Point2D = MathNet.Spatial.Euclidean.Point2D;
using LineSegment2 = BelviLix.AutoDesign.Models.Data.Numerics.LineSegment2;
using Vector2 = BelviLix.AutoDesign.Models.Data.Numerics.Vector2;

namespace BelviLix.AutoDesign.Domain.UFH.Extensions
{
    internal static class ModelsExtensions
    {
        public static Obstacle ToObstacle(this IObstacle madObstacle, double rotationZ)
        {
            // Geometry data must be ExtrusionGeometryData. Otherwise the as-cast yields null and
            // the next line throws.
            var geometryData = madObstacle.Geometry.Data as ExtrusionGeometryData;
            return ObstacleFactory.Instance.FromWorldPolygon(geometryData.Outline.ToPolygon(), rotationZ);
        }

        public static Space ToSpace(this IRoom madRoom, Point2D entryPoint, List<LineSegment2> coldWalls, List<Vector2> inWardDirections, string desc = "")
        {
            var geometryData = madRoom.Geometry.Data as ExtrusionGeometryData;

            LineSegment2D mainEdge = new LineSegment2D();
            mainEdge = geometryData.Outline.ToPolygon2D().Edges.MaxBy(elem => elem.Length);
            // Atan2 gives the longest edge's angle in radians, from -π to π, which is converted to
            // degrees. An edge along +Y gives 90.
            var mainDirDegree = Atan2(mainEdge.Direction.Y, mainEdge.Direction.X) * (180.0 / PI);

            var lines = coldWalls.Select(w => w.ToLineSegment3()).ToList();
            // Exactly one cold wall overrides the angle with that wall's direction. With no cold
            // walls or several, the longest edge's angle stays.
            if (lines.Count == 1)
            {
                var cw = lines[0].Direction();
                mainDirDegree = Atan2(cw.Y, cw.X) * (180.0 / PI);
            }

            var inwards = inWardDirections.Select(d => d.ToVector3()).ToList();

            return SpaceFactory.Instance.FromWorldPolygon(geometryData.Outline.ToPolygon(), entryPoint.ToDouble2(),
                                                 lines, inwards, desc, null, mainDirDegree);
        }
        
        public static void MoveEverything(ISpace space, Vector2D movement)
        {
            // Rooms, obstacles and terminals are cast to ISpaceObjectBase so that one pass covers
            // all three.
            space.Rooms.Cast<ISpaceObjectBase>()
                 .Concat(space.Obstacles.Cast<ISpaceObjectBase>())
                 .Concat(space.Terminals.Cast<ISpaceObjectBase>())
                 .ToList()
                 .ForEach(obj => { 
                             var data = obj.Geometry.Data as ExtrusionGeometryData;
                             var verts = data.Outline.Vertices.Select(v =>
                                    {
                                        var p = v.ToPoint2D().Move(movement);
                                        return new BelviLix.AutoDesign.Models.Data.Numerics.Vector2(p.X, p.Y);
                                    }).ToList();
                             // The shifted vertices replace the outline's vertex list on the
                             // object's own geometry data, so the space passed in changes in
                             // place. Here too the data must be ExtrusionGeometryData.
                             data.Outline.Vertices = verts;
                         });
        }
    }
}
