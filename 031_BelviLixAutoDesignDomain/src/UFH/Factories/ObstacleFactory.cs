/*
 * Builds Obstacle instances from either a position, size and rotation or from a polygon given in
 * world coordinates, and hands them out through one lazily created shared instance. Each obstacle
 * gets a PolygonGeometry in local coordinates plus a position that places it in the world.
 */
using System.Collections.Generic;
using BelviLix.AutoDesign.Domain.UFH.Interfaces;
using BelviLix.AutoDesign.Domain.Models;
using BelviLix.AutoDesign.Domain.UFH.Extensions;
using BelviLix.AutoDesign.Math.Models;

namespace BelviLix.AutoDesign.Domain.UFH.Factories
{
  public class ObstacleFactory : IObstacleFactory
  {
    /// <summary>
    /// Created on the first read of Instance; every later read returns that same object.
    /// </summary>
    private static ObstacleFactory _instance;
    public static ObstacleFactory Instance
    {
      get
      {
        if (_instance == null)
        {
          _instance = new ObstacleFactory();
        }

        return _instance;
      }
    }

    public Obstacle Create(Vector3 position, Vector3 size, float rotation)
    {
      var points = Obstacle.ExtractPoints(size);
      // The nested initializer sets LocalPoint on the Position object the Obstacle already holds
      // rather than assigning a new one.
      return new Obstacle(null, new PolygonGeometry(new Models.Polygon(points)))
      {
        Rotation = rotation,
        Position =
        {
          LocalPoint = position
        }
      };
    }
    
    public Obstacle FromWorldPolygon(Models.Polygon wPolygon)
    {
      // The centre is the midpoint of the bounding rectangle's two corners; corners (0,0) and
      // (4,2) give (2,1).
      var borders = wPolygon.GetBoundingRect();
      var centerX = (borders.Item1.X + borders.Item2.X) / 2.0;
      var centerY = (borders.Item1.Y + borders.Item2.Y) / 2.0;
      // The world polygon is re-expressed around that centre with rotation 0, and the obstacle's
      // position is then set to the same centre.
      var properPolygon = PolygonGeometry.FromWorldPolygon(wPolygon, new Double3(centerX, centerY, 0), 0.0);
      Obstacle obs = new Obstacle(null, properPolygon);
      obs.Position.SetByLocalPoint(centerX, centerY, 0);
      return obs;
    }

    private List<Vector3> GetWorldPoints(Vector3 position, List<Vector3> points, float rotation)
    {
      var localZ = new Vector3(0,0,1);
      // Degrees become radians for a turn about the z axis; 90 gives π/2, and the turn is applied
      // before the translation to position.
      var rotRadians = rotation * System.Math.PI / 180;
      RotationMatrix3 rotationMatrix = new RotationMatrix3(rotRadians, localZ);
      var localPoint = new Vector3(position.X, position.Y, position.Z);

      RigidTransformation3 rigidTransformation3 =
        new RigidTransformation3(localPoint, rotationMatrix);

      var transformedPoints = new List<Vector3>();
      transformedPoints.Capacity = points.Count;
      Vector3 tempResult = new();
      foreach (var p in points)
      {
        var worldPts = p;
        rigidTransformation3.TransformPoint(ref worldPts, ref tempResult);
        transformedPoints.Add(tempResult);
      }

      return transformedPoints;
    }

  }
}
