// Stand-in for the legacy SyveRia routing engine (not in the repo): geometry and space models, only the members the adapter (033) and the 3D viewer (026) use.
using MathNet.Spatial.Euclidean;
using SyveRia.Enums;
using SyveRia.Models.Geometry;

namespace SyveRia.Models.Geometry
{
    public class Point2<T>
    {
        public Point2(T x, T y)
        {
            X = x;
            Y = y;
        }

        public T X { get; set; }
        public T Y { get; set; }
    }

    public class Point3<T>
    {
        public Point3(T x, T y, T z)
        {
            X = x;
            Y = y;
            Z = z;
        }

        public T X { get; set; }
        public T Y { get; set; }
        public T Z { get; set; }
    }

    /// <summary>Grid index (column, row).</summary>
    public struct Int2
    {
        public Int2(int x, int y)
        {
            X = x;
            Y = y;
        }

        public int X { get; set; }
        public int Y { get; set; }

        public override string ToString() => $"({X}, {Y})";
    }
}

namespace SyveRia.Models
{
    /// <summary>The routing space: rooms and obstacles in a box of Size from LeftBottomPoint, routed on a grid of GridLength.</summary>
    public class AutoRouterSpace
    {
        public List<AutoRouterRoom> Rooms { get; set; } = new List<AutoRouterRoom>();
        public List<Obstacle> Obstacles { get; set; } = new List<Obstacle>();
        public double AngleDeg { get; set; }
        public double GridLength { get; set; }
        public Point3<double> LeftBottomPoint { get; set; }
        public Point3<double> Size { get; set; }

        public AutoRouterSpace DeepClone() => new AutoRouterSpace
        {
            Rooms = Rooms.Select(r => r.Clone()).ToList(),
            Obstacles = Obstacles.Select(o => o.Clone()).ToList(),
            AngleDeg = AngleDeg,
            GridLength = GridLength,
            LeftBottomPoint = LeftBottomPoint == null ? null : new Point3<double>(LeftBottomPoint.X, LeftBottomPoint.Y, LeftBottomPoint.Z),
            Size = Size == null ? null : new Point3<double>(Size.X, Size.Y, Size.Z),
        };
    }

    public class AutoRouterRoom
    {
        public string Id { get; set; }
        public string Name { get; set; }
        public Polygon2D Area { get; set; }
        public double Cost { get; set; }
        public RouteType RouteTypeConstrain { get; set; }
        public bool IsRestricted { get; set; }
        public Point3D TextPoint3D { get; set; }

        public AutoRouterRoom Clone() => (AutoRouterRoom)MemberwiseClone();
    }

    public class Obstacle
    {
        public string Id { get; set; }
        public ObstacleType Type { get; set; }
        public Polygon2D Polygon2D { get; set; }
        public double LoZ { get; set; }
        public double HiZ { get; set; }
        public Point3<double> Position { get; set; }
        /// <summary>Length and direction of the obstacle's longest side.</summary>
        public double Width { get; set; }
        public Vector2D WidthDirection { get; set; }
        public double DifficultyLevel { get; set; }
        public double NearCellPreferWeight { get; set; }

        public Obstacle Clone() => (Obstacle)MemberwiseClone();
    }
}

namespace SyveRia.Enums
{
    public enum ObstacleType
    {
        Unknown,
        OpenSpace,
        Radiator,
        Structure,
        Obstacle,
        Wall,
        CentralHeatingRadiator,
        Room
    }

    [Flags]
    public enum RouteType
    {
        None = 0,
        Supply = 1,
        Return = 2,
        OpenEnded = 4,
        CoolRoute = 8
    }

    public enum RoutingPattern
    {
        Modular,
        Meander,
        TwoSided
    }

    public enum RoutingTargetType
    {
        StartPoint,
        Radiator
    }
}
