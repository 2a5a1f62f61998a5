// Stand-in for ClipperLib (Clipper 1, not served): the members the UFH domain calls, handing on to Clipper2.
using System.Collections.Generic;
using System.Linq;
using Clipper2Lib;

namespace ClipperLib
{
    /// <summary>
    /// Integer vertex of a path.
    /// </summary>
    public struct IntPoint
    {
        public long X;
        public long Y;

        public IntPoint(long x, long y)
        {
            X = x;
            Y = y;
        }
    }

    /// <summary>
    /// How offset corners are joined.
    /// </summary>
    public enum JoinType
    {
        jtSquare,
        jtRound,
        jtMiter
    }

    /// <summary>
    /// Role of a polygon added to a clipping run.
    /// </summary>
    public enum PolyType
    {
        ptSubject,
        ptClip
    }

    /// <summary>
    /// Boolean operation of a clipping run.
    /// </summary>
    public enum ClipType
    {
        ctIntersection,
        ctUnion,
        ctDifference,
        ctXor
    }

    /// <summary>
    /// Boolean clipping (subjects against clips, even-odd filled), area, orientation and offsetting
    /// of integer polygons.
    /// </summary>
    public class Clipper
    {
        private readonly Paths64 _subjects = new Paths64();
        private readonly Paths64 _clips = new Paths64();

        public bool AddPolygon(List<IntPoint> pg, PolyType polyType)
        {
            if (pg.Count < 3)
            {
                return false;
            }

            (polyType == PolyType.ptSubject ? _subjects : _clips).Add(ToPath(pg));
            return true;
        }

        public bool Execute(ClipType clipType, List<List<IntPoint>> solution)
        {
            var engine = new Clipper64();
            engine.AddSubject(_subjects);
            engine.AddClip(_clips);
            var result = new Paths64();
            var done = engine.Execute(ToClipType(clipType), FillRule.EvenOdd, result);
            solution.Clear();
            solution.AddRange(result.Select(path => path.Select(pt => new IntPoint(pt.X, pt.Y)).ToList()));
            return done;
        }

        /// <summary>
        /// Signed area of a closed path; positive when the path runs counter-clockwise (Y up).
        /// </summary>
        public static double Area(List<IntPoint> poly)
        {
            return Clipper2Lib.Clipper.Area(ToPath(poly));
        }

        /// <summary>
        /// True when the path runs counter-clockwise (Y up).
        /// </summary>
        public static bool Orientation(List<IntPoint> poly)
        {
            return Clipper2Lib.Clipper.IsPositive(ToPath(poly));
        }

        /// <summary>
        /// Offsets closed polygons by delta: a positive delta grows them, a negative one shrinks them.
        /// </summary>
        public static List<List<IntPoint>> OffsetPolygons(List<List<IntPoint>> polys, double delta, JoinType jointype)
        {
            var paths = new Paths64(polys.Select(ToPath));
            var result = Clipper2Lib.Clipper.InflatePaths(paths, delta, ToJoinType(jointype), EndType.Polygon);
            return result.Select(path => path.Select(pt => new IntPoint(pt.X, pt.Y)).ToList()).ToList();
        }

        private static Path64 ToPath(List<IntPoint> poly)
        {
            return new Path64(poly.Select(pt => new Point64(pt.X, pt.Y)));
        }

        private static Clipper2Lib.ClipType ToClipType(ClipType clipType)
        {
            switch (clipType)
            {
                case ClipType.ctUnion:
                    return Clipper2Lib.ClipType.Union;
                case ClipType.ctDifference:
                    return Clipper2Lib.ClipType.Difference;
                case ClipType.ctXor:
                    return Clipper2Lib.ClipType.Xor;
                default:
                    return Clipper2Lib.ClipType.Intersection;
            }
        }

        private static Clipper2Lib.JoinType ToJoinType(JoinType jointype)
        {
            switch (jointype)
            {
                case JoinType.jtSquare:
                    return Clipper2Lib.JoinType.Square;
                case JoinType.jtRound:
                    return Clipper2Lib.JoinType.Round;
                default:
                    return Clipper2Lib.JoinType.Miter;
            }
        }
    }
}
