// Stand-in for the legacy SyveRia routing engine (not in the repo): room finding, room geometry, the routing grid and the conversions the 3D viewer (026) uses.
using MathNet.Spatial.Euclidean;
using SyveRia.Coordinates;
using SyveRia.Enums;
using SyveRia.Interfaces;
using SyveRia.Interfaces.Factories;
using SyveRia.Models;
using SyveRia.Models.Geometry;
using SyveRia.Planner;

namespace SyveRia.Coordinates
{
    /// <summary>A point of the routing space, in 3D and on the floor.</summary>
    public class ProxyPoint
    {
        public ProxyPoint(Point3D point3D)
        {
            Point3D = point3D;
        }

        public Point3D Point3D { get; }
        public Point2D Point2D => new Point2D(Point3D.X, Point3D.Y);
    }
}

namespace SyveRia.Planner
{
    /// <summary>Where a route starts or ends, and the direction it leaves in.</summary>
    public class GenericRoutingTarget
    {
        public GenericRoutingTarget(RoutingTargetType type, ProxyPoint locationPoint, Vector3D direction)
        {
            Type = type;
            LocationPoint = locationPoint;
            Direction = direction;
        }

        public RoutingTargetType Type { get; }
        public ProxyPoint LocationPoint { get; }
        public Vector3D Direction { get; }
    }
}

namespace SyveRia.Models
{
    /// <summary>Cost settings of one routing run.</summary>
    public class RoutingOptions
    {
        public double GridLength { get; set; }
        public double RougherGridLength { get; set; }
        public double BendFactor { get; set; }
        public double ObstacleCostFactor { get; set; }
        public bool PreferWalls { get; set; }
        public double PreferWallsFactor { get; set; }
        public bool BiasedRouteFinding { get; set; }
    }

    public class GridNode
    {
        public GridNode(int x, int y, int z, double cost)
        {
            X = x;
            Y = y;
            Z = z;
            Cost = cost;
        }

        public int X { get; }
        public int Y { get; }
        public int Z { get; }
        public double Cost { get; set; }
    }

    /// <summary>The cells of the routing space (columns x rows x levels).</summary>
    public class RoutingGrid
    {
        private readonly GridNode[,,] _nodes;

        public RoutingGrid(int width, int height, int levels)
        {
            _nodes = new GridNode[width, height, levels];
        }

        public int Width => _nodes.GetLength(0);
        public int Height => _nodes.GetLength(1);
        public int Levels => _nodes.GetLength(2);

        public void SetNode(GridNode node) => _nodes[node.X, node.Y, node.Z] = node;

        /// <summary>The node of the cell, null outside the grid.</summary>
        public GridNode GetNodeAtPos(int x, int y, int z) =>
            x < 0 || y < 0 || z < 0 || x >= Width || y >= Height || z >= Levels ? null : _nodes[x, y, z];
    }

    public class SpaceGrid
    {
        public SpaceGrid(RoutingGrid grid, GenericRoutingTarget target)
        {
            Grid = grid;
            Target = target;
        }

        public RoutingGrid Grid { get; }
        public GenericRoutingTarget Target { get; }
    }

    /// <summary>A routing point and the cells around it that a route may also end in.</summary>
    public class RoutingPoint
    {
        public RoutingPoint(Point2D point)
        {
            Point = point;
        }

        public Point2D Point { get; }
    }

    public class PointSet
    {
        public RoutingPoint PrimaryPoint { get; set; }
        public List<RoutingPoint> SecondaryPoints { get; set; } = new List<RoutingPoint>();
    }
}

namespace SyveRia.Interfaces
{
    public interface IRoomFinder
    {
        AutoRouterRoom FindRoomInPt(Point2D point);
    }

    public interface IRoomGeometryService
    {
        (Point2D point, Vector2D direction) GetNearestPointAndDirectionFromWall(Polygon2D area, Point2D point);
    }

    public interface IGridBuilder
    {
        SpaceGrid CreateSpaceGrid(AutoRouterSpace space, Point3<double> startPoint, GenericRoutingTarget target, RoutingOptions options);
    }
}

namespace SyveRia.Interfaces.Factories
{
    public interface IRoomFinderFactory
    {
        IRoomFinder Create(IEnumerable<AutoRouterRoom> rooms);
    }
}

namespace SyveRia.Services
{
    /// <summary>Finds the first room whose area holds the point.</summary>
    public class RoomFinder : IRoomFinder
    {
        private readonly List<AutoRouterRoom> _rooms;

        public RoomFinder(IEnumerable<AutoRouterRoom> rooms)
        {
            _rooms = rooms?.ToList() ?? new List<AutoRouterRoom>();
        }

        public AutoRouterRoom FindRoomInPt(Point2D point) => _rooms.FirstOrDefault(r => r.Area != null && r.Area.EnclosesPoint(point));
    }

    public class RoomFinderFactory : IRoomFinderFactory
    {
        public IRoomFinder Create(IEnumerable<AutoRouterRoom> rooms) => new RoomFinder(rooms);
    }

    public class RoomGeometryService : IRoomGeometryService
    {
        /// <summary>The nearest point on the area's outline and the unit direction from it into the area (towards the point).</summary>
        public (Point2D point, Vector2D direction) GetNearestPointAndDirectionFromWall(Polygon2D area, Point2D point)
        {
            var nearest = area.Edges.Select(e => e.ClosestPointTo(point)).OrderBy(p => p.DistanceTo(point)).First();
            var direction = point - nearest;
            if (direction.Length == 0)
            {
                var edge = area.Edges.OrderBy(e => e.ClosestPointTo(point).DistanceTo(point)).First();
                direction = edge.Direction.Rotate(MathNet.Spatial.Units.Angle.FromDegrees(90));
            }
            return (nearest, direction.Normalize());
        }
    }

    /// <summary>
    /// Plain stand-in grid: one level of GridLength cells over the space's box. A cell costs its room's cost (1000
    /// outside every room), plus the obstacle's difficulty times the obstacle cost factor inside an obstacle; with
    /// PreferWalls a cell within one cell of an obstacle is discounted by its near-cell weight times the prefer-walls
    /// factor.
    /// </summary>
    public class GridBuilder : IGridBuilder
    {
        public SpaceGrid CreateSpaceGrid(AutoRouterSpace space, Point3<double> startPoint, GenericRoutingTarget target, RoutingOptions options)
        {
            double cell = space.GridLength > 0 ? space.GridLength : options.GridLength;
            int width = (int)(space.Size.X / cell), height = (int)(space.Size.Y / cell);
            var grid = new RoutingGrid(width, height, 1);
            var finder = new RoomFinder(space.Rooms);
            for (int x = 0; x < width; x++)
            {
                for (int y = 0; y < height; y++)
                {
                    var center = new Point2D(space.LeftBottomPoint.X + (x + 0.5) * cell, space.LeftBottomPoint.Y + (y + 0.5) * cell);
                    double cost = finder.FindRoomInPt(center)?.Cost ?? 1000;
                    foreach (var obstacle in space.Obstacles.Where(o => o.Polygon2D != null))
                    {
                        if (obstacle.Polygon2D.EnclosesPoint(center))
                        {
                            cost += obstacle.DifficultyLevel * options.ObstacleCostFactor;
                        }
                        else if (options.PreferWalls && obstacle.Polygon2D.Edges.Min(e => e.ClosestPointTo(center).DistanceTo(center)) <= cell)
                        {
                            cost *= 1 - Math.Min(1, obstacle.NearCellPreferWeight * options.PreferWallsFactor);
                        }
                    }
                    grid.SetNode(new GridNode(x, y, 0, cost));
                }
            }
            return new SpaceGrid(grid, target);
        }
    }
}

namespace SyveRia.Extensions
{
    public static class GeometryExtensions
    {
        public static Point3D ToPoint3D(this Point3<double> point) => new Point3D(point.X, point.Y, point.Z);
        public static Point3<double> ToPoint3(this Point3D point) => new Point3<double>(point.X, point.Y, point.Z);
        public static Point2D ToPoint2D(this Point3D point) => new Point2D(point.X, point.Y);
        public static Point2<double> ToPoint2Double(this Point3<double> point) => new Point2<double>(point.X, point.Y);
        public static Point2D ToPoint2D(this Point2<double> point) => new Point2D(point.X, point.Y);
    }

    public static class RoomExtensions
    {
        /// <summary>A room that routes may only start or end in, not pass through.</summary>
        public static bool IsRestrictedRoomType(this AutoRouterRoom room) => room.IsRestricted;
    }
}
