namespace BelviLix.AutoDesign.Domain.Common.Extensions;

using BelviLix.AutoDesign.Domain.Common.Models;
using BelviLix.AutoDesign.Math.Extensions;
using BelviLix.AutoDesign.Math.Interfaces.Geometry;
using BelviLix.AutoDesign.Math.Interfaces.Models;
using BelviLix.AutoDesign.Math.Models;
using MathNet.Spatial.Euclidean;
using NetTopologySuite.Algorithm;
using NetTopologySuite.Geometries;
using NetTopologySuite.Geometries.Utilities;
using NetTopologySuite.Operation.Buffer;
using NetTopologySuite.Operation.Polygonize;
using Math = System.Math;
using MEModels = BelviLix.AutoDesign.Models.Data.Numerics;
using Polygon = NetTopologySuite.Geometries.Polygon;
using BelviLix.AutoDesign.Models.Extensions.Data.Numerics;
using Vector2Extensions = BelviLix.AutoDesign.Models.Extensions.Data.Numerics.Vector2Extensions;
using Vector3Extensions = BelviLix.AutoDesign.Models.Extensions.Data.Numerics.Vector3Extensions;

/// <summary>
/// Extensions to the Geometry interfaces as well as creation of the geometry module specific models
/// </summary>
public static class GeometryExtensions
{
    /// <summary>
    /// Assumes the room is in XY plane at some elevation
    /// </summary>
    /// <param name="roomPolygon2D"></param>
    /// <param name="normalized">If true return min coordinate is zero, aka normalized</param>
    /// <returns></returns>
    public static (Vector3 minPoint, Vector3 maxPoint) GetBoundingRect(this IPolygon3 roomPolygon2D, bool normalized = false)
    {
        double minX = roomPolygon2D.Vertices.MinBy(v => v.X).X;
        double maxX = roomPolygon2D.Vertices.MaxBy(v => v.X).X;
        double minY = roomPolygon2D.Vertices.MinBy(v => v.Y).Y;
        double maxY = roomPolygon2D.Vertices.MaxBy(v => v.Y).Y;
        double minZ = roomPolygon2D.Vertices.MinBy(v => v.Z).Z;
        double maxZ = roomPolygon2D.Vertices.MaxBy(v => v.Z).Z;

        if (normalized)
        {
            // Normalizing shifts the minimum to the origin, so max becomes the extent. Example: X
            // from 3 to 7 gives 0 and 4.
            maxX -= minX;
            minX = 0;

            maxY -= minY;
            minY = 0;

            maxZ -= minZ;
            minZ = 0;
        }

        return (new Vector3(minX, minY, minZ), new Vector3(maxX, maxY, maxZ));
    }

    /// <summary>
    /// Convert to 2D line (remove elevation)
    /// </summary>
    /// <param name="line">Is a 3D line in 2D</param>
    /// <returns></returns>
    public static MathNet.Spatial.Euclidean.Line2D ToLine2D(this LineSegment3 line)
    {
        return new MathNet.Spatial.Euclidean.Line2D(line.StartPoint.To2D().ToPoint2D(), line.EndPoint.To2D().ToPoint2D());
    }

    /// <summary>
    /// For a planar polygon, the points must all be coplanar
    /// </summary>
    /// <param name="thisPoly"></param>
    /// <param name="a0"></param>
    /// <param name="a1"></param>
    /// <param name="disAwayFromSurface"></param>
    /// <returns></returns>
    public static Vector3 GetRandomPointOnLocalBoundingBoxSurface(this IPolygon3 thisPoly, double a0, double a1, double disAwayFromSurface = 0)
    {
        var (min, max) = thisPoly.GetBoundingRect(false);

        var w = max.X - min.X;
        var l = max.Y - min.Y;
        var h = max.Z - min.Z;

        var randoPoint = new Vector3();
        // A zero-height box is a horizontal face, so a0 and a1 span X and Y; the other cases pick
        // the flat axis in the same way.
        if (h == 0)
        {
            // The offset direction follows the sign of the face coordinate, so a face at zero gets
            // no offset.
            randoPoint = new Vector3(a0 * w + min.X, a1 * l + min.Y, min.Z + Math.Sign(min.Z) * disAwayFromSurface);

        }
        else if (l == 0)
        {
            randoPoint = new Vector3(a0 * w + min.X, min.Y + Math.Sign(min.Y) * disAwayFromSurface, a1 * h + min.Z);
        }
        else
        {
            // This branch is used for any non-flat box, not only ones flat in X, so the point is
            // always placed on the min-X face.
            randoPoint = new Vector3(min.X + Math.Sign(min.X) * disAwayFromSurface, a0 * l + min.Y, a1 * h + min.Z);
        }
        return randoPoint;
    }

    /// <summary>
    /// Creats Polyline out of IPolygon3
    /// </summary>
    /// <param name="thisPoly"></param>
    /// <returns></returns>
    public static PolyLine3 ToPolyLine3(this IPolygon3 thisPoly)
    {
        return new PolyLine3(thisPoly.Vertices.Select((v) => { return new Vector3(v.X, v.Y, v.Z); }).ToList(), true);
    }

    /// <summary>
    /// Converts a polygon into a closed NetTopologySuite polygon with the requested orientation
    /// </summary>
    /// <param name="polygon"></param>
    /// <param name="inClockwise"></param>
    /// <returns></returns>
    private static Polygon GetToPoGeom(IPolygon3 polygon, bool inClockwise)
    {
        bool isClockwise = ListExtensions.ArePointsClockWise(polygon.Vertices.ToList());

        var coordinates = polygon.Vertices.Select((v) => { return new Coordinate(v.X, v.Y); }).ToList();

        // Match the requested orientation
        if (isClockwise != inClockwise)
            coordinates.Reverse();

        // Add a repeating last point if it doesn't exist
        if (coordinates.First().Distance(coordinates.Last()) > 0.001)
            coordinates.Add(coordinates.First());

        return new Polygon(new LinearRing(coordinates.ToArray()));
    }

    /// <summary>
    /// Return the distance between two polygons
    /// </summary>
    /// <param name="thisPoly"></param>
    /// <param name="otherPoly"></param>
    /// <returns></returns>
    public static double GetDistance(this IPolygon3 thisPoly, IPolygon3 otherPoly)
    {
        // Getting the clocwise information about two polygon
        bool isClockwise = thisPoly.Vertices.ToList().ArePointsClockWise();

        var polygon1 = GetToPoGeom(thisPoly, isClockwise);
        var polygon2 = GetToPoGeom(otherPoly, isClockwise);

        // Return the distance
        return polygon1.Distance(polygon2);
    }

    /// <summary>
    /// Return the distance between a polygon and a line
    /// </summary>
    /// <param name="thisPoly"></param>
    /// <param name="line"></param>
    /// <returns></returns>
    public static double GetDistance(this IPolygon3 thisPoly, LineSegment3 line)
    {
        // Getting the clocwise information of polygon
        bool isClockwise = thisPoly.Vertices.ToList().ArePointsClockWise();

        var polygon = GetToPoGeom(thisPoly, isClockwise);

        var line1 = new LineString(new Coordinate[]{ new Coordinate(line.StartPoint.X, line.StartPoint.Y),
                                                    new Coordinate(line.EndPoint.X, line.EndPoint.Y) });
       
        // Return the distance
        return polygon.Distance(line1);
    }

    /// <summary>
    /// Polygon intersection test
    /// </summary>
    /// <param name="thisPoly"></param>
    /// <param name="otherPoly"></param>
    /// <returns></returns>
    public static bool Intersects(this IPolygon3 thisPoly, IPolygon3 otherPoly)
    {
        // Getting the clocwise information about two polygons
        bool isClockwise = thisPoly.Vertices.ToList().ArePointsClockWise();

        var polygon1 = GetToPoGeom(thisPoly, isClockwise);
        var polygon2 = GetToPoGeom(otherPoly, isClockwise);

        return polygon1.Intersects(polygon2);
    }

    /// <summary>
    /// Polygon minus another polygon yields minus new polygons
    /// </summary>
    /// <param name="thisPoly">Polygon to be minused</param>
    /// <param name="otherPoly">Poly to intesect</param>
    /// <returns></returns>
    public static List<Models.Polygon> Subtract(this IPolygon3 thisPoly, IPolygon3 otherPoly)
    {
        // Getting the common zee
        var commonZ = thisPoly.Vertices.First().Z;

        var originalCoordinates = thisPoly.Vertices.Select((v) => { return new Coordinate(v.X, v.Y); }).ToList();

        try
        {
            // Getting the clocwise information about two polygon
            bool isClockwise = thisPoly.Vertices.ToList().ArePointsClockWise();

            var polygon1 = GetToPoGeom(thisPoly, isClockwise);
            var polygon2 = GetToPoGeom(otherPoly, isClockwise);

            // Disjoint inputs skip the difference and return the first polygon as given, in its
            // original order and without the closing check done below.
            if (!polygon1.Intersects(polygon2))
            {
                return new List<Models.Polygon>() { new Models.Polygon(originalCoordinates.Select((c) => { return new Vector3(c.X, c.Y, commonZ); }).ToList()) };
            }

            var difference = polygon1.Difference(polygon2);

            var newPolygons = new List<Models.Polygon>();

            // Iterate through the result geometry
            for (int i = 0; i < difference.NumGeometries; i++)
            {
                var currentGeom = difference.GetGeometryN(i);
                // Each part's coordinates include any hole rings after the shell, so a part with
                // holes becomes one flat vertex list.
                var currentGeomVectors = currentGeom.Coordinates.Select((c) => { return new Vector3(c.X, c.Y, commonZ); }).ToList();

                // Check if the coordinates repeat themselves or not.
                if (currentGeomVectors.First().Distance(currentGeomVectors.Last()) <= 0.001)
                {
                    currentGeomVectors.RemoveAt(currentGeomVectors.Count - 1);
                }

                // Match the original orientation
                if (isClockwise != ListExtensions.ArePointsClockWise(currentGeomVectors))
                {
                    currentGeomVectors.Reverse();
                }

                newPolygons.Add(new Models.Polygon(currentGeomVectors));
            }
            return newPolygons;
        }
        catch (Exception)
        {
            return new List<Models.Polygon>() { new Models.Polygon(originalCoordinates.Select((c) => { return new Vector3(c.X, c.Y, commonZ); }).ToList()) };
        }
    }

    /// <summary>
    /// This geometry method will find a best fit square that covers the polygon. Then rotated it into 0 and then find a polygon in the rotated coord system
    /// </summary>
    /// <param name="thisPoly"></param>
    /// <returns></returns>
    public static (PolygonGeometry, Vector3, double) GetZeroRotationPolygon(this IPolygon3 thisPoly)
    {
        var poly = new Models.Polygon(thisPoly.Vertices);
        // Find the longest polygon edge
        // Sets the angle to the direction of that edge (0 is the x+ direction in pol coords)
        var biggestLine = poly.ToPolygon2D().Edges.MaxBy(elem => elem.Length);
        // Angle of the longest edge in degrees, in -180..180. Example: direction (0,1) gives 90.
        var maxAngleBetweenSegments = Math.Atan2(biggestLine.Direction.Y, biggestLine.Direction.X) * (180.0 / Math.PI);

        var (min, max) = poly.GetBoundingRect();

        // The rotation centre is the bounding-box centre, not the vertex centroid.
        var centreX = (min.X + max.X) / 2;
        var centreY = (min.Y + max.Y) / 2;

        return (PolygonGeometry.FromWorldPolygon(poly, new Double3(centreX,centreY,0), maxAngleBetweenSegments), new Vector3(centreX,centreY,0), maxAngleBetweenSegments);

    }

    /// <summary>
    /// Creates union of polygons
    /// </summary>
    /// <param name="thisPoly"></param>
    /// <param name="otherPoly"></param>
    /// <returns>Unioned polygon</returns>
    public static Models.Polygon Union(this IPolygon3 thisPoly, IPolygon3 otherPoly)
    {
        // Getting the common zee

        var commonZ = thisPoly.Vertices.First().Z;

        var fallbackReturn = thisPoly.Vertices.Select((c) => { return new Vector3(c.X, c.Y, commonZ); }).ToList();

        try
        {

            // Getting the clocwise information about two polygon
            bool isClockwise = thisPoly.Vertices.ToList().ArePointsClockWise();

            var polygon1 = GetToPoGeom(thisPoly, isClockwise);
            var polygon2 = GetToPoGeom(otherPoly, isClockwise);

            var union = polygon1.Union(polygon2);

            // A union that is not a single polygon cannot be returned as one polygon
            if (union is not Polygon unionPolygon)
                return new Models.Polygon(fallbackReturn);

            // Creating the outer ring of the union as vector3
            var newUnion = unionPolygon.ExteriorRing.Coordinates.Select((c) => { return new Vector3(c.X, c.Y, commonZ); }).ToList();

            // Check whether last one is the duplicate of the first one or not.
            if (newUnion.First().Distance(newUnion.Last()) <= 0.001)
                newUnion.RemoveAt(newUnion.Count - 1);

            // Check the orientation of the result union and original polygon
            if (isClockwise != ListExtensions.ArePointsClockWise(newUnion))
                newUnion.Reverse();

            return new Models.Polygon(newUnion);
        }
        catch (Exception)
        {
            return new Models.Polygon(fallbackReturn);
        }
    }

    /// <summary>
    /// Conversion from a Models.Polygon to a MathNet Polygon2D. 
    /// </summary>
    /// <param name="poly"></param>
    /// <returns></returns>
    public static Polygon2D ToPolygon2D(this Models.Polygon poly)
    {
        return new Polygon2D(poly.Vertices.Select(v => new Point2D(v.X, v.Y)));
    }

    /// <summary>
    /// Conversion from a Models.Polygon to a closed PolyLine3. 
    /// </summary>
    /// <param name="poly"></param>
    /// <returns></returns>
    public static PolyLine3 ToPolygon3D(this Models.Polygon poly)
    {
        return new PolyLine3(poly.Vertices.Select(v => new Vector3(v.X, v.Y, v.Z)).ToList(), true);
    }

    /// <summary>
    /// Conversion from a numerics Polygon2 to Models.Polygon. 
    /// </summary>
    /// <param name="poly"></param>
    /// <returns></returns>
    public static Models.Polygon ToPolygon(this MEModels.Polygon2 poly)
    {
        return new Models.Polygon(poly.Vertices.Select(v => v.ToPoint2D()));
    }

    /// <summary>
    /// Conversion from MEModels.LineSegment to LineSegment3
    /// </summary>
    /// <param name="seg"></param>
    /// <returns></returns>
    public static LineSegment3 ToLineSegment3(this MEModels.LineSegment2 seg)
    {
        return new LineSegment3(ToVector3(seg.Start), ToVector3(seg.End));
    }

    /// <summary>
    /// Conversion from MEModels.Vector2 to Vector3
    /// </summary>
    /// <param name="vec"></param>
    /// <returns></returns>
    public static Vector3 ToVector3(this MEModels.Vector2 vec)
    {
        return new Vector3(vec.X, vec.Y, 0);
    }

    // Determine the closest point on a polygon edge to a given point
    public static Vector3 GetClosestPointOnPolygon(this PolyLine3 polygon, Vector3 tP, out LineSegment3 closestEdge)
    {
        closestEdge = (polygon.Edges.OrderBy(edge => edge.ClosestPoint(tP).DistanceTo(tP))).First();
        return closestEdge.ClosestPoint(tP);
    }
    public static Vector3 GetFurthestPointOnPolygon(this List<Vector3> polygon, Vector3 tP, out double furthestDistance)
    {
        var furthestPoint = polygon.OrderByDescending(v => v.DistanceTo(tP)).First();
        furthestDistance = furthestPoint.DistanceTo(tP);

        return furthestPoint;
    }
    public static Point2D GetClosestPointOnPolygon(this Polygon2D polygon, Point2D tP)
    {
        return (polygon.Edges.OrderBy(edge => edge.ClosestPointTo(tP).DistanceTo(tP)).First()).ClosestPointTo(tP);
    }
    public static Point2D GetClosestPointOnPolygon(this Polygon2D polygon, Point2D tP, out LineSegment2D closestEdge)
    {
        closestEdge = (polygon.Edges.OrderBy(edge => edge.ClosestPointTo(tP).DistanceTo(tP))).First();
        return closestEdge.ClosestPointTo(tP);
    }
    public static Point2D GetClosestPointOnPolygon(this Models.Polygon polygon, Point2D tP)
    {
        return GetClosestPointOnPolygon(polygon.ToPolygon2D(), tP);
    }
    public static Point2D? GetClosestPointOnPolygon(Point2D[] polygon, Point2D tP)
    {
        // Duplicate points are removed first, so a closed ring with a repeated endpoint still
        // counts its distinct vertices.
        var thisPol = polygon.Distinct().ToList();
        if (thisPol.Count >= 3)
            return GetClosestPointOnPolygon(new Models.Polygon(polygon), tP);

        if (thisPol.Count == 1)
            return thisPol[0];
        var minDis = double.MaxValue;

        Point2D? thisP = null;
        for (int i = 0; i < thisPol.Count; i++)
        {
            // With two distinct points this checks the same segment twice, going and returning,
            // which gives the same result.
            var cLine = new LineSegment2D(thisPol[i], (i + 1 < thisPol.Count) ? thisPol[i + 1] : thisPol[0]);
            var cPoint = cLine.ClosestPointTo(tP);
            var cDis = cPoint.DistanceTo(tP);
            if (cDis < minDis)
            {
                minDis = cDis;
                thisP = cPoint;
            }
        }
        return thisP;
    }

    public static Point2D ClosestPointOnEdges(this Polygon2D polygon, Point2D p)
    {
        // initialize min dist

        double min = float.MaxValue;

        // create a temporary vector

        Point2D v = new();

        List<LineSegment2D> polyLines = polygon.Edges.ToList();

        // iterate through edges

        for (int i = 0; i < polyLines.Count(); i++)
        {

            Point2D temp = polyLines[i].ClosestPointTo(p);

            // get the distance between the closest point
            // on the edge and the point p
            double dis = temp.DistanceTo(p);

            // find minimum distance
            if (dis < min)
            {

                min = dis;
                // closest point on the edges

                v = temp;
            }
        }

        return v;
    }

    /// <summary>
    /// Simple vector interpolation
    /// </summary>
    /// <param name="p0"></param>
    /// <param name="p1"></param>
    /// <param name="t0"></param>
    /// <returns></returns>
    public static Point2D GetInterPolatedPoint(this Point2D p0, Point2D p1, double t0)
    {
        return new Point2D(p0.X * (1 - t0) + p1.X * t0, (p0.Y * (1 - t0) + p1.Y * t0));
    }

    /// <summary>
    /// Simple vector interpolation
    /// </summary>
    /// <param name="p0"></param>
    /// <param name="p1"></param>
    /// <param name="t0"></param>
    /// <returns></returns>
    public static Vector3 GetInterPolatedPoint(this Vector3 p0, Vector3 p1, double t0)
    {
        return new Vector3(p0.X * (1 - t0) + p1.X * t0, (p0.Y * (1 - t0) + p1.Y * t0), p0.Z * (1 - t0) + p1.Z * t0);
    }

    /// <summary>
    /// Return the midpoint halfway from p1 to p2
    /// </summary>
    /// <param name="p1"></param>
    /// <param name="p2"></param>
    /// <returns></returns>
    public static Point2D GetMidPointTo(this Point2D p1, Point2D p2)
    {
        return new Point2D((p1.X + p2.X) / 2, (p1.Y + p2.Y) / 2);
    }

    /// <summary>
    /// Find all intersections with a list of lines, getting the intersection points
    /// </summary>
    /// <param name="line1"></param>
    /// <param name="lines"></param>
    /// <returns></returns>
    public static List<Point2D> IntersectionsWithListOfLines(this Line2D line1, List<Line2D> lines)
    {
        var intPoints = new List<Point2D>();
        // Do all the lines intersect and record it
        for (var i = 0; i < lines.Count; i++)
        {
            var thisIntersection = IntersectWithLine(line1, lines[i]);

            if (thisIntersection != null)
                intPoints.Add(thisIntersection.Value);
        }
        return intPoints;
    }

    /// <summary>
    /// Converting a line geometry to a 2D LINE
    /// </summary>
    /// <param name="lg"></param>
    /// <returns></returns>
    public static Line2D ToLine2D(this LineGeometry lg)
    {
        var sV = lg.StartPoint;
        var eV = lg.EndPoint;
        return new Line2D(sV.To2D().ToPoint2D(), eV.To2D().ToPoint2D());
    }

    /// <summary>
    /// Add scaling to polygons
    /// </summary>
    /// <param name="polygon"></param>
    /// <param name="scalingFactor"></param>
    /// <returns></returns>
    public static Models.Polygon Scale(this Models.Polygon polygon, double scalingFactor)
    {
        return new Models.Polygon(polygon.Vertices.Select(vertex => new Vector3(vertex.X * scalingFactor, vertex.Y * scalingFactor, vertex.Z * scalingFactor)));
    }

    public static Models.Polygon Scale(this Models.Polygon polygon, double scalingFactor, Vector3 referencePoint)
    {
        Vector3 centroid = polygon.GetCentroid();

        // Calculate the translation vector required to make the polygon concentric with the reference point
        // The scaled centroid is moved to the reference point
        Vector3 translationVector = referencePoint - centroid * (float)scalingFactor;

        // Scale the polygon and apply the translation
        return new Models.Polygon(polygon.Vertices.Select(vertex => new Vector3(
            vertex.X * scalingFactor + translationVector.X,
            vertex.Y * scalingFactor + translationVector.Y,
            vertex.Z * scalingFactor + translationVector.Z
        )));
    }

    /// <summary>
    /// Move the polygon in its local coordinate locations
    /// </summary>
    /// <param name="polygon"></param>
    /// <param name="deltaX"></param>
    /// <param name="deltaY"></param>
    /// <returns></returns>
    public static Models.Polygon Translate(this IPolygon2 polygon, double deltaX, double deltaY)
    {
        return new Models.Polygon(
            polygon.Vertices.Select(vertex => new Point2D(vertex.X + deltaX, vertex.Y + deltaY))
        );
    }

    /// <summary>
    /// Add buffering to polygons
    /// </summary>
    /// <param name="polygon"></param>
    /// <param name="margin"></param>
    /// <returns></returns>
    public static Models.Polygon GetBuffered(this IPolygon3 polygon, double margin)
    {
        var commonZee = polygon.Vertices.First().Z;

        // Recording the original clockwise information
        var isClockwise = ListExtensions.ArePointsClockWise(polygon.Vertices.ToList());

        var polVectorsNet = polygon.Vertices.Select((v) => { return new Coordinate(v.X, v.Y); }).ToList();

        //Add a repeating last point if it doesn't exist.
        //No harm in doing it even if they exist.
        if ((polVectorsNet.First().Distance(polVectorsNet.Last()) > 0.001))
            polVectorsNet.Add(polVectorsNet.First());

        var inputPolygon = new Polygon(new LinearRing(polVectorsNet.ToArray()));

        double distance = margin;

        Geometry outputGeometry = inputPolygon.Buffer(
            distance,
            new BufferParameters { JoinStyle = NetTopologySuite.Operation.Buffer.JoinStyle.Mitre }
        );

        // If the buffer resulted in an empty geometry, return the original polygon
        if (outputGeometry.Coordinates.Count() == 0)
        {
            outputGeometry = inputPolygon;
        }

        // Keep the outer ring of the largest part when the buffer has several parts
        var outputPolygon = (Polygon)Enumerable.Range(0, outputGeometry.NumGeometries).Select(i => outputGeometry.GetGeometryN(i)).MaxBy(g => g.Area);

        // Convert the NetTopologySuite points to V3
        var newPolPoints = outputPolygon.ExteriorRing.Coordinates.Select(c => new Vector3(c.X, c.Y, commonZee)).ToList();

        //Remove the repeating last point if it exists.
        if ((newPolPoints.First().Distance(newPolPoints.Last()) <= 0.001))
            newPolPoints.RemoveAt(newPolPoints.Count() - 1);

        // Match the orientation of the original polygon
        if (isClockwise != ListExtensions.ArePointsClockWise(newPolPoints))
            newPolPoints.Reverse();

        return new Models.Polygon(newPolPoints);
    }

    /// <summary>
    /// Given a list of polygons find the AABB aligned minimum size of containment polygon.
    /// </summary>
    /// <param name="polygons"></param>
    /// <returns></returns>
    public static Models.Polygon multiPolyBoundingBox(this List<Models.Polygon> polygons)
    {
        // Initialize variables to store the smallest and largest X and Y coordinates
        var boundMinX = double.MaxValue;
        // With no polygons these sentinel values stay in place and the box comes out inverted at
        // the extreme double values.
        var boundMaxX = double.MinValue;
        var boundMinY = double.MaxValue;
        var boundMaxY = double.MinValue;

        // Iterate through the list of polygons
        foreach (Models.Polygon polygon in polygons)
        {
            // Iterate through the vertices of the polygon
            foreach (IVector3<double> geo in polygon.Vertices)
            {
                // Update the smallest and largest X and Y coordinates
                if (geo.X < boundMinX) boundMinX = geo.X;
                if (geo.X > boundMaxX) boundMaxX = geo.X;
                if (geo.Y < boundMinY) boundMinY = geo.Y;
                if (geo.Y > boundMaxY) boundMaxY = geo.Y;
            }
        }

        var polyMinMin = new Point2D(boundMinX, boundMinY);
        var polyMaxMin = new Point2D(boundMaxX, boundMinY);
        var polyMaxMax = new Point2D(boundMaxX, boundMaxY);
        var polyMinMax = new Point2D(boundMinX, boundMaxY);

        return new Models.Polygon(new List<Point2D> { polyMinMin, polyMaxMin, polyMaxMax, polyMinMax });
    }

    /// <summary>
    /// Just copying something to something for consistanty
    /// </summary>
    /// <param name="d3"></param>
    /// <param name="d3From"></param>
    public static void CopyFrom(IDouble3 d3, IDouble3 d3From)
    {
        CopyFrom((IDoubleVector)d3, (IDoubleVector)d3From);
    }

    /// <summary>
    /// Just copying something to something for consistanty
    /// </summary>
    /// <param name="d3v"></param>
    /// <param name="d3vOther"></param>
    /// <exception cref="ArgumentNullException"></exception>
    /// <exception cref="ArgumentException"></exception>
    public static void CopyFrom(this IDoubleVector d3v, IDoubleVector d3vOther)
    {
        if (d3vOther == null)
            throw new ArgumentNullException(nameof(d3vOther));

        // Dimensions must match; each component is copied by index into the target vector.
        if (d3vOther.Dimensions != d3v.Dimensions)
            throw new ArgumentException("Cannot copy from vector with different dimensions", nameof(d3vOther));

        for (int i = 0; i < d3v.Dimensions; ++i)
            d3v[i] = d3vOther[i];
    }

    /// <summary>
    /// Returns the intersection point of two 2D lines. Returns null if the lines are parallel
    /// Intersection points must lie between both line segments
    /// </summary>
    /// <param name="line1"></param>
    /// <param name="line2"></param>
    /// <returns>
    /// Returns null if the lines are parallel or the intersection point does not fall on both segments   
    /// </returns>
    public static Point2D? IntersectWithLine(this Line2D line1, Line2D line2, bool includeEndPoints = false)
    {
        // Segments shorter than 0.01 are treated as having no direction and never intersect.
        if (line1.StartPoint.DistanceTo(line1.EndPoint) < 0.01f)
            return null;
        if (line2.StartPoint.DistanceTo(line2.EndPoint) < 0.01f)
            return null;

        // Intersect the Math.Net 2D lines
        Point2D? intPoint = line1.IntersectWith(line2);

        // if the lines intersect
        if (intPoint.HasValue)
        {
            bool intersects = true;
            Point2D loc = intPoint.Value;

            float[] line1XRange = { (float)Math.Min(line1.StartPoint.X, line1.EndPoint.X) - 0.01f, (float)Math.Max(line1.StartPoint.X, line1.EndPoint.X) + 0.01f };
            float[] line1YRange = { (float)Math.Min(line1.StartPoint.Y, line1.EndPoint.Y) - 0.01f, (float)Math.Max(line1.StartPoint.Y, line1.EndPoint.Y) + 0.01f };

            float[] line2XRange = { (float)Math.Min(line2.StartPoint.X, line2.EndPoint.X) - 0.01f, (float)Math.Max(line2.StartPoint.X, line2.EndPoint.X) + 0.01f };
            float[] line2YRange = { (float)Math.Min(line2.StartPoint.Y, line2.EndPoint.Y) - 0.01f, (float)Math.Max(line2.StartPoint.Y, line2.EndPoint.Y) + 0.01f };

            //Only check this if end points are to be excluded
            if (!includeEndPoints)
            {
                if ((loc.DistanceTo(line1.StartPoint) < 0.01f) || (loc.DistanceTo(line1.EndPoint) < 0.01f))
                    intersects = false;
            }
            // The intersection point must fall on each line segment
            if (loc.X < line1XRange[0] || loc.X > line1XRange[1] ||
                loc.Y < line1YRange[0] || loc.Y > line1YRange[1])
                intersects = false;

            if (loc.X < line2XRange[0] || loc.X > line2XRange[1] ||
                loc.Y < line2YRange[0] || loc.Y > line2YRange[1])
                intersects = false;

            if (intersects)
            {
                return (loc);
            }
        }

        return null;
    }

    /// <summary>
    /// Used to find intersection with various lines, returning all points of intersection. 
    /// </summary>
    /// <param name="line"></param>
    /// <param name="polygon"></param>
    /// <returns></returns>
    public static List<Point2D> IntersectWithPolygon(this Line2D line, Polygon2D polygon, bool includeEndPoints = false)
    {
        var points = new List<Point2D>();

        // Repeated vertices give zero-length edges, so such polygons are rejected entirely and
        // return no points.
        if (polygon.Vertices.Distinct().Count() != polygon.Vertices.Count())
        {
            return points;
        }
        polygon.Edges.ToList().ForEach((l) =>
        {
            var res = line.IntersectWithLine(new Line2D(l.StartPoint, l.EndPoint),includeEndPoints);
            if (res.HasValue)
                points.Add(res.Value);
        });

        return points;
    }

    /// <summary>
    /// Used to determine if two segment rectangles intersect, performed before other operations in order to ensure increased run time efficiency
    /// .. will return false if segments are parallel to each other
    /// </summary>
    public static bool CheckIntersectWithLineSegment(this LineSegment2D segment1, LineSegment2D segment2)
    {
        // 1. Check if bounding rectangles of line segments intersect (quick rejection test)
        if (!segment1.DoesBoundingRectanglesIntersect(segment2))
        {
            return false; // No intersection if bounding rectangles don't intersect
        }

        // 2. Calculate cross products and sign of intersection
        Vector2D v1 = segment1.EndPoint - segment1.StartPoint;
        Vector2D v2 = segment2.EndPoint - segment2.StartPoint;
        Vector2D v1_to_p4 = segment2.StartPoint - segment1.StartPoint;
        Vector2D v1_to_p3 = segment2.EndPoint - segment1.StartPoint;
        Vector2D v2_to_p1 = segment1.StartPoint - segment2.StartPoint;
        Vector2D v2_to_p2 = segment1.EndPoint - segment2.StartPoint;

        // 3. Check for intersection using cross products and sign comparisons
        // The intersection only happens iff each line intersects the other line once and once only.
        return (v1.CrossProduct(v1_to_p4) * v1.CrossProduct(v1_to_p3) < 0 && v2.CrossProduct(v2_to_p1) * v2.CrossProduct(v2_to_p2) < 0);
    }

    public static bool DoesBoundingRectanglesIntersect(this LineSegment2D segment1, LineSegment2D segment2)
    {
        // Get bounding rectangle coordinates (minX, maxX, minY, maxY)
        double segment1MaxX = Math.Max(segment1.StartPoint.X, segment1.EndPoint.X);
        double segment1MinX = Math.Min(segment1.StartPoint.X, segment1.EndPoint.X);
        double segment1MaxY = Math.Max(segment1.StartPoint.Y, segment1.EndPoint.Y);
        double segment1MinY = Math.Min(segment1.StartPoint.Y, segment1.EndPoint.Y);
        double segment2MaxX = Math.Max(segment2.StartPoint.X, segment2.EndPoint.X);
        double segment2MinX = Math.Min(segment2.StartPoint.X, segment2.EndPoint.X);
        double segment2MaxY = Math.Max(segment2.StartPoint.Y, segment2.EndPoint.Y);
        double segment2MinY = Math.Min(segment2.StartPoint.Y, segment2.EndPoint.Y);

        // Check if bounding rectangles intersect
        return (segment1MaxX >= segment2MinX &&
                segment1MinX <= segment2MaxX &&
                segment1MaxY >= segment2MinY &&
                segment1MinY <= segment2MaxY);
    }

    public static Point2D? FindIntersection(this LineSegment2D line1, LineSegment2D line2)
    {

        // Calculate direction vectors
        Vector2D v1 = line1.EndPoint - line1.StartPoint;
        Vector2D v2 = line2.EndPoint - line2.StartPoint;

        // Check for parallelism
        double denominator = -v1.X * v2.Y + v2.X * v1.Y;
        if (Math.Abs(denominator) < 0.000001)
        {
            return line1.OverlapPoints(line2); // Parallel segments likely don't intersect
        }

        // Calculate intersection point
        double t = ((line2.StartPoint.X - line1.StartPoint.X) * -v2.Y + (line2.StartPoint.Y - line1.StartPoint.Y) * v2.X) / denominator;
        double u = ((line2.StartPoint.Y - line1.StartPoint.Y) * v1.X - (line2.StartPoint.X - line1.StartPoint.X) * v1.Y) / denominator;

        if (0.0 <= t && t <= 1.0 && 0.0 <= u && u <= 1.0)
        {
            return line1.StartPoint + t * v1;
        }

        return null;
    }

    /// <summary>
    /// Check if a polygon is hit by a straight line if so is true, false otherwise.
    /// </summary>
    /// <param name="polygon"></param>
    /// <param name="line"></param>
    /// <returns></returns>
    public static bool IsLineHit(this Polygon2D polygon, Line2D line)
    {
        var points = polygon.Vertices.ToList();

        // Do all the lines intersect and record it
        // The points are treated as a polygon, assuming they are in order and have no duplicates
        var (intPoints, intPointIndices) = line.IntersectWithListOfPoints(points,true);
        ////If only one or two intersection happens, it means the line is hitting the polygon, but in case of two it is important that they are not the same endpoint which results in only a tangential hit
        if(intPoints.Count == 0)
        {
            return false;
        }
        if(intPoints.Count == 1)
        {
            return true;
        }
        if (intPoints.Count == 2)
        {

            ////Point 1 and 2 of the intersection are the same, i.e. only a endpoint intersection
            if(intPointIndices[0] == intPointIndices[1])
            {
                return false;
            }

            ////Both intersections at the same location is only a tangential hit
            if (intPoints[0].DistanceTo(intPoints[1]) < 0.01)
            {
                return false;
            }
        }
        return true;
    }

    /// <summary>
    /// Returns a tuple of the intersection points and corresponding line segment (index of first point)
    /// </summary>
    /// <param name="line"></param>
    /// <param name="points"></param>
    /// <returns></returns>
    public static (List<Point2D>, List<int>) IntersectWithListOfPoints(this Line2D line, List<Point2D> points, bool includeEndPoints = false)
    {
        var intPoints = new List<Point2D>();
        var intPointIndices = new List<int>();
        // Do all the lines intersect and record it
        var distinctPoints = points.Distinct().ToList();
        for (var i = 0; i < distinctPoints.Count; i++)
        {
            var lineSeg = new Line2D(distinctPoints[i], distinctPoints[(i + 1) % distinctPoints.Count]);
            var thisIntersection = IntersectWithLine(line, lineSeg, includeEndPoints);

            if (thisIntersection != null)
            {
                intPoints.Add(thisIntersection.Value);
                intPointIndices.Add(i);
            }
        }

        return (intPoints, intPointIndices);
    }

    private static Point2D? OverlapPoints(this LineSegment2D line1, LineSegment2D line2)
    {
        // Ensure line1 starts at the leftmost point
        line1 = line1.StartPoint.X < line1.EndPoint.X ? line1 : new LineSegment2D(line1.EndPoint, line1.StartPoint);
        line2 = line2.StartPoint.X < line2.EndPoint.X ? line2 : new LineSegment2D(line2.EndPoint, line2.StartPoint);

        // Calculate line coefficients
        double dx1 = line1.EndPoint.X - line1.StartPoint.X;
        double dy1 = line1.EndPoint.Y - line1.StartPoint.Y;
        double dx2 = line2.EndPoint.X - line2.StartPoint.X;
        double dy2 = line2.EndPoint.Y - line2.StartPoint.Y;

        // A vertical segment gives dx zero and an infinite slope, so vertical overlaps are
        // compared by X and Y range instead.
        if (dx1 == 0 || dx2 == 0)
        {
            if (Math.Abs(line1.StartPoint.X - line2.StartPoint.X) > 1e-6)
                return null; // No overlap
            double startY = Math.Max(Math.Min(line1.StartPoint.Y, line1.EndPoint.Y), Math.Min(line2.StartPoint.Y, line2.EndPoint.Y));
            double endY = Math.Min(Math.Max(line1.StartPoint.Y, line1.EndPoint.Y), Math.Max(line2.StartPoint.Y, line2.EndPoint.Y));
            return startY <= endY ? new Point2D(line1.StartPoint.X, startY) : (Point2D?)null;
        }

        double m1 = dy1 / dx1;
        double c1 = line1.StartPoint.Y - m1 * line1.StartPoint.X;

        double m2 = dy2 / dx2;
        double c2 = line2.StartPoint.Y - m2 * line2.StartPoint.X;

        // Check if they overlap
        if (Math.Abs(c1 - c2) > 1e-6)
        {
            return null; // No overlap
        }

        // Find the overlap region
        double startX = Math.Max(line1.StartPoint.X, line2.StartPoint.X);
        double endX = Math.Min(line1.EndPoint.X, line2.EndPoint.X);

        // The leftmost point of the shared X range is returned as a single representative overlap
        // point.
        if (startX <= endX)
        {
            double y = m1 * startX + c1;
            return new Point2D(startX, y);
        }
        return null;
    }

    /// <summary>
    /// Calculates the area of a polygon defined by a list of Vector3 vertices.
    /// Assumes the polygon is planar and its vertices are ordered (either clockwise or counter-clockwise).
    /// The calculation is performed in the XY plane (Z-coordinates are ignored).
    /// </summary>
    /// <param name="polygon">The polygon defined by a list of its vertices in 3D space.</param>
    /// <returns>The positive area of the polygon.</returns>
    public static double Area(this IPolygon3 polygon, double convertScale = 1)
    {
        if (polygon.Vertices == null || polygon.Vertices.Count() < 3)
        {
            throw new ArgumentException("Invalid polygon. It should have at least 3 vertices.");
        }

        double sum = 0;
        var verts = polygon.Vertices.ToList();
        for (int i = 0; i < verts.Count; i++)
        {
            IVector3<double> currentVertex = verts[i];
            IVector3<double> nextVertex = verts[(i + 1) % verts.Count]; // Wrap around to the first vertex

            sum += (currentVertex.X * nextVertex.Y) - (nextVertex.X * currentVertex.Y);
        }
        
        // The shoelace sum is twice the signed area. Dividing by convertScale squared changes
        // units; for example millimetre coordinates with scale 1000 give square metres.
        return (Math.Abs(sum) / 2.0) * 1.0 / Math.Pow(convertScale, 2);
    }

    /// <summary>
    /// Calculates the centroid (geometric center) of a given polygon.
    /// </summary>
    /// <param name="polygon">The polygon for which to calculate the centroid.</param>
    /// <returns>A Vector3 representing the 2D coordinates of the polygon's centroid (Z is always 0).</returns>
    /// <remarks>
    /// This method assumes the polygon is planar and its vertices are defined in 3D space.
    /// The centroid is calculated based on the XY coordinates of the vertices, and the Z-coordinate is set to 0.
    /// If the polygon has no vertices, the result is undefined.
    /// </remarks>
    public static Vector3 GetCentroid(this Models.Polygon polygon)
    {
        double sumX = 0;
        double sumY = 0;

        foreach (IVector3<double> point in polygon.Vertices)
        {
            sumX += point.X;
            sumY += point.Y;
        }

        // This averages the vertices, which matches the area centroid only for symmetric shapes;
        // an empty polygon divides by zero and yields NaN.
        double centroidX = sumX / polygon.Vertices.Count();
        double centroidY = sumY / polygon.Vertices.Count();

        return new Vector3(centroidX, centroidY, 0);
    }

    /// <summary>
    /// Creates the indices of a polygon where each side is a set of two indices.
    /// </summary>
    /// <param name="polygon">The polygon to generate indices from.</param>
    /// <returns>A List of ValueTuple containing the start and end indices of each line segment.</returns>
    /// <remarks>
    /// This method is designed to convert a polygon (a set of vertices) into its constituent line segments,
    /// represented as pairs of indices referencing the original vertex array. This is useful for operations
    /// like line intersection testing, where each side of the polygon needs to be individually considered.
    /// <seealso cref="GetLineSegment(Models.Polygon)"/> - This method uses `GetLineSegmentIndexes` to pair up the points
    /// </remarks>
    public static List<(int, int)> GetLineSegmentIndexes(Models.Polygon polygon)
    {
        // List to store the line segment indices
        var outputLineSegments = new List<(int, int)>();

        // Convert the points to a list for easier manipulation
        var points = polygon.Vertices.ToList();
        int nPoints = points.Count;

        // Check if there are at least two points to form a line
        if (nPoints >= 2)
        {
            // Create pairs of consecutive point indices and add them to the output list
            for (int i = 0; i < nPoints - 1; i++)
            {
                outputLineSegments.Add((i, i + 1));
            }

            // If there are more than two points, connect the last point to the first to close the polygon
            if (nPoints > 2)
            {
                outputLineSegments.Add((nPoints - 1, 0));
            }
        }

        // Return the list of line segment indices
        return outputLineSegments;
    }

    /// <summary>
    /// Gets all the lines that make up a polygon
    /// </summary>
    /// <param name="polygon"></param>
    /// <returns></returns>
    public static PolyLine3 GetLineSegment(this Models.Polygon polygon)
    {
        var listOfVector = polygon.Vertices.ToList();

        var points = listOfVector.Select(iv => new Vector3(iv.X, iv.Y, iv.Z)).ToList();

        PolyLine3 outputs = new PolyLine3
        {
            Edges = GetLineSegmentIndexes(polygon).ConvertAll(tuple => new LineSegment3(points[tuple.Item1], points[tuple.Item2])),
        };

        return outputs;
    }

    /// <summary>
    /// Gets the midpoint from a line segment
    /// </summary>
    /// <param name="segment"></param>
    /// <returns></returns>
    public static Vector3 GetMidPoint(this LineSegment3 segment) => (!segment.StartPoint.Equals(segment.EndPoint)) ?
            new Vector3
            {
                X = (segment.StartPoint.X + segment.EndPoint.X) / 2,
                Y = (segment.StartPoint.Y + segment.EndPoint.Y) / 2
            }
                : segment.StartPoint;

    /// <summary>
    /// Move the line segment by a vector offset (mutates line segment)
    /// </summary>
    /// <param name="segment"></param>
    /// <param name="offset"></param>
    /// <returns></returns>
    public static LineSegment3 Move(this LineSegment3 segment, Vector3 offset)
    {
        // Add changes the points in place, and the same segment is returned.
        segment.StartPoint.Add(offset);
        segment.EndPoint.Add(offset);
        return segment;
    }

    /// <summary>
    /// Returns Euclidian distance between a line and a point ON that segment
    /// </summary>
    /// <param name="segment"></param>
    /// <param name="point"></param>
    /// <returns></returns>
    public static double GetEuclidianDistance(this LineSegment3 segment, Vector3 point)
    {
        // Calculating the segment
        double x = segment.EndPoint.X - segment.StartPoint.X;
        double y = segment.EndPoint.Y - segment.StartPoint.Y;

        if (!segment.StartPoint.Equals(segment.EndPoint)) //this is impossible btw for segment but just in case
        {
            //Doing these subtractions last since the sequence matters more
            var t = ((point.X - segment.StartPoint.X) * x + (point.Y - segment.StartPoint.Y) * y) / (x * x + y * y);
            if (t < 0)
            {
                // Beyond the 'v' end of the segment
                x = point.X - segment.StartPoint.X;
                y = point.Y - segment.StartPoint.Y;
            }
            else if (t > 1)
            {
                // Beyond the 'w' end of the segment
                x = point.X - segment.EndPoint.X;
                y = point.Y - segment.EndPoint.Y;
            }
            else
            {
                // Projection falls on the segment
                var projection = new MEModels.Vector2(segment.StartPoint.X + t * x, segment.StartPoint.Y + t * y);
                x = point.X - projection.X;
                y = point.Y - projection.Y;
            }
            return Math.Sqrt(x * x + y * y);
        }
        else
        {
            // Equal endpoints give x and y of zero, so this returns 0 whatever the point is.
            return Math.Sqrt(x * x + y * y);
        }
    }

    /// <summary>
    /// Will return the closest two edges of a polygon, based on a midpoint of itself, knnn o(n^2)
    /// </summary>
    /// <param name="polygon"></param>
    /// <param name="polygon2"></param>
    /// <returns></returns>
    public static double ShortestDistanceTo(this Models.Polygon polygon, Models.Polygon polygon2, out List<int> closestEdges)
    {
        // List of line segments of edges on the polygon
        var segments1 = GetLineSegment(polygon);
        var segments2 = GetLineSegment(polygon2);

        // Default values
        int indice1 = 0;
        int indice2 = 0;
        double min = double.MaxValue;

        // Finding the minumum distance
        for (int i = 0, len1 = segments1.Edges.Count; i < len1; i++)
        {
            for (int j = 0, len2 = segments2.Edges.Count; j < len2; j++)
            {
                // Taking the distance of one polygon edge to the comparable midpoint of the second polygon
                var res = segments2.Edges[j].GetEuclidianDistance(segments1.Edges[i].GetMidPoint());
                if (res < min)
                {
                    min = res;
                    indice1 = i;
                    indice2 = j;
                }
            }
        }
        closestEdges = new List<int> { indice1, indice2 };
        return min;
    }

    /// <summary>
    /// Will return the intersection points of a line on a polygon
    /// </summary>
    /// <param name="seg"></param>
    /// <param name="polygon"></param>
    /// <returns></returns>
    public static List<Vector3> ExtendedLineAndGetPolygonIntersection(this LineSegment3 seg, Models.Polygon polygon)
    {
        // Mapping the polygon
        var coordinates = polygon.Vertices.Select(point => new Coordinate() { X = point.X, Y = point.Y }).ToList();

        // Add the first point at the end if it's not already closed
        if (!coordinates.Last().Equals(coordinates.First()))
        {
            coordinates.Add(coordinates.First());
        }

        var room1 = new Polygon(new LinearRing(coordinates.ToArray()));

        // Bounding box of room
        var roomBB = room1.Envelope;

        // Polygon boundary of the room
        double minX = roomBB.Coordinates[0].X;
        double maxX = roomBB.Coordinates[2].X;
        double minY = roomBB.Coordinates[0].Y;
        double maxY = roomBB.Coordinates[2].Y;

        // Extend the line that's coming from external location.
        LineString dir;

        // Vertical and horizontal segments are handled separately because the slope below would
        // divide by zero.
        if (seg.StartPoint.X == seg.EndPoint.X) // Vertical line
        {
            dir = new LineString(new[] { new Coordinate() { X = seg.StartPoint.X, Y = minY }, new Coordinate() { X = seg.StartPoint.X, Y = maxY } });
        }
        else if (seg.StartPoint.Y == seg.EndPoint.Y) // Horizontal line
        {
            dir = new LineString(new[] { new Coordinate() { X = minX, Y = seg.StartPoint.Y }, new Coordinate() { X = maxX, Y = seg.StartPoint.Y } });
        }
        else
        {
            // Creating straight line from the points
            double m = (seg.EndPoint.Y - seg.StartPoint.Y) / (seg.EndPoint.X - seg.StartPoint.X);
            double c = seg.StartPoint.Y - m * seg.StartPoint.X;

            // Calculate other (x or y)

            double yMin = m * minX + c;
            double yMax = m * maxX + c;

            // These solve for x where the line meets the box's bottom and top edges; the four
            // candidates lie on the box's edge lines but may fall outside the box.
            double xMin = (minY - c) / m;
            double xMax = (maxY - c) / m;

            var lstNe = new List<NetTopologySuite.Geometries.Point>
            {
                new NetTopologySuite.Geometries.Point(minX, yMin),
                new NetTopologySuite.Geometries.Point(maxX, yMax),
                new NetTopologySuite.Geometries.Point(xMin, minY),
                new NetTopologySuite.Geometries.Point(xMax, maxY)
            };

            // Getting the max lenth line with shortest distance and point values
            lstNe.Sort(delegate (NetTopologySuite.Geometries.Point p1, NetTopologySuite.Geometries.Point p2)
            {
                return roomBB.Distance(p1).CompareTo(roomBB.Distance(p2));
            });

            dir = new LineString(new[] { lstNe[0].Coordinate, lstNe[1].Coordinate });
        }

        // Get the intersection point of the extended line and outer boundary of the room
        var intOut = dir.Intersection(room1);

        return intOut.Coordinates.Select(coordinate => new Vector3(coordinate.X, coordinate.Y, 0)).ToList();
    }

    /// <summary>
    /// Gets the intersection points from a line segment to a polygon
    /// </summary>
    /// <param name="seg"></param>
    /// <param name="polygon"></param>
    /// <returns></returns>
    public static List<Vector3> GetIntersection(this LineSegment3 seg, Models.Polygon polygon)
    {
        // Mapping the polygon
        var coordinates = polygon.Vertices.Select(point => new Coordinate() { X = point.X, Y = point.Y }).ToList();

        // Add the first point at the end if it's not already closed
        if (!coordinates.Last().Equals(coordinates.First()))
        {
            coordinates.Add(coordinates.First());
        }

        // Creating the boundary of the room polygon
        var room1 = new Polygon(new LinearRing(coordinates.ToArray())).Boundary;

        // Straight line from the points
        LineString dir = new LineString(new[] { new Coordinate() { X = seg.StartPoint.X, Y = seg.StartPoint.Y }, new Coordinate() { X = seg.EndPoint.X, Y = seg.EndPoint.Y } });

        //The intersection can fail for some geometries, in which case null is returned
        try
        {
            var intOut = dir.Intersection(room1);

            return intOut.Coordinates.Select(coordinate => new Vector3(coordinate.X, coordinate.Y, 0)).ToList();
        }
        catch (Exception)
        {
            // Callers get null, not an empty list, when the library throws.
            return null;
        }
    }

    /// <summary>
    /// Get polygon boundary of the region by shrinking the outer polygon for the common polygon.
    /// </summary>
    /// <param name="pol1"></param>
    /// <param name="pol2"></param>
    /// <returns></returns>
    public static Models.Polygon GetDifference(this Models.Polygon pol1, Models.Polygon pol2)
    {
        // Mapping the polygons
        var coord1 = pol1.Vertices.Select(point => new Coordinate() { X = point.X, Y = point.Y }).ToList();

        // Add the first point at the end if it's not already closed
        if (!coord1.Last().Equals(coord1[0]))
        {
            coord1.Add(coord1[0]);
        }

        // Creating the polygon of room
        var net1 = new Polygon(new LinearRing(coord1.ToArray()));

        var coord2 = pol2.Vertices.Select(point => new Coordinate() { X = point.X, Y = point.Y }).ToList();

        // Add the first point at the end if it's not already closed
        if (!coord2.Last().Equals(coord2[0]))
        {
            coord2.Add(coord2[0]);
        }

        // Creating the polygon of room
        var net2 = new Polygon(new LinearRing(coord2.ToArray()));

        var dir = net1.Difference(net2);
        // A result of several separate pieces keeps its largest piece, so the vertices form one outline.
        if (dir is GeometryCollection pieces && pieces.NumGeometries > 0)
            dir = pieces.Geometries.OrderByDescending(g => g.Area).First();

        // Onlyt take the no-intersected areas of both polygons
        if (dir.Coordinates.Length > 3)
        {
            // Distinct removes the closing point and also any vertex repeated elsewhere.
            var boundaryPoints = dir.Coordinates.Select(coordinate => new Vector3(coordinate.X, coordinate.Y, 0)).Distinct().ToList();

            var points = boundaryPoints.GetSimplifiedPolygon(0.0001f).ToList();

            // Preparing the ordering of orientation of original polygon
            if (!(points).ArePointsClockWise())
                points.Reverse();

            return new Models.Polygon(points);
        }
        else
        {
            return new Models.Polygon();
        }
    }

    /// <summary>
    /// Get the intersection of a polygon - used to get where walls and rooms overlap
    /// </summary>
    public static Models.Polygon GetIntersection(this IPolygon3 pol1, IPolygon3 pol2)
    {
        // Mapping the polygons
        var coord1 = pol1.Vertices.Select(point => new Coordinate() { X = point.X, Y = point.Y }).ToList();

        // Add the first point at the end if it's not already closed
        if (!coord1.Last().Equals(coord1[0]))
        {
            coord1.Add(coord1[0]);
        }

        // Creating the polygon of room
        var net1 = new Polygon(new LinearRing(coord1.ToArray()));

        var coord2 = pol2.Vertices.Select(point => new Coordinate() { X = point.X, Y = point.Y }).ToList();

        // Add the first point at the end if it's not already closed
        if (!coord2.Last().Equals(coord2[0]))
        {
            coord2.Add(coord2[0]);
        }

        // Creating the polygon of room
        var net2 = new Polygon(new LinearRing(coord2.ToArray()));

        var dir = net1.Intersection(net2);
        // A result of several separate pieces keeps its largest piece, so the vertices form one outline.
        if (dir is GeometryCollection pieces && pieces.NumGeometries > 0)
            dir = pieces.Geometries.OrderByDescending(g => g.Area).First();

        // Only take a valid overlapping area of both polygons
        if (dir.Coordinates.Length > 3)
        {
            var boundaryPoints = dir.Coordinates.Select(coordinate => new Vector3(coordinate.X, coordinate.Y, 0)).Distinct().ToList();

            var points = boundaryPoints.GetSimplifiedPolygon(0.0001f).ToList();

            // Preparing the ordering of orientation of original polygon
            if (!(points).ArePointsClockWise())
                points.Reverse();

            return new Models.Polygon(points);
        }
        else
        {
            return new Models.Polygon();
        }
    }

    /// <summary>
    /// Returns a closest point on a line segment to another point external to the line
    /// </summary>
    /// <param name="ls"></param>
    /// <param name="point"></param>
    /// <param name="mustBeOnSegment"></param>
    /// <returns></returns>
    public static Vector3 ClosestPointTo(this LineSegment3 ls, Vector3 point, bool mustBeOnSegment = false)
    {
        // This assumes Direction is a unit vector, so the dot product is a length along the
        // segment; the result lies in the XY plane at the start point's Z.
        double distance = (point - ls.StartPoint).DotProduct(ls.Direction());

        if (mustBeOnSegment)
        {
            if (distance < 0) { distance = 0; }

            double lsLength = ls.Length();
            if (distance > lsLength) { distance = lsLength; }
        }

        Vector3 axis = new Vector3((ls.Direction().X * distance), (ls.Direction().Y * distance), 0);

        return ls.StartPoint + axis;
    }

    /// <summary>
    /// Gets the angle between the two lines
    /// </summary>
    /// <param name="ls1"></param>
    /// <param name="ls2"></param>
    /// <param name="inRad"></param>
    /// <returns></returns>
    public static double AngleBetween(this LineSegment3 ls1, LineSegment3 ls2, bool inRad = true)
    {
        // Order ls2 such that it moves to the ls1 direction and then match the anlge rotation for the coordinate system
        if (!ls2.StartPoint.Equals(ls1.EndPoint))
        {
            ls2.EndPoint += (ls1.EndPoint - ls2.StartPoint);
        }
        // Using NetTopologySuite to get the angle across "center" line
        Coordinate p0 = new()
        {
            X = ls1.StartPoint.X,
            Y = ls1.StartPoint.Y,
        };
        Coordinate p1 = new()
        {
            X = ls1.EndPoint.X,
            Y = ls1.EndPoint.Y
        };
        Coordinate p2 = new()
        {
            X = ls2.EndPoint.X,
            Y = ls2.EndPoint.Y
        };

        var angle_rad = AngleUtility.AngleBetween(p0, p1, p2);
        return (inRad) ? angle_rad : NetTopologySuite.Algorithm.AngleUtility.ToDegrees(angle_rad);
    }

    /// <summary>
    /// Line intersect code and returns the intersection
    /// </summary>
    /// <param name="seg1"></param>
    /// <param name="seg2"></param>
    /// <param name="intersection"></param>
    /// <returns></returns>
    public static bool LineIntersects(this LineSegment3 seg1, LineSegment3 seg2, ref Vector3 intersection)
    {

        // Any endpoint of seg2 that lies on seg1 is returned before the general line intersection
        // is tried.
        if (seg1.IsParallelTo(ref seg2)) { return false; }

        if (seg1.Intersects(seg2.StartPoint))
        {
            intersection = seg2.StartPoint; return true;
        }

        if (seg1.Intersects(seg2.EndPoint))
        {
            intersection = seg2.EndPoint; return true;
        }

        var line1 = Vector2Extensions.LineToPoint(seg1.StartPoint.ToVector2(), seg1.EndPoint.ToVector2());
        var line2 = Vector2Extensions.LineToPoint(seg2.StartPoint.ToVector2(), seg2.EndPoint.ToVector2());
        var res = line1.IntersectWith(line2);
        if (res != null)
        {
            intersection = new Vector3(res.Value.X, res.Value.Y, 0);
            return true;
        }

        return false;
    }

    /// <summary>
    /// Tests if a point is on a segment within a tolerance
    /// </summary>
    /// <param name="segment"></param>
    /// <param name="point"></param>
    /// <param name="tolerance"></param>
    /// <returns></returns>
    public static bool IsOnSegment(this LineSegment3 segment, Vector3 point, double tolerance = 0.001)
    {
        MEModels.LineSegment2 mSeg = new(segment.StartPoint.ToVector2(), segment.EndPoint.ToVector2());
        MEModels.Vector2 mPoint = point.ToVector2();

        return mSeg.IsOnSegment(mPoint, tolerance);
    }

    /// <summary>
    /// Finds the indices a point within some tolerance
    /// </summary>
    /// <param name="pointList"></param>
    /// <param name="point"></param>
    /// <param name="tolerance"></param>
    /// <returns></returns>
    public static int FindIndex(this List<Vector3> pointList, Vector3 point, double tolerance)
    {
        for (int i = 0; i < pointList.Count; i++)
        {
            if (pointList[i].ApproximatelyEquals(point, tolerance))
                return i;
        }
        return -1;
    }

    /// <summary>
    /// Get a vector of same size but with different direction along same origin point. Used to show the vector rotating about origin
    /// </summary>
    /// <param name="vector"></param>
    /// <param name="angle"></param>
    /// <returns></returns>
    public static Vector3 FindVectorWithSpecifiedAngle(this Vector3 vector, double angle)
    {
        // Rotates the vector counter-clockwise in XY by the angle in radians and drops Z.
        var resultX = vector[0] * Math.Cos(angle) - vector[1] * Math.Sin(angle);
        var resultY = vector[0] * Math.Sin(angle) + vector[1] * Math.Cos(angle);
        return new Vector3(resultX, resultY, 0);
    }

    /// <summary>
    /// The point is inside the polygon
    /// </summary>
    /// <param name="polygon"></param>
    /// <param name="point"></param>
    /// <returns></returns>
    public static bool isPointInside(this Models.Polygon polygon, Vector3 point)
    {
        var coords = polygon.Vertices.Select(p => new Coordinate() { X = p.X, Y = p.Y }).ToList();

        if (!coords.Last().Equals(coords[0]))
        {
            coords.Add(coords[0]);
        }

        var net1 = new Polygon(new LinearRing(coords.ToArray()));

        var dir = new NetTopologySuite.Geometries.Point(new Coordinate() { X = point.X, Y = point.Y });

        // Covers counts boundary points as inside, unlike Contains.
        return net1.Covers(dir);
    }

    /// <summary>
    /// Returns a the merged list around certain number of sides
    /// </summary>
    /// <param name="vectors"></param>
    /// <returns></returns>
    public static List<Vector3> DistinctPoints(this List<Vector3> vectors)
    {
        if (vectors.Count == 0)
        {
            return vectors;
        }

        var output = new List<Vector3>()
        {
            vectors.First()
        };

        for (int i = 0; i < vectors.Count - 1; i++)
        {
            // Neighbouring points within 1 unit are merged, so with small units this can drop real
            // vertices. The last point is never compared with the first.
            if (!vectors[i].ApproximatelyEquals(vectors[(i + 1) % vectors.Count], 1))
            {
                output.Add(vectors[(i + 1) % vectors.Count]);
            }
        }

        return output;
    }

    /// <summary>
    /// Gets the perpendicular group of coordinates to the given vector3. They are in clockwise direction.
    /// </summary>
    /// <param name="vector"></param>
    /// <returns></returns>
    public static Vector3 PerpendicularClockwise(this Vector3 vector)
    {
        // Rotates the vector by -90 degrees about Z. Example: (1,0) becomes (0,-1).
        return new Vector3(vector.Y, -vector.X, vector.Z);
    }

    /// <summary>
    /// Splits polygons into polygons given a line segment
    /// </summary>
    /// <param name="polygon"></param>
    /// <param name="seg"></param>
    /// <returns></returns>
    public static List<Models.Polygon> SplitPolygon(this Models.Polygon polygon, LineSegment3 seg)
    {
        // Convert polygon to NetTopology coordinates
        var coord = polygon.Vertices.Select(p => new Coordinate() { X = p.X, Y = p.Y }).ToList();
        if (!coord.Last().Equals(coord.First()))
        {
            coord.Add(coord.First());
        }

        // Create polygon and line string from the given segment
        var pol = new Polygon(new LinearRing(coord.ToArray()));
        var thisSegment = new LineString(new[] { new Coordinate() { X = seg.StartPoint.X, Y = seg.StartPoint.Y }, new Coordinate() { X = seg.EndPoint.X, Y = seg.EndPoint.Y } });

        // Get the unified geometry of both polygon boundaries, then polygonize
        var unified = Polygonize(pol.Boundary.Union(thisSegment));

        // List to store results
        var res = new List<Models.Polygon>();

        // Iterate through the resulting geometries
        for (int i = 0; i < unified.NumGeometries; i++)
        {
            // Checks the geometries of all polygons and filters out the ones with 3 or less points
            var thisGeomUn = (Polygon)unified.GetGeometryN(i);
            

            // The polygonizer also builds faces on the far side of the segment that lie outside
            // the polygon; only faces whose interior point is inside are kept, and faces of three
            // or fewer coordinates are dropped.
            if (pol.Contains(thisGeomUn.InteriorPoint) && thisGeomUn.Coordinates.Length > 3) 
            {
                var newPol = new Models.Polygon(thisGeomUn.Coordinates.Select(coordinate => new Vector3(coordinate.X, coordinate.Y, 0)).Distinct().ToList().GetSimplifiedPolygon(0.0001f));

                res.Add(newPol);
            }
        }

        return res;
    }
    /// <summary>
    /// Polygonizes the linework of a geometry into a collection of polygons
    /// </summary>
    /// <param name="geometry"></param>
    /// <returns></returns>
    internal static Geometry Polygonize(Geometry geometry)
    {
        // If given a geometry created by union, the result may contain
        // dangling lines (including segments through polygons which were
        // not created by input to union).
        // A sanity check would be that if the input lines don't cross
        // nothing but the original polygons would be returned.

        var lines = LineStringExtracter.GetLines(geometry);
        var polygonizer = new Polygonizer();
        polygonizer.Add(lines);

        var polys = GeometryFactory.ToGeometryArray(polygonizer.GetPolygons());
        return geometry.Factory.CreateGeometryCollection(polys);
    }
}
