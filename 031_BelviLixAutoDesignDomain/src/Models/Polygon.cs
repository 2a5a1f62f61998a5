/*
 * Stores a polygon as an ordered list of 3D vertices and offers copies, rigid transforms and
 * equality, plus static helpers that run 2D boolean operations on two vertex lists. The Clipper
 * helpers put X and Y on an integer grid, run an intersection or difference, and map the result
 * back with Z set to 0. The NetTopologySuite helpers close each ring before building polygons and
 * return at most one coordinate list.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ClipperLib;
using BelviLix.AutoDesign.Domain.Common.Extensions;
using BelviLix.AutoDesign.Engine.Interfaces.Domain;
using BelviLix.AutoDesign.Math.Interfaces.Geometry;
using BelviLix.AutoDesign.Math.Models;
using MathNet.Spatial.Euclidean;
using NetTopologySuite.Geometries;
using Vector3 = BelviLix.AutoDesign.Math.Models.Vector3;

namespace BelviLix.AutoDesign.Domain.Common.Models
{
    public class Polygon : IPolygon3, ICopy<Polygon>, IEquatable<Polygon>
    {
        /// <summary>
        /// Vertex order matters: Equals compares vertices by position in this list.
        /// </summary>
        private List<Vector3> _vertices;

        public Polygon()
        {
            _vertices = new List<Vector3>();
        }

        /// <summary>
        /// Every 2D point is placed at Z = 0.
        /// </summary>
        public Polygon(IEnumerable<Point2D> vertices) : this()
        {
            _vertices = new List<Vector3>(
                vertices.Select(p => new Vector3(p.X, p.Y, 0))
            );
        }

        public Polygon(IEnumerable<Math.Interfaces.Models.IVector3<double>> vertices) : this()
        {
            _vertices = new List<Vector3>(
                vertices.Select(p => new Vector3(p.X, p.Y, p.Z))
            );
        }

        public Polygon(IEnumerable<Vector3> vertices) : this()
        {
            _vertices = vertices.ToList();
        }

        /// <summary>
        /// This is evaluated lazily, so each enumeration builds new Double3 values from the list as
        /// it is at that moment.
        /// </summary>
        public IEnumerable<Math.Interfaces.Models.IVector3<double>> Vertices =>
            _vertices.Select(v => new Math.Models.Double3(v.X, v.Y, v.Z));

        /// <summary>
        /// Returns a new list, so adding or removing entries does not change this polygon.
        /// </summary>
        public List<Vector3> GetPoints()
        {
            return _vertices.ToList();
        }

        /// <summary>
        /// Returns a new polygon and leaves this one unchanged.
        /// </summary>
        public Polygon GetTransformed(Math.Models.RigidTransformation3 cs)
        {
            List<Vector3> transformed = new List<Vector3>();
            transformed.Capacity = _vertices.Count;

            Vector3 tr = new Vector3();
            foreach (var v in _vertices)
            {
                // A foreach iteration variable cannot be passed by ref, so each vertex is first
                // copied into a local.
                Vector3 vCopy = v;
                cs.TransformPoint(ref vCopy, ref tr);
                transformed.Add(tr);
            }

            return new Polygon(transformed);
        }

        public void CopyFrom(Polygon other)
        {
            _vertices.CopyFrom(other._vertices);
            
        }

        /// <summary>
        /// Returns the midpoint of the bounding box, not the vertex centroid; for example, min
        /// (0,0,0) and max (4,2,0) give (2,1,0).
        /// </summary>
        private Point3D GetCenterPoint()
        {
            var result = this.GetBoundingRect(false);
            double x = (result.minPoint.X + result.maxPoint.X) / 2;
            double y = (result.minPoint.Y + result.maxPoint.Y) / 2;
            double z = (result.minPoint.Z + result.maxPoint.Z) / 2;

            return new Point3D(x, y, z);
        }

        
        /// <summary>
        /// Vertices must match pairwise at the same index, so a ring that lists the same points
        /// from a different starting vertex is not equal. A null argument gives false.
        /// </summary>
        public bool Equals(Polygon other)
        {
            if (other == null)
            {
                return false;
            }

            if (_vertices.Count != other._vertices.Count)
            {
                return false;
            }

            return _vertices.Select((v, i) => other._vertices[i].Equals(v))
                .All(boolean => boolean);
        }

        /// <summary>
        /// X and Y are rounded to two decimals and multiplied by 1000 to fit Clipper's integer
        /// grid, so 1.234 becomes 1.23 and then 1230, which maps back to 1.23. polygonMain is the
        /// clip and polygonPart the subject. Each result ring has Z = 0, and the list stays empty
        /// if Execute returns false.
        /// </summary>
        public static List<List<Vector3>> CalculateIntersectionAreaPoints(
            List<Vector3> polygonPart,
            List<Vector3> polygonMain)
        {
            double precision = 1000;
            int precisionInt = 2;
            var result = new List<List<Vector3>>();
            Clipper c = new Clipper();
            c.AddPolygon(new List<IntPoint>(polygonMain.Select(v => new IntPoint((int) (System.Math.Round(v.X, precisionInt) * precision), (int) (System.Math.Round(v.Y, precisionInt) * precision)))), PolyType.ptClip);
            c.AddPolygon(new List<IntPoint>(polygonPart.Select(v => new IntPoint((int) (System.Math.Round(v.X, precisionInt) * precision), (int) (System.Math.Round(v.Y, precisionInt) * precision)))), PolyType.ptSubject);
            List<List<IntPoint>> intersectionPolygons = new List<List<IntPoint>>();
            if (c.Execute(ClipType.ctIntersection, intersectionPolygons))
            {
                result = intersectionPolygons.Select(s => new List<Vector3>(s.Select(v => new Vector3(v.X * 1f / precision, v.Y * 1f / precision, 0)).ToList())).ToList();
            }

            return result;
        }
        
        /// <summary>
        /// Unlike the other Clipper helpers, this one does not scale, so coordinates are truncated
        /// to whole units by the int cast (2.9 becomes 2). Fractional overlap is lost, and small
        /// shapes can give 0.
        /// </summary>
        public static double CalculateIntersectionArea(List<Vector3> polygonPointsPart,
            List<Vector3> polygonPointsMain)
        {
            // Fewer than three points cannot enclose an area, so either input returns 0 at once.
            if (polygonPointsPart.Count < 3)
            {
                return 0;
            }

            if (polygonPointsMain.Count < 3)
            {
                return 0;
            }

            var polygonPart = new Polygon2D(polygonPointsPart.Select(p => new Point2D(p.X, p.Y)).ToList());
            var polygonMain = new Polygon2D(polygonPointsMain.Select(p => new Point2D(p.X, p.Y)).ToList());
            Clipper c = new Clipper();
            c.AddPolygon(new List<IntPoint>(polygonMain.Vertices.Select(v => new IntPoint((int) v.X, (int) v.Y))),
                PolyType.ptClip);
            c.AddPolygon(new List<IntPoint>(polygonPart.Vertices.Select(v => new IntPoint((int) v.X, (int) v.Y))),
                PolyType.ptSubject);
            List<List<IntPoint>> intersectionPolygons = new List<List<IntPoint>>();
            double area = 0;
            if (c.Execute(ClipType.ctIntersection, intersectionPolygons))
            {
                var polygons = intersectionPolygons.Select(s =>
                    new Polygon2D(s.Select(v => new Point2D(v.X, v.Y)).ToList())).ToList();
                if (polygons.Any())
                {
                    // Signed ring areas are added before the absolute value is taken, so rings of
                    // opposite orientation offset each other.
                    area = polygons
                        .Sum(p => Clipper.Area(p.Vertices.Select(v => new IntPoint((int) v.X, (int) v.Y)).ToList()));
                }
            }

            return System.Math.Abs(area);
        }

        /// <summary>
        /// Computes polygonMain minus polygonPart on the same ×1000 grid as the intersection
        /// helper. Distinct removes repeated main vertices, such as a closing point equal to the
        /// first. Before it is scaled, the part is passed through GetBuffered(1).
        /// </summary>
        public static List<List<Vector3>> CalculateSubtractArea(List<Vector3> polygonPart,
            List<Vector3> polygonMain)
        {
            double precision = 1000;
            int precisionInt = 2;
            var result = new List<List<Vector3>>();
            Clipper c = new Clipper();

            var pointPolygon = polygonMain.Select(v =>
                    new IntPoint((int) (System.Math.Round(v.X, precisionInt) * precision),
                        (int) (System.Math.Round(v.Y, precisionInt) * precision)))
                .Distinct()
                .ToList();
            var pointPolygonPart = new Polygon(polygonPart).GetBuffered(1)
                .Vertices
                .Select(v => new IntPoint((int) (System.Math.Round(v.X, precisionInt) * precision),
                    (int) (System.Math.Round(v.Y, precisionInt) * precision)))
                .ToList();

            c.AddPolygon(pointPolygon, PolyType.ptSubject);
            c.AddPolygon(pointPolygonPart, PolyType.ptClip);
            List<List<IntPoint>> intersectionPolygons = new List<List<IntPoint>>();
            if (c.Execute(ClipType.ctDifference, intersectionPolygons))
            {
                result = intersectionPolygons.Select(
                        s =>
                            new List<Vector3>(s.Select(v => new Vector3(v.X * 1f / precision, v.Y * 1f / precision, 0))
                                .ToList()))
                    .ToList();
            }

            // Rings are sorted by descending vertex count, so the ring with the most vertices
            // comes first.
            return result.OrderBy(a => -a.Count).ToList();
        }

        /// <summary>
        /// Despite the local names, polygonPart builds mainPolygon, and the result is polygonMain
        /// minus polygonPart. Each input needs at least one point, because Last() and [0] are read
        /// without a check.
        /// </summary>
        public static List<List<Vector3>> CalculateSubtractAreaNetTopology(List<Vector3> polygonPart,
            List<Vector3> polygonMain)
        {
            var subtractPolygon = new List<List<Vector3>>();
            var coordinatesMain = polygonPart.Select(point =>
                new Coordinate
                {
                    X = point.X,
                    Y = point.Y,
                }).ToList();
            // A LinearRing must be closed, so the first coordinate is appended when the last one
            // differs.
            if (!coordinatesMain.Last().Equals(coordinatesMain[0]))
            {
                coordinatesMain.Add(coordinatesMain[0]);
            }
            
            var mainPolygon = new NetTopologySuite.Geometries.Polygon(
                new LinearRing(coordinatesMain.ToArray())
            );
            
            var pointPolygonPart = polygonMain.Select(point =>
            new Coordinate
            {
                X = point.X,
                Y = point.Y,
            }).ToList();
            if (!pointPolygonPart.Last().Equals(pointPolygonPart[0]))
            {
                pointPolygonPart.Add(pointPolygonPart[0]);
            }
            
            Geometry shapeResult = new NetTopologySuite.Geometries.Polygon(
                new LinearRing(pointPolygonPart.ToArray())
            ).Difference(mainPolygon);
            
            // A closed triangle has four coordinates, so shorter or empty results give an empty
            // list. Geometry.Coordinates flattens every ring and part into one sequence, so holes
            // or several pieces end up in a single list.
            if (shapeResult.Coordinates.Length > 3)
            {
                subtractPolygon = new List<List<Vector3>>()
                {
                    shapeResult.Coordinates
                        .Select((coordinate) =>
                            new Vector3(coordinate.X, coordinate.Y, 0)).ToList()
                };
            }
            return subtractPolygon;
        }

        /// <summary>
        /// Builds both rings the same way as the subtract helper and returns their intersection,
        /// with Z set to 0.
        /// </summary>
        public static List<List<Vector3>> CalculateIntersectionAreaNetTopology(List<Vector3> polygonPart,
            List<Vector3> polygonMain)
        {
            var intersectionPolygon = new List<List<Vector3>>();
            var coordinatesMain = polygonPart.Select(point =>
                new Coordinate
                {
                    X = point.X,
                    Y = point.Y,
                }).ToList();
            if (!coordinatesMain.Last().Equals(coordinatesMain[0]))
            {
                coordinatesMain.Add(coordinatesMain[0]);
            }

            var mainPolygon = new NetTopologySuite.Geometries.Polygon(
                new LinearRing(coordinatesMain.ToArray())
            );

            var pointPolygonPart = polygonMain.Select(point =>
            new Coordinate
            {
                X = point.X,
                Y = point.Y,
            }).ToList();
            if (!pointPolygonPart.Last().Equals(pointPolygonPart[0]))
            {
                pointPolygonPart.Add(pointPolygonPart[0]);
            }

            var otherPolygon = new NetTopologySuite.Geometries.Polygon(
                new LinearRing(pointPolygonPart.ToArray())
            );

            // Which polygon is the receiver does not change the intersected area. The single
            // returned list joins every ring of the result in sequence.
            Geometry shapeResult = mainPolygon.Intersection(otherPolygon);

            if (shapeResult.Coordinates.Length > 3)
            {
                intersectionPolygon = new List<List<Vector3>>()
                {
                    shapeResult.Coordinates
                        .Select((coordinate) =>
                            new Vector3(coordinate.X, coordinate.Y, 0)).ToList()
                };
            }
            return intersectionPolygon;
        }
    }
}
