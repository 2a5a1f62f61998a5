/*
 * Two-dimensional geometry helpers for the domain's polygons, segments and points. They convert
 * between the domain `Polygon`, the project's vector and polyline types, MathNet
 * `Polygon2D`/`Point2D` and NetTopologySuite geometries. Closest-point, intersection, distance,
 * area and bounding-box queries are computed by hand. Buffering, boolean difference and
 * intersection, and point-in-polygon are delegated to NetTopologySuite: each builds a closed
 * `LinearRing` from the X and Y of the vertices, then turns the result back into vertex lists with
 * Z set to 0 or to a common value. Most methods take 2D input or ignore Z, even when they accept
 * 3D types.
 */
using BelviLix.AutoDesign.Math.Extensions;
using BelviLix.AutoDesign.Math.Interfaces.Geometry;
using BelviLix.AutoDesign.Math.Models;
using BelviLix.AutoDesign.Models.Data.Numerics;
using NetTopologySuite.Algorithm;
using NetTopologySuite.Geometries;
using NetTopologySuite.Operation.Buffer;
using NetTopologySuite.Operation.Polygonize;
using MathNet.Spatial.Euclidean;
using BelviLix.AutoDesign.Domain.Models;
using BelviLix.AutoDesign.Math.Interfaces.Models;
using NetTopologySuite.IO;
using BelviLix.AutoDesign.Models.Extensions.Data.Numerics;
using MathNet.Numerics.LinearAlgebra.Double;
using Polygon = NetTopologySuite.Geometries.Polygon;

namespace BelviLix.AutoDesign.Domain.UFH.Extensions;

internal static class GeometryExtensions
{
    /// <summary>
    /// Takes the minimum and maximum X and Y over all vertices and returns the lower-left and
    /// upper-right corners with Z = 0. With `normalized`, the box is shifted to the origin, so the
    /// second corner holds the width and height. For example, X spanning 2..7 and Y spanning 1..4
    /// gives ((0,0,0),(5,3,0)).
    /// </summary>
    public static (Vector3, Vector3) GetBoundingRect(this IPolygon3 roomPolygon2D, bool normalized = false)
    {
        var x0 = roomPolygon2D.Vertices.MinBy(v => v.X).X;
        var x1 = roomPolygon2D.Vertices.MaxBy(v => v.X).X;
        var y0 = roomPolygon2D.Vertices.MinBy(v => v.Y).Y;
        var y1 = roomPolygon2D.Vertices.MaxBy(v => v.Y).Y;
        if (normalized)
        {
            x1 -= x0;
            x0 = 0;
            y1 -= y0;
            y0 = 0;
        }

        return (new Vector3(x0, y0, 0), new Vector3(x1, y1, 0));
    }

    public static MathNet.Spatial.Euclidean.Polygon2D ToPolygon2D(this Domain.Models.Polygon poly) 
    {
        // Keeps only X and Y of each vertex; Z is dropped.
        return new MathNet.Spatial.Euclidean.Polygon2D(poly.Vertices.Select((v) => new MathNet.Spatial.Euclidean.Point2D(v.X, v.Y)));
    }

    public static PolyLine3 ToPolygon3D(this Domain.Models.Polygon poly)
    {
        // Copies X, Y and Z into a `PolyLine3` built from the vertex list with the closed flag
        // set.
        return new PolyLine3(poly.Vertices.Select((v) => new Vector3(v.X, v.Y, v.Z)).ToList(), true);
    }

    public static Domain.Models.Polygon ToPolygon(this Polygon2 poly)
    {
        return new Domain.Models.Polygon(poly.Vertices.Select((v) => v.ToPoint2D()));
    }

    public static LineSegment3 ToLineSegment3(this LineSegment2 seg)
    {
        return new LineSegment3(ToVector3(seg.Start), ToVector3(seg.End));
    }

    public static Vector3 ToVector3(this Vector2 vec)
    {
        // Lifts a 2D vector into the XY plane with Z = 0.
        return new Vector3(vec.X, vec.Y, 0);
    }

    public static Vector3 GetClosestPointOnPolygon(this PolyLine3 polygon, Vector3 tP, out LineSegment3 closestEdge)
    {
        // Each edge is ranked by the distance from `tP` to its own closest point. `OrderBy` is
        // stable, so on a tie the earlier edge wins. `First` throws when the polyline has no
        // edges.
        closestEdge = polygon.Edges.OrderBy(edge => edge.ClosestPoint(tP).DistanceTo(tP)).First();
        return closestEdge.ClosestPoint(tP);
    }

    /// <summary>
    /// Considers only the listed vertices, not points along the edges. It returns the vertex
    /// farthest from `tP` and reports that distance through `furthestDistance`.
    /// </summary>
    public static Vector3 GetFurthestPointOnPolygon(this List<Vector3> polygon, Vector3 tP, out double furthestDistance)
    {
        var closestVector = polygon.OrderByDescending(v => v.DistanceTo(tP)).First();
        furthestDistance = closestVector.DistanceTo(tP);
        return closestVector;
    }

    public static MathNet.Spatial.Euclidean.Point2D GetClosestPointOnPolygon(this MathNet.Spatial.Euclidean.Polygon2D polygon, MathNet.Spatial.Euclidean.Point2D tP)
    {
        // Same edge ranking as the 3D overload, using MathNet `LineSegment2D.ClosestPointTo`. The
        // winning edge's closest point is computed a second time for the return value.
        return polygon.Edges.OrderBy(edge => edge.ClosestPointTo(tP).DistanceTo(tP)).First().ClosestPointTo(tP);
    }
    public static MathNet.Spatial.Euclidean.Point2D GetClosestPointOnPolygon(this MathNet.Spatial.Euclidean.Polygon2D polygon, MathNet.Spatial.Euclidean.Point2D tP, out MathNet.Spatial.Euclidean.LineSegment2D closestEdge)
    {
        closestEdge = polygon.Edges.OrderBy(edge => edge.ClosestPointTo(tP).DistanceTo(tP)).First();
        return closestEdge.ClosestPointTo(tP);
    }

    public static MathNet.Spatial.Euclidean.Point2D GetClosestPointOnPolygon(this Domain.Models.Polygon polygon, MathNet.Spatial.Euclidean.Point2D tP)
    {
        // Drops Z by converting to a MathNet `Polygon2D`, then searches its edges.
        var poly = polygon.ToPolygon2D();
        return poly.GetClosestPointOnPolygon(tP);
    }

    /// <summary>
    /// Picks a strategy by the number of distinct points. Three or more are treated as a polygon.
    /// One is returned as is. Zero leaves the loop unrun and returns null.
    /// </summary>
    public static MathNet.Spatial.Euclidean.Point2D? GetClosestPointOnPolygon(MathNet.Spatial.Euclidean.Point2D[] polygon, MathNet.Spatial.Euclidean.Point2D tP) 
    {
        var points = polygon.Distinct().ToList();
        if (points.Count >= 3) 
        {
            return GetClosestPointOnPolygon(new Domain.Models.Polygon(polygon), tP);
        }

        if (points.Count == 1) 
        {
            return points[0];
        }

        // Only the two-point case reaches this loop. The wrap-around index turns it into the same
        // segment visited in both directions, so the result is the closest point on that single
        // segment.
        double minDistance = double.MaxValue;
        Point2D? rslt = null;
        for (int i = 0; i < points.Count; i++)
        {
            var edge = new LineSegment2D(points[i], points[i + 1 < points.Count? i + 1 : 0]);
            var pt = edge.ClosestPointTo(tP);
            double distance = pt.DistanceTo(tP);

            if (distance < minDistance)
            {
                minDistance = distance;
                rslt = pt;
            }
        }
        return rslt;
    }

    /// <summary>
    /// Linear scan over the edges, keeping the point with the smallest distance. With no edges the
    /// loop never runs and the default `Point2D` is returned.
    /// </summary>
    public static Point2D ClosestPointOnEdges(this Polygon2D polygon, Point2D p)
    {
        double mDistance = Single.MaxValue;
        var mPoint = new Point2D();
        var edges = polygon.Edges.ToList();

        for (var i = 0; i < edges.Count(); i++)
        {
            var pt = edges[i].ClosestPointTo(p);
            var d = pt.DistanceTo(p);

            if (d < mDistance)
            {
                mDistance = d;
                mPoint = pt;
            }
        }
        return mPoint;
    }

    public static Point2D GetInterPolatedPoint(this Point2D p0, Point2D p1, double t0)
    {
        // Linear interpolation: `t0` = 0 gives `p0`, 1 gives `p1`, and values outside 0..1
        // extrapolate. For example, (0,0) to (10,4) at 0.25 gives (2.5,1).
        var x = p0.X * (1 - t0) + p1.X * t0;
        var y = p0.Y * (1 - t0) + p1.Y * t0;
        return new Point2D(x, y);
    }

    public static Vector3 GetInterPolatedPoint(this Vector3 p0, Vector3 p1, double t0)
    {
        // Same interpolation as the 2D overload, applied to all three components.
        var x = p0.X * (1 - t0) + p1.X * t0;
        var y = p0.Y * (1 - t0) + p1.Y * t0;
        var z = p0.Z * (1 - t0) + p1.Z * t0;
        return new Vector3(x, y, z);
    }

    public static Point2D GetMidPointTo(this Point2D p1, Point2D p2)
    {
        var midPoint = new Point2D((p1.X + p2.X) / 2, (p1.Y + p2.Y) / 2);
        return midPoint;
    }

    /// <summary>
    /// Uses `IntersectWithLine` with its defaults, so each pair is tested as finite segments. Hits
    /// near either end of `line1` are skipped. Results keep the order of `lines`, and misses add
    /// nothing.
    /// </summary>
    public static List<Point2D> IntersectionsWithListOfLines(this Line2D line1, List<Line2D> lines)
    {
        var intersections = new List<Point2D>();

        for (int i = 0; i < lines.Count; i++)
        {
            var pt = line1.IntersectWithLine(lines[i]);

            if (pt.HasValue)
            {
                intersections.Add(pt.Value);
            }
        }
        return intersections;
    }

    public static Line2D ToLine2D(this LineGeometry lg)
    {
        var start = lg.StartPoint;
        var end = lg.EndPoint;
        // Both end points go through `To2D` and then `ToPoint2D` before the `Line2D` is built.
        var startPoint = start.To2D().ToPoint2D();
        var endPoint = end.To2D().ToPoint2D();
        return new Line2D(startPoint, endPoint);
    }

    public static Domain.Models.Polygon Scale(this Domain.Models.Polygon polygon, double scalingFactor)
    {
        // Multiplies every coordinate about the origin, not about the centroid, so the shape also
        // moves unless the origin is its fixed point.
        return new Domain.Models.Polygon(polygon.Vertices.Select(vertex => new Vector3(
            vertex.X * scalingFactor, vertex.Y * scalingFactor, vertex.Z * scalingFactor)));
    }

    public static Domain.Models.Polygon Scale(this Domain.Models.Polygon polygon, double scalingFactor, Vector3 referencePoint)
    {
        // The centroid is the vertex average with Z = 0. Since scaling and averaging are both
        // linear, the translation below moves that average exactly onto `referencePoint`.
        var currentCentroid = polygon.GetCentroid();

        // Example: the square (0,0),(2,0),(2,2),(0,2) has centroid (1,1). With factor 2 and
        // reference (5,5), the translation is (5,5) − (2,2) = (3,3). The corners map to
        // (3,3)…(7,7), whose average is (5,5).
        var translationVector = referencePoint - currentCentroid * (float) scalingFactor;

        return new Domain.Models.Polygon(polygon.Vertices.Select(vertex => new Vector3(
            vertex.X * scalingFactor + translationVector.X, vertex.Y * scalingFactor + translationVector.Y,
            vertex.Z * scalingFactor + translationVector.Z)));
    }

    public static Domain.Models.Polygon Translate(this IPolygon2 polygon, double deltaX, double deltaY)
    {
        // Builds the result from `Point2D` values, so only X and Y carry over.
        return new Domain.Models.Polygon(polygon.Vertices.Select(vertex => new MathNet.Spatial.Euclidean.Point2D(vertex.X + deltaX, vertex.Y + deltaY)));
    }

    public static Domain.Models.Polygon GetBuffered(this IPolygon3 polygon, double margin)
    {
        // The Z of the first vertex is reapplied to every output point, because NetTopologySuite
        // buffering here works on X and Y only.
        var commonZ = polygon.Vertices.First().Z;
        // The winding of the input is recorded here so the output can be flipped to match it after
        // buffering.
        var clockwise = polygon.Vertices.ToList().ArePointsClockWise();
        var coords = polygon.Vertices.Select(v => new Coordinate(v.X, v.Y)).ToList();
        // `LinearRing` needs a closed coordinate sequence. The first point is appended unless the
        // ring already ends within 0.001 of its start.
        if (coords.First().Distance(coords.Last()) > 0.001)
        {
            coords.Add(coords.First());
        }

        var polyg = new Polygon(new LinearRing(coords.ToArray()));
        var bufferDistance = margin;
        // Mitre joins keep corners sharp instead of rounding them. A positive margin grows the
        // outline and a negative one shrinks it.
        Geometry buffered = polyg.Buffer(bufferDistance, new BufferParameters { JoinStyle = NetTopologySuite.Operation.Buffer.JoinStyle.Mitre });
        // A buffer that leaves no coordinates (for example, an inward margin that swallows the
        // shape) falls back to the unbuffered outline.
        if (buffered.Coordinates.Count() == 0) {
            buffered = polyg;
        }
        var pts = buffered.Coordinates.Select((c) => new Vector3(c.X, c.Y, commonZ)).ToList();
        // Because `coords` was closed above, this test holds in every case, so the repeated
        // closing coordinate of the buffered ring is dropped.
        if (coords.First().Distance(coords.Last()) <= 0.001)
        {
            pts.RemoveAt(pts.Count - 1);
        }
        if (clockwise != pts.ArePointsClockWise())
        {
            pts.Reverse();
        }
            
        return new Domain.Models.Polygon(pts);
    }

    /// <summary>
    /// Scans every vertex of every polygon and returns the axis-aligned box as four corners:
    /// (minX,minY), (maxX,minY), (maxX,maxY), (minX,maxY). An empty list leaves the extremes at
    /// their `MaxValue`/`MinValue` seeds.
    /// </summary>
    public static Domain.Models.Polygon multiPolyBoundingBox(this List<Domain.Models.Polygon> polygons)
    {
        double rMinX = double.MaxValue;
        double rMaxX = double.MinValue;
        double rMinY = double.MaxValue;
        double rMaxY = double.MinValue;

        foreach(var poly in polygons)
        {
            foreach(var vertex in poly.Vertices)
            {
                if (vertex.X < rMinX) rMinX = vertex.X;
                if (vertex.X > rMaxX) rMaxX = vertex.X;
                if (vertex.Y < rMinY) rMinY = vertex.Y;
                if (vertex.Y > rMaxY) rMaxY = vertex.Y;
            }
        }

        var newPt1 = new Point2D(rMinX, rMinY);
        var newPt2 = new Point2D(rMaxX, rMinY);
        var newPt3 = new Point2D(rMaxX, rMaxY);
        var newPt4 = new Point2D(rMinX, rMaxY);
        return new Domain.Models.Polygon(new List<Point2D>() { newPt1, newPt2, newPt3, newPt4 });
    }

    public static void CopyFrom(IDouble3 d3, IDouble3 d3From)
    {
        // Views both `IDouble3` values as `IDoubleVector` and reuses the checked component-wise
        // copy.
        CopyFrom((IDoubleVector)d3, (IDoubleVector)d3From);
    }

    public static void CopyFrom(this IDoubleVector d3v, IDoubleVector d3vOther)
    {
        // The source must be non-null and have the same dimension count. Otherwise nothing is
        // copied and an exception is thrown.
        if (d3vOther == null) throw new ArgumentNullException(nameof(d3vOther));
        if (d3vOther.Dimensions != d3v.Dimensions) throw new ArgumentException("Cannot copy from vector with different dimensions", nameof(d3vOther));

        for (int i = 0; i < d3v.Dimensions; ++i)
        {
            d3v[i] = d3vOther[i];
        }
    }

    /// <summary>
    /// Treats both `Line2D` values as finite segments. MathNet's `IntersectWith` gives the crossing
    /// of the infinite lines, or null when they are parallel. The checks below then keep only
    /// crossings lying on both segments, within a 0.01 margin.
    /// </summary>
    public static Point2D? IntersectWithLine(this Line2D line1, Line2D line2, bool includeEndPoints = false)
    {
        Point2D? returnValue;

        // Segments shorter than 0.01 have no usable direction, so they never intersect.
        if (line1.StartPoint.DistanceTo(line1.EndPoint) < 0.01f)
        {
            return null;
        }
        if (line2.StartPoint.DistanceTo(line2.EndPoint) < 0.01f)
        {
            return null;
        }

        returnValue = line1.IntersectWith(line2);

        // If there's no intersection, exit now to avoid further checks.
        if (returnValue != null)
        {
            var check = true;
            var intPt = returnValue.Value;


            // Check whether the intersection point is on either segment.
            float[] line1_minant_x = { (float)System.Math.Min(line1.StartPoint.X, line1.EndPoint.X) - 0.01f, (float)System.Math.Max(line1.StartPoint.X, line1.EndPoint.X) + 0.01f };
            float[] line1_minant_y = { (float)System.Math.Min(line1.StartPoint.Y, line1.EndPoint.Y) - 0.01f, (float)System.Math.Max(line1.StartPoint.Y, line1.EndPoint.Y) + 0.01f }; 
            float[] line2_minant_x = { (float)System.Math.Min(line2.StartPoint.X, line2.EndPoint.X) - 0.01f, (float)System.Math.Max(line2.StartPoint.X, line2.EndPoint.X) + 0.01f };
            float[] line2_minant_y = { (float)System.Math.Min(line2.StartPoint.Y, line2.EndPoint.Y) - 0.01f, (float)System.Math.Max(line2.StartPoint.Y, line2.EndPoint.Y) + 0.01f }; 
          
            // Only `line1`'s own end points are excluded here. A crossing at an end of `line2`
            // still counts. Example: with `line1` = (0,0)-(10,0), the segment (5,-1)-(5,1) yields
            // (5,0), but (0,-1)-(0,1) yields nothing unless `includeEndPoints` is set.
            if (!includeEndPoints)
            {
                if (intPt.DistanceTo(line1.StartPoint) < 0.01f || intPt.DistanceTo(line1.EndPoint) < 0.01f)
                {
                    check = false;
                }
       
            }

            // The 0.01-widened bounding box of each segment stands in for an on-segment test. This
            // suffices because the point already lies on both infinite lines.
            if (intPt.X < line1_minant_x[0] || intPt.X > line1_minant_x[1] || intPt.Y < line1_minant_y[0] || intPt.Y > line1_minant_y[1])
            {
                check = false;
            }
            if (intPt.X < line2_minant_x[0] || intPt.X > line2_minant_x[1] || intPt.Y < line2_minant_y[0] || intPt.Y > line2_minant_y[1])
            {
                check = false;
            }

            // If neither lies on the segment, the true intersection point is outside the 
            // segment. So there is no intersection
            if (check)
            {
                return intPt;
            }
          
        }
        return null;
    }

    /// <summary>
    /// Tests the line against each polygon edge as a segment and collects every hit, in edge order.
    /// Two edges meeting at a vertex can both report the same point.
    /// </summary>
    public static List<Point2D> IntersectWithPolygon(this Line2D line, Polygon2D polygon, bool includeEndPoints = false)
    {
        var points = new List<Point2D>();

        // A polygon with repeated vertices returns no hits at all, which avoids zero-length edges.
        if(polygon.Vertices.Distinct().Count() != polygon.Vertices.Count())
        {
            return points;
        }
        
        polygon.Edges.ToList().ForEach((l) => 
        {
            var val = line.IntersectWithLine(new Line2D(l.StartPoint, l.EndPoint), includeEndPoints);

            if (val.HasValue)
            {
                points.Add(val.Value);
            }
        });
        return points;
    }

    /// <summary>
    /// Uses the straddle test. Each segment's end points must lie strictly on opposite sides of the
    /// other segment. Touching at an end point, or collinear overlap, gives a zero product and
    /// returns false.
    /// </summary>
    public static bool CheckIntersectWithLineSegment(this LineSegment2D segment1, LineSegment2D segment2)
    {
        //for fast algorithm,check bounding rectangle first
        if (!segment1.DoesBoundingRectanglesIntersect(segment2))
        {
            return false;
        }

        Vector2D direction1 = segment1.EndPoint - segment1.StartPoint;
        Vector2D direction2 = segment2.EndPoint - segment2.StartPoint;

        Vector2D v1 = segment2.StartPoint - segment1.StartPoint;
        Vector2D v2 = segment2.EndPoint - segment1.StartPoint;

        Vector2D v3 = segment1.StartPoint - segment2.StartPoint;
        Vector2D v4 = segment1.EndPoint - segment2.StartPoint;

        var a1 = direction1.CrossProduct(v1);
        var a2 = direction1.CrossProduct(v2);
        var a3 = direction2.CrossProduct(v3);
        var a4 = direction2.CrossProduct(v4);
        // Each product is negative only when the two cross products have opposite signs, i.e. the
        // end points are on different sides.
        if (a1 * a2 < 0 && a3 * a4 < 0)
        {
            return true;
        }

        return false;
    }

    public static bool DoesBoundingRectanglesIntersect(this LineSegment2D segment1, LineSegment2D segment2)
    {
        // Axis-aligned boxes overlap when they overlap on both X and Y. Equal edges count as
        // overlapping.
        double l1maxX = System.Math.Max(segment1.StartPoint.X, segment1.EndPoint.X);
        double l1minX = System.Math.Min(segment1.StartPoint.X, segment1.EndPoint.X);
        double l1maxY = System.Math.Max(segment1.StartPoint.Y, segment1.EndPoint.Y);
        double l1minY = System.Math.Min(segment1.StartPoint.Y, segment1.EndPoint.Y);
        double l2maxX = System.Math.Max(segment2.StartPoint.X, segment2.EndPoint.X);
        double l2minX = System.Math.Min(segment2.StartPoint.X, segment2.EndPoint.X);
        double l2maxY = System.Math.Max(segment2.StartPoint.Y, segment2.EndPoint.Y);
        double l2minY = System.Math.Min(segment2.StartPoint.Y, segment2.EndPoint.Y);
        return l1maxX >= l2minX && l1minX <= l2maxX && l1maxY >= l2minY && l1minY <= l2maxY;
    }

    /// <summary>
    /// Solves start1 + u·length1 = start2 + v·length2, where d is the negated 2D cross product of
    /// the directions. Example: (0,0)-(2,2) against (0,2)-(2,0) gives d = 8, u = 4/8 = 0.5 and v =
    /// 0.5, hence (1,1).
    /// </summary>
    public static Point2D? FindIntersection(this LineSegment2D line1, LineSegment2D line2)
    {   
        Vector2D length1 = line1.EndPoint - line1.StartPoint;
        Vector2D length2 = line2.EndPoint - line2.StartPoint; 
        double d = -length1.X * length2.Y + length2.X * length1.Y;

        // A near-zero determinant means parallel directions, so the single-point formula cannot be
        // used. The helper instead returns one point of any shared stretch.
        if (System.Math.Abs(d) < 0.000001)
        {   
            return line1.OverlapPoints(line2); // Lines are parallel or identical
        }
        double u = ((line2.StartPoint.X - line1.StartPoint.X) * -length2.Y + (line2.StartPoint.Y - line1.StartPoint.Y) * length2.X) / d;
        double v = ((line2.StartPoint.Y - line1.StartPoint.Y) * length1.X - (line2.StartPoint.X - line1.StartPoint.X) * length1.Y) / d;

        // Both parameters inside 0..1 mean the crossing lies on both segments, end points
        // included.
        if (0 <= u && u <= 1 && 0 <= v && v <= 1) 
        {    
            return line1.StartPoint + u * length1;
        }

        return null;
    }

    public static bool IsLineHit(this Polygon2D polygon, Line2D line)
    {
        var points = polygon.Vertices.ToList();
        // End points are included here, so a line that passes exactly through a vertex registers
        // on both edges that meet there.
        var (intPoints, intIndexes) = line.IntersectWithListOfPoints(points, includeEndPoints: true);
        // Zero edges hit means a miss, and a single hit means the line enters the outline.
        if (intIndexes.Count == 0)
        {
            return false;
        }
        else if (intIndexes.Count == 1)
        {
            return true;
        }
        else if (intIndexes.Count == 2)
        {
            if (intIndexes[0] == intIndexes[1])
            {
                return false;
            }
            // Two hits at nearly the same spot are a line that only grazes a vertex, so it does
            // not count as a hit. Two distinct hits, or three or more, return true.
            if (intPoints[0].DistanceTo(intPoints[1])< 0.01f)
            {
                return false;
            }
        }
        return true;
    }

    public static (List<Point2D>, List<int>) IntersectWithListOfPoints(this Line2D line, List<Point2D> points, bool includeEndPoints = false)
    {
        var intPoints = new List<Point2D>();
        var intIndexes = new List<int>();

        // Duplicates are removed first, and the modulo closes the ring. Each reported index i
        // names the edge from point i to point i+1.
        var validPoints = points.Distinct().ToList();
        for (int i = 0; i < validPoints.Count; i++)
        {
            var ln = new Line2D(validPoints[i], validPoints[(i+1)%validPoints.Count]);
            var tPoint = line.IntersectWithLine(ln, includeEndPoints);
            if (tPoint.HasValue)
            {
                intPoints.Add(tPoint.Value);
                intIndexes.Add(i);
            }
        }
        return (intPoints, intIndexes);
    }

    static Point2D? OverlapPoints(this LineSegment2D line1, LineSegment2D line2)
    {
        // Both segments are reordered so that their start has the smaller X. This lets the overlap
        // be found as [max of starts, min of ends].
        line1 = line1.StartPoint.X < line1.EndPoint.X ? line1 : new LineSegment2D(line1.EndPoint, line1.StartPoint);
        line2 = line2.StartPoint.X < line2.EndPoint.X ? line2 : new LineSegment2D(line2.EndPoint, line2.StartPoint);

        double dx1 = line1.EndPoint.X - line1.StartPoint.X;
        double dy1 = line1.EndPoint.Y - line1.StartPoint.Y;
        double dx2 = line2.EndPoint.X - line2.StartPoint.X;
        double dy2 = line2.EndPoint.Y - line2.StartPoint.Y;

        // Vertical segments have no finite slope, so they are compared by X and their shared Y span.
        if (dx1 == 0 || dx2 == 0)
        {
            // A vertical segment can only overlap another vertical segment at the same X. The
            // result is the lowest point of the Y span they share.
            if (dx1 != 0 || dx2 != 0 || System.Math.Abs(line1.StartPoint.X - line2.StartPoint.X) > 0.000001)
            {
                return null;
            }
            double minY = System.Math.Max(System.Math.Min(line1.StartPoint.Y, line1.EndPoint.Y), System.Math.Min(line2.StartPoint.Y, line2.EndPoint.Y));
            double maxY = System.Math.Min(System.Math.Max(line1.StartPoint.Y, line1.EndPoint.Y), System.Math.Max(line2.StartPoint.Y, line2.EndPoint.Y));
            if (minY <= maxY)
            {
                return new Point2D(line1.StartPoint.X, minY);
            }
            return null;
        }

        // Only the y-intercepts are compared, so parallel segments with equal intercepts are taken
        // as collinear. Vertical segments are handled above.
        double m1 = dy1 / dx1;
        // Intercept b = y − m·x of each line.
        double b1 = line1.StartPoint.Y - m1 * line1.StartPoint.X;

        double m2 = dy2 / dx2;
        double b2 = line2.StartPoint.Y - m2 * line2.StartPoint.X;

        if (System.Math.Abs(b1 - b2) > 0.000001) // Lines are not identical
        {
            return null;
        }

        // Example: (0,0)-(4,0) and (2,0)-(6,0) share X from 2 to 4, so (2,0) is returned. The
        // result is always the leftmost shared point.
        double minX = System.Math.Max(line1.StartPoint.X, line2.StartPoint.X);
        double maxX = System.Math.Min(line1.EndPoint.X, line2.EndPoint.X);

        if (minX <= maxX) // Lines overlap
        {
            double overlapPointY = m1 * minX + b1;
            return new Point2D(minX, overlapPointY);
        }

        return null;
    }

    /// <summary>
    /// Shoelace formula over X and Y, closed with the modulo. The absolute value makes the result
    /// independent of winding. Fewer than three vertices throws.
    /// </summary>
    public static double Area(this IPolygon3 polygon, double convertScale = 1.0)
    {
        if (polygon.Vertices == null || polygon.Vertices.Count() < 3)
        {
            throw new ArgumentException("Invalid polygon. It should have at least 3 vertices.");
        }

        double area = 0;

        var vertices = polygon.Vertices.ToList();
        for (int i = 0; i < vertices.Count; i++)
        {
            var current = vertices[i];
            var next = vertices[(i + 1) % vertices.Count];
            area += (current.X * next.Y - next.X * current.Y);
        }

        // Dividing by `convertScale` squared rescales the area unit. For example, a 2000 × 3000
        // rectangle with `convertScale` 1000 gives 6.
        return (System.Math.Abs(area) / 2.0 * (1.0 / (System.Math.Pow(convertScale, 2))));
    }

    /// <summary>
    /// This is the plain average of the vertices, not the area centroid, and Z is always 0. An
    /// empty polygon divides by zero and gives NaN.
    /// </summary>
    public static Vector3 GetCentroid(this Domain.Models.Polygon polygon)
    {
        double x = 0;
        double y = 0;

        foreach (var vertex in polygon.Vertices)
        {
            x += vertex.X;
            y += vertex.Y;
        }

        var cx = x / polygon.Vertices.Count();
        var cy = y / polygon.Vertices.Count();

        return new Vector3(cx, cy, 0);
    }

    /// <summary>
    /// Pairs each vertex with the next one. A closing pair back to 0 is added only for three or
    /// more vertices. Four vertices give (0,1),(1,2),(2,3),(3,0); two give only (0,1); fewer than
    /// two give nothing.
    /// </summary>
    public static List<(int, int)> GetLineSegmentIndexes(Domain.Models.Polygon polygon)
    {
        var rslt = new List< (int, int)>();

        var points = polygon.Vertices.ToList();
        var count = points.Count;
        if (count >= 2)
        {
            for (int i = 0; i < count - 1; i++) 
            {
                rslt.Add((i, i + 1));
            }

            if (count > 2)
            {
                rslt.Add((count - 1 , 0));
            }
        }
        return rslt;
    }

    public static PolyLine3 GetLineSegment(this Domain.Models.Polygon polygon)
    {
        var polygonVertices = polygon.Vertices.ToList();
        var polygonPoints = polygonVertices.Select(iv => new Vector3(iv.X, iv.Y, iv.Z)).ToList();

        // The `PolyLine3` carries only its `Edges`, which are built from the index pairs above.
        var rslt = new PolyLine3()
        {
            Edges = GetLineSegmentIndexes(polygon).ConvertAll(tuple => new LineSegment3(polygonPoints[tuple.Item1], polygonPoints[tuple.Item2]))
        };

        return rslt;
    }

    public static Vector3 GetMidPoint(this LineSegment3 segment)
    {
        // Only X and Y are averaged for a non-degenerate segment; Z is left at its default.
        if (segment.StartPoint.Equals(segment.EndPoint)) return segment.StartPoint;

        return new Vector3() 
        {
            X = (segment.StartPoint.X + segment.EndPoint.X)/2,
            Y = (segment.StartPoint.Y + segment.EndPoint.Y) / 2
        };
    }

    public static LineSegment3 Move(this LineSegment3 segment, Vector3 offset)
    {
        segment.StartPoint.Add(offset);
        segment.EndPoint.Add(offset);

        return segment;
    }

    /// <summary>
    /// 2D distance from a point to a segment. t is the projection of the point onto the segment's
    /// direction, normalised to 0..1. Outside that range, the nearer end point is used.
    /// </summary>
    public static double GetEuclidianDistance(this LineSegment3 segment, Vector3 point)
    {
        double l1x = segment.EndPoint.X - segment.StartPoint.X;
        double l1y = segment.EndPoint.Y - segment.StartPoint.Y;

        if (segment.StartPoint.Equals(segment.EndPoint))
        {
            l1x = point.X - segment.StartPoint.X;
            l1y = point.Y - segment.StartPoint.Y;
            return System.Math.Sqrt(l1x * l1x + l1y * l1y); 
        }

        // Example: for segment (0,0)-(10,0), point (5,3) gives t = 0.5 and distance 3. Point
        // (12,3) gives t = 1.2, so it measures to (10,0) and gives √13.
        double t = ((point.X - segment.StartPoint.X) * l1x + (point.Y - segment.StartPoint.Y) * l1y) / (l1x * l1x + l1y * l1y);

        if (t < 0)
        {
            l1x = point.X - segment.StartPoint.X;
            l1y = point.Y - segment.StartPoint.Y;
        }
        else if (t > 1)
        {
            l1x = point.X - segment.EndPoint.X;
            l1y = point.Y - segment.EndPoint.Y;
        }
        else
        {
            var closestPoint = new AutoDesign.Models.Data.Numerics.Vector2(segment.StartPoint.X + t * l1x, segment.StartPoint.Y + t * l1y);

            l1x = point.X - closestPoint.X;
            l1y = point.Y - closestPoint.Y;
        }

        return System.Math.Sqrt(l1x * l1x + l1y * l1y);
    }

    /// <summary>
    /// Compares the midpoint of every edge of this polygon with every full edge of `polygon2`. The
    /// smallest distance found is returned. `closestEdges` holds [edge index in this polygon, edge
    /// index in `polygon2`]. With no edges, it returns `Double.MaxValue` and [0,0].
    /// </summary>
    public static double ShortestDistanceTo(this Domain.Models.Polygon polygon, Domain.Models.Polygon polygon2, out List<int> closestEdges)
    {
        var polySeg1 = polygon.GetLineSegment();
        var polySeg2 = polygon2.GetLineSegment();

        var index1 = 0;
        var index2 = 0;
        double shortestDistance = Double.MaxValue;
        for (int i = 0; i < polySeg1.Edges.Count; i++)
        {
            for (int j = 0; j < polySeg2.Edges.Count; j++)
            {
                var distance = polySeg2.Edges[j].GetEuclidianDistance(polySeg1.Edges[i].GetMidPoint());
                if (distance < shortestDistance)
                {
                    shortestDistance = distance;
                    index1 = i;
                    index2 = j;
                }
            }
        }

        closestEdges = new List<int>() { index1, index2 };
        return shortestDistance;
    }

    public static List<Vector3> ExtendedLineAndGetPolygonIntersection(this LineSegment3 seg, Domain.Models.Polygon polygon)
    {
        var coordinates = polygon.Vertices.Select(point => new Coordinate() 
        {
            X = point.X,
            Y = point.Y
        }).ToList();

        if (!coordinates.Last().Equals(coordinates.First()))
        {
            coordinates.Add(coordinates.First());
        }

        var polyg = new Polygon(new LinearRing(coordinates.ToArray()));
        // The envelope polygon starts at (minX,minY) and its third coordinate is (maxX,maxY),
        // which is why indices 0 and 2 give the box extremes.
        var polygonBB = polyg.Envelope;
        var minX = polygonBB.Coordinates[0].X;
        var maxX = polygonBB.Coordinates[2].X;
        var minY = polygonBB.Coordinates[0].Y;
        var maxY = polygonBB.Coordinates[2].Y;
        LineString newSeg;

        // Vertical and horizontal segments are stretched straight across the box, which avoids
        // dividing by a zero or infinite slope.
        if (seg.StartPoint.X == seg.EndPoint.X)
        {
            newSeg = new LineString(new Coordinate[] { new Coordinate() { X = seg.StartPoint.X, Y = minY }, new Coordinate() { X = seg.StartPoint.X, Y = maxY } });
        }
        else if (seg.StartPoint.Y == seg.EndPoint.Y)
        {
            newSeg = new LineString(new Coordinate[] { new Coordinate() { X = minX, Y = seg.StartPoint.Y }, new Coordinate() { X = maxX, Y = seg.StartPoint.Y } });
        }
        else
        {
            // For a sloped line, the code finds where it meets the lines x = minX, x = maxX, y =
            // minY and y = maxY. Despite their names, `xAtMinY` and `xAtMaxY` hold Y values and
            // `yAtMinX` and `yAtMaxX` hold X values.
            double slope = (seg.EndPoint.Y - seg.StartPoint.Y) / (seg.EndPoint.X - seg.StartPoint.X);
            double yIntercept = seg.StartPoint.Y - slope * seg.StartPoint.X;
            double xAtMinY = slope * minX + yIntercept;
            double xAtMaxY = slope * maxX + yIntercept;
            double yAtMinX = (minY - yIntercept) / slope;
            double yAtMaxX = (maxY - yIntercept) / slope;

            var points = new List<NetTopologySuite.Geometries.Point>() { new NetTopologySuite.Geometries.Point(minX, xAtMinY), new NetTopologySuite.Geometries.Point(maxX, xAtMaxY), 
                new NetTopologySuite.Geometries.Point(yAtMinX, minY), new NetTopologySuite.Geometries.Point(yAtMaxX, maxY)};

            // Candidates on the box have distance 0 and sort first, so the first two become the
            // entry and exit points. Example: box 0..10 and a segment from (1,2) to (2,3) give
            // (0,1), (10,11), (-1,0) and (9,10); (0,1) and (9,10) are chosen.
            points.Sort((p1, p2) => { return polygonBB.Distance(p1).CompareTo(polygonBB.Distance(p2)); });
            newSeg = new LineString(new Coordinate[2] { points[0].Coordinate, points[1].Coordinate });
        }

        // Clipping the stretched line to the polygon leaves only the parts inside it; their
        // coordinates are returned with Z = 0.
        var lg = newSeg.Intersection(polyg);

        return lg.Coordinates.Select(coordinate => new Vector3(coordinate.X, coordinate.Y, 0)).ToList();
    }

    public static List<Vector3> GetIntersection(this LineSegment3 seg, Domain.Models.Polygon polygon)
    {
        var coordinates = polygon.Vertices.Select(point => new Coordinate()
        {
            X = point.X,
            Y = point.Y
        }).ToList();

        if (!coordinates.Last().Equals(coordinates.First()))
        {
            coordinates.Add(coordinates.First());
        }

        // Intersecting with `Boundary` rather than the filled polygon yields the points where the
        // segment crosses the outline. Where the segment runs along an edge, the result holds the
        // overlap's coordinates.
        var polyg = new Polygon(new LinearRing(coordinates.ToArray())).Boundary;
        var lns = new LineString(new Coordinate[2] { new Coordinate() { X = seg.StartPoint.X, Y = seg.StartPoint.Y }, new Coordinate() { X = seg.EndPoint.X, Y = seg.EndPoint.Y } });
        var lg = lns.Intersection(polyg);

        return lg.Coordinates.Select(coordinate => new Vector3(coordinate.X, coordinate.Y, 0)).ToList();
    }

    public static Domain.Models.Polygon GetDifference(this Domain.Models.Polygon pol1, Domain.Models.Polygon pol2)
    {
        var coord1 = pol1.Vertices.Select(point => new Coordinate()
        {
            X = point.X,
            Y = point.Y
        }).ToList();

        if (!coord1.Last().Equals(coord1[0]))
        {
            coord1.Add(coord1[0]);
        }

        var polyg1 = new Polygon(new LinearRing(coord1.ToArray()));
        
        var coord2 = pol2.Vertices.Select(point => new Coordinate()
        {
            X = point.X,
            Y = point.Y
        }).ToList();

        if (!coord2.Last().Equals(coord2[0]))
        {
            coord2.Add(coord2[0]);
        }

        var polyg2 = new Polygon(new LinearRing(coord2.ToArray()));
        // NetTopologySuite computes the area of `pol1` not covered by `pol2`. Only X and Y of each
        // vertex are used.
        var difference = polyg1.Difference(polyg2);
        // A result of several separate pieces keeps its largest piece, so the vertices form one outline.
        if (difference is GeometryCollection pieces && pieces.NumGeometries > 0)
            difference = pieces.Geometries.OrderByDescending(g => g.Area).First();

        // Results with three or fewer coordinates are returned as an empty polygon. Distinct also
        // drops the ring's closing point.
        if (difference.Coordinates.Length > 3)
        {
            var pts = 
                difference.Coordinates.Select(coordinate => new Vector3(coordinate.X, coordinate.Y, 0)).ToList().Distinct().ToList().GetSimplifiedPolygon();

            // The output is reordered when needed so that `ArePointsClockWise` holds for it.
            if (!pts.ArePointsClockWise())
            {
                pts.Reverse();
            }

            return new Domain.Models.Polygon(pts);
        }
        return new Domain.Models.Polygon();
    }

    public static Domain.Models.Polygon GetIntersection(this Domain.Models.Polygon pol1, Domain.Models.Polygon pol2)
    {
        var coord1 = pol1.Vertices.Select(point => new Coordinate()
        {
            X = point.X,
            Y = point.Y
        }).ToList();

        if (!coord1.Last().Equals(coord1[0]))
        {
            coord1.Add(coord1[0]);
        }

        var polyg1 = new Polygon(new LinearRing(coord1.ToArray()));

        var coord2 = pol2.Vertices.Select(point => new Coordinate()
        {
            X = point.X,
            Y = point.Y
        }).ToList();

        if (!coord2.Last().Equals(coord2[0]))
        {
            coord2.Add(coord2[0]);
        }

        var polyg2 = new Polygon(new LinearRing(coord2.ToArray()));
        // Same pipeline as `GetDifference` but with the overlap of the two outlines. The result is
        // named `difference` though it holds an intersection.
        var difference = polyg1.Intersection(polyg2);
        // A result of several separate pieces keeps its largest piece, so the vertices form one outline.
        if (difference is GeometryCollection pieces && pieces.NumGeometries > 0)
            difference = pieces.Geometries.OrderByDescending(g => g.Area).First();

        // As in `GetDifference`, three or fewer coordinates produce an empty polygon, and the kept
        // piece is returned clockwise.
        if (difference.Coordinates.Length > 3)
        {
            var pts =
                difference.Coordinates.Select(coordinate => new Vector3(coordinate.X, coordinate.Y, 0)).ToList().Distinct().ToList().GetSimplifiedPolygon();
            
            if (!pts.ArePointsClockWise())
            {
                pts.Reverse();
            }
            return new Domain.Models.Polygon(pts);
        }
        return new Domain.Models.Polygon();
    }

    public static Vector3 ClosestPointTo(this LineSegment3 ls, Vector3 point, bool mustBeOnSegment)
    {
        // c is the dot product of the offset from the start with `Direction()`. When
        // `mustBeOnSegment` is set, c is clamped between 0 and `Length()`, so the point stays
        // between the end points.
        var c = ((point - ls.StartPoint)).DotProduct(ls.Direction());

        if (mustBeOnSegment)
        {
            if (c < 0)
            {
                c = 0;
            }

            var length = ls.Length();
            if (c > length)
            {
                c = length;
            }
        }

        // The offset has Z = 0, so the result keeps the Z of the start point.
        var k = new Vector3(ls.Direction().X * c, ls.Direction().Y * c, 0);
         
        return ls.StartPoint + k;
    }

    public static double AngleBetween(this LineSegment3 ls1, LineSegment3 ls2, bool inRad = true)
    {
        // `ls2`'s end is shifted by the offset that would move its start onto `ls1`'s end. Both
        // directions can then be measured from that shared corner.
        if (!ls2.StartPoint.Equals(ls1.EndPoint))
        {
            ls2.EndPoint += ls1.EndPoint - ls2.StartPoint;
        }

        var coordinateO = new Coordinate();
        coordinateO.X = ls1.StartPoint.X;
        coordinateO.Y = ls1.StartPoint.Y;

        var coordinateA = new Coordinate()
        {
            X = ls1.EndPoint.X,
            Y = ls1.EndPoint.Y
        };

        var coordinateB = new Coordinate()
        {
            X = ls2.EndPoint.X,
            Y = ls2.EndPoint.Y
        };

        // The angle is measured at `ls1`'s end, between the ray back to `ls1`'s start and the ray
        // to `ls2`'s shifted end. It is unoriented, in radians from 0 to π.
        var rslt = AngleUtility.AngleBetween(coordinateO, coordinateA, coordinateB);
        if (inRad) return rslt;
        return AngleUtility.ToDegrees(rslt);
    }

    public static bool LineIntersects(this LineSegment3 seg1, LineSegment3 seg2, ref Vector3 intersection)
    {
        // For parallel segments, a shared point is reported only when one of `seg2`'s end points
        // lies on `seg1` (within 1e-7). Otherwise control falls through to the line test below.
        if (seg1.IsParallelTo(ref seg2, 1e-7))
        {
            if (seg1.Intersects(seg2.StartPoint, 1e-7))
            {
                intersection = seg2.StartPoint;
                return true;
            }
            if (seg1.Intersects(seg2.EndPoint, 1e-7))
            {
                intersection = seg2.EndPoint;
                return true;
            }
        }

        var l1 = new Line2(seg1.StartPoint.ToVector2(), seg1.EndPoint.ToVector2());
        var l2 = new Line2(seg2.StartPoint.ToVector2(), seg2.EndPoint.ToVector2());

        // Falls back to the intersection of lines built from the 2D projections, with Z = 0.
        // `intersection` is written only when true is returned.
        var newIntersection = l1.IntersectWith(l2);
        if (newIntersection != null)
        {
            intersection = new Vector3(newIntersection.Value.X, newIntersection.Value.Y, 0);
            return true;
        }

        return false;
    }

    public static bool IsOnSegment(this LineSegment3 segment, Vector3 point, double tolerance = 0.001)
    {
        // Drops Z and delegates to `LineSegment2.IsOnSegment`.
        var seg = new LineSegment2(segment.StartPoint.ToVector2(), segment.EndPoint.ToVector2());
        var pt = point.ToVector2();
        return seg.IsOnSegment(pt);
    }

    /// <summary>
    /// Returns the first index whose point is approximately equal to `point` within `tolerance`, or
    /// −1 when there is none.
    /// </summary>
    public static int FindIndex(this List<Vector3> pointList, Vector3 point, double tolerance)
    {
        for (int i = 0; i < pointList.Count; i++)
        {
            if (pointList[i].ApproximatelyEquals(point, tolerance))
            {
                return i;
            }
        }

        return -1;
    }

    public static Vector3 FindVectorWithSpecifiedAngle(this Vector3 vector, double angle)
    {
        // Standard 2D rotation, counter-clockwise by `angle` radians. For example, (1,0) rotated
        // by π/2 gives (0,1). The input's Z is discarded.
        var x = vector[0] * System.Math.Cos(angle) - vector[1] * System.Math.Sin(angle);
        var y = vector[0] * System.Math.Sin(angle) + vector[1] * System.Math.Cos(angle);

        return new Vector3(x, y, 0);
    }

    public static bool isPointInside(this Domain.Models.Polygon polygon, Vector3 point)
    {
        var coordinates = polygon.Vertices.Select(p => new Coordinate() { X = p.X, Y = p.Y }).ToList();

        if (!coordinates.Last().Equals(coordinates[0]))
        {
            coordinates.Add(coordinates[0]);
        }

        var polyg = new Polygon(new LinearRing(coordinates.ToArray()));
        var point2 = new NetTopologySuite.Geometries.Point(new Coordinate() { X = point.X, Y = point.Y });
        // `Covers` also accepts points lying exactly on the outline, not just those strictly
        // inside it.
        return polyg.Covers(point2);
    }

    public static List<Vector3> DistinctPoints(this List<Vector3> vectors)
    {
        // An empty list is returned as the same instance rather than a copy.
        if (vectors.Count == 0) return vectors;

        List<Vector3> rslt = new List<Vector3>() { vectors.First() };
        // Each point is compared with the point just before it in the input, not with the last
        // kept one, under a 0.1 tolerance. The first point is always kept. The loop stops before
        // the last index, so the modulo never wraps.
        for(int i = 0; i < vectors.Count - 1; i++)
        {
            if (!vectors[i].ApproximatelyEquals(vectors[(i + 1) % vectors.Count], 0.1))
            {
                rslt.Add(vectors[(i + 1) % vectors.Count]);
            }
        }

        return rslt;
    }
}
