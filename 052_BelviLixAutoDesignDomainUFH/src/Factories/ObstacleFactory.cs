/*
 * Builds obstacles with polygon geometry, either from a size, position and rotation or from a
 * polygon given in world coordinates, and is reached through a lazily created shared instance. The
 * world-polygon path places the object at the average of the vertices and lets PolygonGeometry
 * express the outline relative to that centre and rotation.
 */
using System;
using System.Linq;
using System.Collections.Generic;

using BelviLix.AutoDesign.Math.Models;
using BelviLix.AutoDesign.Math.Interfaces;
using BelviLix.AutoDesign.Domain.UFH.Models;
using BelviLix.AutoDesign.Domain.Common.Models;
using BelviLix.AutoDesign.Domain.UFH.Interfaces;


namespace BelviLix.AutoDesign.Domain.UFH.Factories
{
    public class ObstacleFactory : IObstacleFactory
    {
        private static ObstacleFactory _instance;

        public static ObstacleFactory Instance
        {
            get
            {
                // The instance is made on first access and reused by later calls.
                if (_instance == null)
                {
                    _instance = new ObstacleFactory();
                }
                return _instance;
            }
        }

        public Obstacle Create(Vector3 position, Vector3 size, float rotation)
        {
            // The outline comes from size alone, while position and rotation are set on the
            // obstacle's properties rather than applied to the points.
            var points = Obstacle.ExtractPoints(size);
            var geometry = new PolygonGeometry(new Polygon(points));

            var obstacle = new Obstacle(null, geometry)
            {
                Position = { LocalPoint = position },
                RotationZ = rotation
            };

            return obstacle;
        }

        public Obstacle FromWorldPolygon(Polygon wPolygon, double rotationZ)
        {
            // find simple world position of the center of the object
            var centerX = 0.0;
            var centerY = 0.0;
            // An empty polygon leaves the centre at (0, 0), and the guard also keeps the division
            // below from dividing by zero.
            if (wPolygon.Vertices.Count() > 0)
            {
                var vertices = wPolygon.Vertices.ToList();
                for (var vi = 0; vi < vertices.Count(); vi++)
                {
                    centerX += vertices[vi].X;
                    centerY += vertices[vi].Y;
                }
                // This is a plain vertex average rather than an area centroid: the square (0,0),
                // (2,0), (2,2), (0,2) gives (1, 1).
                centerX /= vertices.Count;
                centerY /= vertices.Count;
            }
            var geometry = PolygonGeometry.FromWorldPolygon(wPolygon, new Double3(centerX, centerY, 0), rotationZ);

            var obj = new Obstacle(null, geometry);
            obj.Position.SetByLocalPoint(centerX, centerY, 0);

            return obj;
        }

        /// <summary>
        /// Returns a set of points in the world coordinates calculated from their local coordinates and position and rotation of the object
        /// </summary>
        /// <param name="points"></param>
        /// <param name="position"></param>
        /// <param name="rotation"></param>
        /// <returns></returns>
        private List<Vector3> GetWorldPoints(Vector3 position, List<Vector3> points, float rotation)
        {
            Vector3 axis = new Vector3(0, 0, 1);
            // Rotation arrives in degrees and is applied about the z axis, so 90 becomes π/2
            // radians.
            double radians = rotation * System.Math.PI / 180;
            var rotM = new RotationMatrix3(radians, axis);

            var globPosition = new Vector3(position.X, position.Y, position.Z);
            var transformation = new RigidTransformation3(globPosition, rotM);

            var newPolygonPoints = new List<Vector3>();
            newPolygonPoints.Capacity = points.Count;
            var p = new Vector3();
            foreach (var point in points)
            {
                var localPoint = point;
                // Each local point is moved into p by the rigid transform built from the position
                // and rotation, then added to the result.
                transformation.TransformPoint(ref localPoint, ref p);
                newPolygonPoints.Add(p);
            }

            return newPolygonPoints;
        }
    }
}
