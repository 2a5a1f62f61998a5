/*
 * A room outline used for layout work: a polygon with an entry point snapped onto its boundary,
 * plus an ordered list of "cold walls" paired index by index with inward directions. The
 * constructor picks the cold walls. ApplyMargin offsets them along with the outline.
 * GetShiftedLines and CalculateColdArea push them inward by ColdAreaSize to build a band along
 * them. GetColdWallSubSpaces subtracts that band from the world outline to yield a remainder space
 * and a cold-area space. Further helpers split the outline by a line, sample random interior
 * points and report wall directions and corners in world coordinates.
 */
using BelviLix.AutoDesign.Domain.Models;
using BelviLix.AutoDesign.Domain.UFH.Extensions;
using BelviLix.AutoDesign.Domain.UFH.Services;
using BelviLix.AutoDesign.Domain.UFH.Enums;
using BelviLix.AutoDesign.Domain.UFH.Factories;
using BelviLix.AutoDesign.Engine.Interfaces;
using BelviLix.AutoDesign.Engine.Interfaces.Enums;
using BelviLix.AutoDesign.Engine.Interfaces.Models.SBC.UFH;
using BelviLix.AutoDesign.Math.Interfaces.Models;
using BelviLix.AutoDesign.Math.Models;
using BelviLix.AutoDesign.Models.Extensions.Data.Geometry;
using BelviLix.AutoDesign.Models.Extensions.Data.Numerics;
using MathNet.Numerics;
using System.Diagnostics.CodeAnalysis;

namespace BelviLix.AutoDesign.Domain.UFH
{
    /// <summary>
    /// Geometry is held in local coordinates. World results are obtained through
    /// GetNestedRigidTransformation, and the entry point is tied to this object's transform through
    /// TransformationParentProvider.
    /// </summary>
    public class Space : SimulationPolygon, ICopy<Space>, IEquatable<Space>
    {

        public override ObjectType Type { get; set; } = ObjectType.Spaces;
        public bool IsLoadedProperly { get; set; } = true;

        /// <summary>
        /// Class-wide spacing limits: setters are private, and nothing shown here assigns them
        /// after initialisation.
        /// </summary>
        public static int MaxEdgeDistance { get; private set; } = 300;
        public static int MaxFillSpacing { get; private set; } = 150;
        public static int MinFillSpacing { get; private set; } = 50;
        /// <summary>
        /// Also scales the snapping threshold in GetShiftedLines and CalculateColdArea: with
        /// defaults 150 * kcoldWallProjection 2 = 300 units.
        /// </summary>
        public float TargetFillSpacing { get; set; } = 150;
        public float TargetDenserFillSpacing { get; set; } = 75;
        public float DistanceFromWall { get; set; } = 0;
        public PatternType TargetRoutingPattern { get; set; }
        /// <summary>
        /// Inward offset of the cold-area band from the cold walls; callers can widen it per call
        /// with addedColdAreaSize.
        /// </summary>
        public float ColdAreaSize { get; set;} = 500;

        /// <summary>
        /// Multiplier on TargetFillSpacing that sets how far a shifted cold wall end may be moved
        /// onto the outline.
        /// </summary>
        public int kcoldWallProjection { get; set; } = 2;

        /// <summary>
        /// Ordered chain of walls. Entry i of InWardDirectionList is the inward direction for
        /// ColdWallList[i], so both lists must keep equal counts and matching order.
        /// </summary>
        public List<LineSegment3> ColdWallList { get; set; } = new();
        private List<Vector3> InWardDirectionList { get; set; } = new();

        /// <summary>
        /// Entry point starts at the local origin and is bound to this space's transform.
        /// </summary>
        public Space() : base(null)
        {
            EntryPoint = new(new TransformationParentProvider(this), 0, 0, 0);
        }

        /// <summary>
        /// With desc "SubSpace" only position, rotation and the raw entry point are set, and no
        /// cold walls are chosen. Otherwise the entry point is snapped to the outline and cold
        /// walls are selected.
        /// </summary>
        public Space(PolygonGeometry geom, Vector3 position, Vector3 entryPoint, double Rotation, List<LineSegment3> coldWalls = null, List<Vector3> inWardDirections = null, string desc = "") : base(null, geom)
        {
            Position.LocalPoint = position;
            Description = desc;
            this.Rotation = Rotation;
            EntryPoint = new(new TransformationParentProvider(this), entryPoint.X, entryPoint.Y, 0);

            if (desc != "SubSpace")
            {
                List<Vector3> polyPoints = new();
                polyPoints.Capacity = geom.Polygon.Vertices.Count();
                foreach (var v in geom.Polygon.Vertices)
                {
                    polyPoints.Add(new Vector3(v.X, v.Y, 0));
                }
                var polygon = new PolyLine3(polyPoints, true);
                // Projects the given entry point onto the nearest boundary edge, so an entry given
                // inside the room ends up on its outline.
                var closestEntryPoint = polygon.ClosestPointAndEdge(entryPoint).Item1;
                EntryPoint = new(new TransformationParentProvider(this), closestEntryPoint.X, closestEntryPoint.Y, 0);

                // Only used as a probe distance below: half the shortest edge is small enough to
                // stay inside the room near a wall midpoint.
                var entryEdge = polygon.Edges.MinBy(e => e.Length());

                // No cold walls supplied: the longest edge becomes the single cold wall, and the
                // method returns before the supplied-list branch.
                if (coldWalls == null)
                {
                    var longestColdWall = polygon.Edges.MaxBy(e => e.Length());
                    var index = polygon.Edges.ToList().IndexOf(longestColdWall);
                    // Despite its name this is the midpoint of the longest edge, the start of the
                    // inside test.
                    var longestColdWallDirection = new Vector3((longestColdWall.EndPoint.X + longestColdWall.StartPoint.X) / 2, (longestColdWall.EndPoint.Y + longestColdWall.StartPoint.Y) / 2, 0);
                    var xD = longestColdWall.Direction();
                    var rotation = System.Math.PI / 2;
                    // Turns the edge direction 90 degrees about Z to get a normal. If midpoint +
                    // normal * (shortest edge / 2) is outside, the normal is flipped. Example:
                    // edge (0,0)-(400,0), shortest edge 100, probe (200,±50).
                    xD.RotateAngleAxis(rotation, new Vector3(0, 0, 1));
                    if (!polygon.IsInsidePolygon(longestColdWallDirection + (xD * (entryEdge.Length() / 2)), true))
                    {
                        xD = xD * -1;
                    }
                    ColdWallList.Add(new LineSegment3(longestColdWall.StartPoint, longestColdWall.EndPoint));
                    InWardDirectionList.Add(xD);
                    return;
                }

                // A non-null empty list leaves ColdWallList empty; it does not fall back to the
                // longest edge.
                if (coldWalls.Count > 0)
                {
                    // More than two walls: keeps the adjacent pair with the largest combined
                    // length. Example: lengths 300, 500, 400 give sums 800 and 900, so index 1
                    // (walls 1 and 2) is kept; ties keep the earlier pair. inWardDirections must
                    // cover the same indexes or GetRange throws.
                    if (coldWalls.Count > 2)
                    {
                        var longestColdWallsLength = 0d;
                        var longestColdWallsIndex = 0;
                        for (int index = 0; index < (coldWalls.Count - 1); index++)
                        {
                            var additionLength = coldWalls[index].Length() + coldWalls[index + 1].Length();
                            if (additionLength > longestColdWallsLength)
                            {
                                longestColdWallsLength = additionLength;
                                longestColdWallsIndex = index;
                            }
                        }
                        ColdWallList = coldWalls.GetRange(longestColdWallsIndex, 2);
                        InWardDirectionList = inWardDirections.GetRange(longestColdWallsIndex, 2);
                    }
                    else
                    {
                        // One or two walls: the caller's list objects are stored as they are, so
                        // later in-place edits such as in ApplyMargin also change the caller's
                        // lists.
                        ColdWallList = coldWalls;
                        InWardDirectionList = inWardDirections;
                    }
                }
            }
        }

        /// <summary>
        /// Stores the margin as DistanceFromWall and offsets every cold wall by |margin| along its
        /// inward direction, or outward when the margin is negative. Example: wall (0,0)-(1000,0)
        /// with inward (0,1,0) and margin 50 becomes (0,50)-(1000,50).
        /// </summary>
        public override void ApplyMargin(double margin)
        {
            base.ApplyMargin(margin);
            DistanceFromWall = (float)margin;
            if (ColdWallList is null || !ColdWallList.Any()) return;
            // Guards the parallel-list invariant, so no wall is paired with another wall's
            // direction.
            if (ColdWallList?.Count != InWardDirectionList?.Count) return;
            for (int i = 0; i < ColdWallList.Count; i++)
            {
                var inwardDirection = InWardDirectionList[i];
                inwardDirection.Normalize();
                if (margin < 0)
                {
                    inwardDirection.Negate();
                }

                inwardDirection.Multiply(System.Math.Abs(margin));
                var coldWall = ColdWallList[i];
                // Move returns the shifted segment, which replaces coldWall.
                coldWall = coldWall.Move(inwardDirection);

                // ColdWallList[i - 1] was already shifted in the previous pass. Where the two
                // shifted walls meet, the previous end and this start are both set to the meeting
                // point, so the chain stays joined at its corners.
                if (i > 0)
                {
                    Vector3 intersection = new ();
                    var previousColdWall = ColdWallList[i - 1];
                    if (coldWall.LineIntersects(ColdWallList[i - 1], ref intersection))
                    {
                        previousColdWall.EndPoint = intersection;
                        coldWall.StartPoint = intersection;
                        ColdWallList[i - 1] = previousColdWall;
                    }
                }

                ColdWallList[i] = coldWall;
            }
        }

        public override bool Equals([MaybeNullWhen(true)] object other)
        {
            return other is Space space && Equals(space);
        }

        /// <summary>
        /// Compares spacing targets, cold walls, inward directions, ColdAreaSize, the simplified
        /// world outline and the entry point. TargetRoutingPattern, DistanceFromWall,
        /// IsLoadedProperly and Type are not compared.
        /// </summary>
        public bool Equals(Space? other)
        {
            if (other is null) return false;
            if (!TargetFillSpacing.Equals(other.TargetFillSpacing)) return false;
            if (!TargetDenserFillSpacing.Equals(other.TargetDenserFillSpacing)) return false;
            if (ColdWallList.Count != other.ColdWallList.Count) return false;
            if (InWardDirectionList.Count != other.InWardDirectionList.Count) return false;

            for (int i = 0; i < other.ColdWallList.Count; i++)
            {
                if (!ColdWallList[i].Equals(other.ColdWallList[i]))
                    return false;
            }
            for (int i = 0; i < other.InWardDirectionList.Count; i++)
            {
                if (!InWardDirectionList[i].Equals(other.InWardDirectionList[i]))
                    return false;
            }
            if (ColdAreaSize != other.ColdAreaSize) return false;

            // Points are compared in order, so the same outline listed from a different starting
            // vertex compares as unequal.
            var points = GetWorldPoints();
            var otherPoints = other.GetWorldPoints();
            if (points.Count != otherPoints.Count) return false;
            for (int i = 0; i < otherPoints.Count; i++)
            {
                if (!points[i].Equals(otherPoints[i])) return false;
            }
            // The entry point uses MathNet's Precision.AlmostEqual per coordinate, so tiny
            // floating differences after transforms still count as equal.
            var p1 = EntryPoint.GetWorldDoubleArray();
            var p2 = other.EntryPoint.GetWorldDoubleArray();
            for (int i = 0; i < p2.Length; i++)
            {
                if (!Precision.AlmostEqual(p1[i], p2[i])) return false;
            }
            return true;
        }

        public SimulationPosition EntryPoint { get; private set; }
        /// <summary>
        /// Replaces every child Space with the given list. When the list is null or empty, a single
        /// copy of this space becomes the only child.
        /// </summary>
        public void ResetSubSpaces(List<Space>? subSpaces = null)
        {
            // ToList takes a snapshot, so removing children does not alter the sequence being
            // enumerated.
            GetChildren<Space>(true).ToList().ForEach(RemoveChild);
            if (subSpaces is not null && subSpaces.Any())
            {
                subSpaces.ForEach(AddChild);
            }
            else
            {
                var newSpace = new Space();
                newSpace.CopyFrom(this);
                AddChild(newSpace);
            }
        }

        /// <summary>
        /// Copies settings from other. The entry point is rebuilt from other's local coordinates
        /// but bound to this object's transform. Both wall lists are new List instances holding the
        /// same elements. DistanceFromWall and kcoldWallProjection are not set here.
        /// </summary>
        public void CopyFrom(Space other)
        {
            base.CopyFrom(other);
            var entryPointLocal = other.EntryPoint.LocalValue;
            IsLoadedProperly = other.IsLoadedProperly;
            TargetRoutingPattern = other.TargetRoutingPattern;
            EntryPoint = new(new TransformationParentProvider(this), entryPointLocal.X, entryPointLocal.Y, entryPointLocal.Z);
            TargetFillSpacing = other.TargetFillSpacing;
            TargetDenserFillSpacing = other.TargetDenserFillSpacing;
            ColdWallList = other.ColdWallList.ToList();
            InWardDirectionList = other.InWardDirectionList.ToList();
            ColdAreaSize = other.ColdAreaSize;
            Type = other.Type;

        }

        /// <summary>
        /// World outline flattened to Z=0, with collinear runs merged and exact duplicates removed,
        /// then closed by repeating the first point. Example: (0,0),(5,0),(10,0),(10,10),(0,10)
        /// becomes (0,0),(10,0),(10,10),(0,10),(0,0). Needs at least one vertex.
        /// </summary>
        public List<Vector3> GetWorldPoints()
        {
            var worldVectors = GetSimplifiedPolygon(GetWorldPolygon().Vertices.Select(v => new Vector3(v.X, v.Y, 0)).ToList()).Distinct().ToList();
            worldVectors.Add(worldVectors[0]);
            return worldVectors.ToList();
        }

        /// <summary>
        /// Width and height of the local bounding rectangle; Abs makes the result independent of
        /// corner order.
        /// </summary>
        public Vector3 GetBoundaryRectSize()
        {
            var (leftBottom, rightTop) = Geometry.Polygon.GetBoundingRect(false);
            return new Vector3(System.Math.Abs(rightTop.X - leftBottom.X), System.Math.Abs(rightTop.Y - leftBottom.Y), 0);
        }

        /// <summary>
        /// Takes the local bounding rectangle as a closed loop of five corners, transformed to
        /// world, so the rectangle follows the space's rotation.
        /// </summary>
        public List<Vector3> GetWorldBoundaryPoints()
        {
            var nestedTransformation = this.GetNestedRigidTransformation();
            var (leftBottom, rightTop) = Geometry.Polygon.GetBoundingRect(false);
            var localRect = new List<Vector3> { leftBottom, new(rightTop.X, leftBottom.Y, 0), rightTop, new(leftBottom.X, rightTop.Y, 0), leftBottom };
            var worldRect = new List<Vector3>();
            worldRect.Capacity = localRect.Capacity;

            Vector3 transformedPoint = new ();
            foreach ( var p in localRect )
            {
                var point = p;
                nestedTransformation.TransformPoint(ref point, ref transformedPoint);
                worldRect.Add(transformedPoint);
            }
            return worldRect;
        }

        /// <summary>
        /// Draws n candidates and keeps only those inside the local outline, so fewer than n points
        /// can come back, and none for n &lt;= 0. A new unseeded Random means results differ per
        /// call.
        /// </summary>
        public List<Vector3> SamplePoints(int n)
        {
            Random random = new Random();
            List<Vector3> points = new();
            List<Vector3> polyPoints = new();
            polyPoints.Capacity = Geometry.Polygon.Vertices.Count();
            foreach (var v in Geometry.Polygon.Vertices)
            {
                polyPoints.Add(new Vector3(v.X, v.Y, v.Z));
            }
            var polygon = new PolyLine3(polyPoints, true);
            for (int i = 0; i < n; i++)
            {
                var candidate = GetRandomPoint((float)random.NextDouble(), (float)random.NextDouble());
                if (polygon.IsInsidePolygon(candidate, true)) points.Add(candidate);
            }
            return points;
        }

        /// <summary>
        /// Direction of the longest edge of the world outline, used as the fallback direction.
        /// </summary>
        private Vector3 GetLongestWolrdWallDirection()
        {
            List<Vector3> polyPoints = new();
            polyPoints.Capacity = GetWorldPolygon().Vertices.Count();
            foreach (var v in GetWorldPolygon().Vertices)
            {
                polyPoints.Add(new Vector3(v.X, v.Y, v.Z));
            }
            var longestWallDirectionWorld = new PolyLine3(polyPoints, true).Edges.MaxBy(v => v.Length()).Direction();
            return longestWallDirectionWorld;
        }

        /// <summary>
        /// Walks the priority list in order. "ColdWall" returns the longest cold wall's direction
        /// turned into world space, but only when cold walls exist. "Longest" returns the longest
        /// world edge. Other strings are skipped. Example: ["ColdWall","Longest"] with no cold
        /// walls yields the longest edge.
        /// </summary>
        public Vector3 GetWallDirection(List<string> priorityList)
        {
            foreach (var priorityDirectionType in priorityList)
            {
                switch (priorityDirectionType)
                {
                    case "ColdWall":
                        {
                            if (ColdWallList.Count > 0)
                            {
                                var cdLocal = ColdWallList.MaxBy(w => w.Length()).Direction();
                                Vector3 cd = new();
                                var transformation = this.GetNestedRigidTransformation();
                                // Transformed as a direction rather than a point, because the
                                // result is an orientation, not a location.
                                transformation.TransformDirection(ref cdLocal, ref cd);
                                return cd;
                            }
                        }
                        break;
                    case "Longest":
                        return GetLongestWolrdWallDirection();
                }
            }

            return GetLongestWolrdWallDirection();
        }

        /// <summary>
        /// World corner chain of the cold walls: the first wall's start, then each wall's end.
        /// Exact repeats are skipped, so walls (0,0)-(10,0) and (10,0)-(10,5) give three corners.
        /// With no cold walls the list is empty.
        /// </summary>
        public List<Vector3> GetWorldColdWallCornersList()
        {
            var transformation = this.GetNestedRigidTransformation();
            List<Vector3> corners = new();
            if (ColdWallList.Count > 0)
            {
                Vector3 wVector = new();
                var firstWall = ColdWallList.FirstOrDefault();
                transformation.TransformPoint(ref firstWall.StartPoint, ref wVector);
                corners.Add(wVector);
                for (int i = 0; i < ColdWallList.Count; i++)
                {
                    firstWall = ColdWallList[i];
                    transformation.TransformPoint(ref firstWall.EndPoint, ref wVector);
                    if (!corners.Contains(wVector))
                        corners.Add(wVector);
                }
            }
            return corners; 
        }

        /// <summary>
        /// Same corner chain as GetWorldColdWallCornersList, but with no cold walls it falls back
        /// to the two endpoints of the longest world edge.
        /// </summary>
        public List<Vector3> GetWorldCornersList()
        {
            List<Vector3> localCornerList = new();
            if (ColdWallList.Count > 0)
            {
                Vector3 wVector = new();
                var transformation = this.GetNestedRigidTransformation();
                var wall = ColdWallList.FirstOrDefault();
                transformation.TransformPoint(ref wall.StartPoint, ref wVector);
                localCornerList.Add(wVector);
                for (int i = 0; i < ColdWallList.Count; i++)
                {
                    wall = ColdWallList[i];
                    transformation.TransformPoint(ref wall.EndPoint, ref wVector);
                    if (!localCornerList.Contains(wVector))
                        localCornerList.Add(wVector);
                }
            }
            else
            {
                List<Vector3> polyPoints = new();
                polyPoints.Capacity = GetWorldPolygon().Vertices.Count();
                foreach (var v in GetWorldPolygon().Vertices)
                {
                    polyPoints.Add(new Vector3(v.X, v.Y, v.Z));
                }
                // These endpoints come from the world polygon, so they are already in world
                // coordinates and need no transform.
                var longestWallWorld = new PolyLine3(polyPoints, true).Edges.MaxBy(v => v.Length());
                localCornerList.Add(longestWallWorld.StartPoint);
                localCornerList.Add(longestWallWorld.EndPoint);
            }
            return localCornerList;
        }

        /// <summary>
        /// Offsets each cold wall inward by (ColdAreaSize + addedColdAreaSize), e.g. 500 + 100 =
        /// 600 times its inward direction. The last one may be snapped to the outline, and
        /// consecutive offsets are joined at their intersection. Results are in local coordinates.
        /// </summary>
        public List<LineSegment3> GetShiftedLines(float addedColdAreaSize)
        {
            var lines = new List<LineSegment3>();
            for (int i = 0; i < ColdWallList.Count; i++)
            {
                var translateVector = InWardDirectionList[i] * (ColdAreaSize + addedColdAreaSize);
                var lineShifted = new LineSegment3(ColdWallList[i].StartPoint + translateVector, ColdWallList[i].EndPoint + translateVector);

                if (i == ColdWallList.Count - 1) 
                {
                    // Only the last shifted wall is fitted to the outline, and only when exactly
                    // two boundary hits are found.
                    var pointsIntersect = lineShifted.ExtendedLineAndGetPolygonIntersection(Geometry.Polygon);
                    if (pointsIntersect.Count == 2)
                    {
                        // The hit nearer the shifted start (judged from hit 0) becomes changeSC
                        // and the other becomes changeSC2.
                        var changeSC = pointsIntersect[0].DistanceTo(lineShifted.StartPoint) < pointsIntersect[0].DistanceTo(lineShifted.EndPoint) ? pointsIntersect[0] : pointsIntersect[1];
                        var changeSC2 = changeSC == pointsIntersect[0] ? pointsIntersect[1] : pointsIntersect[0];

                        var distanceMovedWall1 = changeSC.DistanceTo(lineShifted.StartPoint);
                        var distanceMovedWall2 = changeSC2.DistanceTo(lineShifted.EndPoint);

                        // An end is moved onto the boundary only if it lies within
                        // TargetFillSpacing * kcoldWallProjection. With defaults, an end 120 away
                        // snaps and one 400 away stays put.
                        if (distanceMovedWall1 <= this.TargetFillSpacing * kcoldWallProjection)
                        {
                            lineShifted = new LineSegment3(changeSC, lineShifted.EndPoint);
                        }
                        if (distanceMovedWall2 <= this.TargetFillSpacing * kcoldWallProjection)
                        {
                            lineShifted = new LineSegment3(lineShifted.StartPoint, changeSC2);
                        }
                    }
                }

                // lines[i - 1] is already final apart from its end, which is set to the shared
                // intersection, so the returned segments form a connected chain.
                if(i > 0)
                {
                    Vector3 intersection = new ();
                    var previousColdWall = lines[i-1];
                    if (lineShifted.LineIntersects(lines[i - 1], ref intersection))
                    {
                        previousColdWall.EndPoint = intersection;
                        lineShifted.StartPoint = intersection;
                        lines[i-1] = previousColdWall;
                    }
                }
                lines.Add(lineShifted);
            }
            return lines;
        }

        /// <summary>
        /// Builds the closed world outline of the band between the cold walls and their inward
        /// offsets, clipped to the room when it sticks out. With no cold walls it returns an empty
        /// list.
        /// </summary>
        public List<Vector3>  CalculateColdArea(float addedColdAreaSize = 0f) {
            if (ColdWallList.Count == 0) return new List<Vector3>();
            var transformation = this.GetNestedRigidTransformation();
            List<Vector3> points = new();

            Vector3 wVector = new();
            // Last direction pairs with the last wall; the band is fitted to the outline only at
            // the last wall.
            var translateVector = InWardDirectionList.Last() * (ColdAreaSize + addedColdAreaSize);
            var lineShifted = new LineSegment3(ColdWallList.Last().StartPoint + translateVector, ColdWallList.Last().EndPoint + translateVector);
           
            //Get the closest site of the polygon to the shifted wall
            var pointsIntersect = lineShifted.ExtendedLineAndGetPolygonIntersection(Geometry.Polygon);
            if (pointsIntersect.Count == 2)
            {
                var changeSC = pointsIntersect[0].DistanceTo(lineShifted.StartPoint) < pointsIntersect[0].DistanceTo(lineShifted.EndPoint) ? pointsIntersect[0] : pointsIntersect[1];
                var changeSC2 = changeSC == pointsIntersect[0] ? pointsIntersect[1] : pointsIntersect[0];

                var distanceMovedWall1 = changeSC.DistanceTo(lineShifted.StartPoint);
                var distanceMovedWall2 = changeSC2.DistanceTo(lineShifted.EndPoint);

                if (distanceMovedWall1 <= this.TargetFillSpacing * kcoldWallProjection)
                {
                    lineShifted = new LineSegment3(changeSC, lineShifted.EndPoint);
                }
                if (distanceMovedWall2 <= this.TargetFillSpacing * kcoldWallProjection)
                {
                    lineShifted = new LineSegment3(lineShifted.StartPoint, changeSC2);
                }
            }
            

            // Projects the snapped shifted ends back onto the last cold wall, so the band's base
            // can cover the range the snapped line spans.
            var pointOnWall = ColdWallList.Last().ClosestPointTo(lineShifted.EndPoint);
            var pointOnShifted = ColdWallList.Last().ClosestPointTo(lineShifted.StartPoint);
            double distance = 0;
            Vector3 extendColdWallToInfinity = new Vector3();
            Vector3 extendedFinalCorner = new Vector3();
            // From {wall start, projection of shifted start} × {wall end, projection of shifted
            // end}, keeps the farthest pair. Example: wall (0,0)-(1000,0), shifted start snapped
            // over (-200,0): the start becomes (-200,0). Ties keep the first pair found.
            var possibleDistance = new List<Vector3>
            {
                ColdWallList.Last().StartPoint,
                pointOnShifted,
            };
            //will return the extended ends of both ColdWallList.Last() and lineShifted
            foreach (var possibleCorner in possibleDistance)
            {
                var possibleFinalCorner = new List<Vector3>
                {
                    ColdWallList.Last().EndPoint,
                    pointOnWall,
                };
                foreach (var possibleFinalC in possibleFinalCorner)
                {
                    var tempDistance = possibleCorner.DistanceTo(possibleFinalC);
                    if (tempDistance > distance)
                    {
                        distance = tempDistance;
                        extendColdWallToInfinity = possibleCorner;
                        extendedFinalCorner = possibleFinalC;
                    }
                }
            }

            Vector3 intersection = new ();
            LineSegment3 coldWall;
            // A single wall starts at its possibly extended start. For a chain, the outline starts
            // at the first wall's unshifted start.
            if (ColdWallList.Count == 1)
            {
                transformation.TransformPoint(ref extendColdWallToInfinity, ref wVector);
            }
            else {
                coldWall = ColdWallList.FirstOrDefault();
                transformation.TransformPoint(ref coldWall.StartPoint, ref wVector);
            }
            points.Add(wVector);
            // Walks along the walls' outer side. The last wall uses the extended end, and exact
            // repeats are skipped.
            for (int i = 0; i < ColdWallList.Count; i++)
            {
                if (i == ColdWallList.Count - 1)
                {
                    transformation.TransformPoint(ref extendedFinalCorner, ref wVector);
                }
                else
                {
                    coldWall = ColdWallList[i];
                    transformation.TransformPoint(ref coldWall.EndPoint, ref wVector);
                }
                if (!points.Contains(wVector))
                    points.Add(wVector);
            }
            // Crosses the band's width to the shifted end of the last wall.
            transformation.TransformPoint(ref lineShifted.EndPoint, ref wVector);
            points.Add(wVector);


            // Walks back along the inner side. Each earlier wall is shifted and intersected with
            // the following shifted line to give an inner corner; when they don't meet, no corner
            // is added. After the loop lineShifted holds the first wall's shifted line, or the
            // last wall's when there is only one.
            for (int i = ColdWallList.Count - 2; i >= 0; i--)
            {
                var translateVector2 = InWardDirectionList[i] * (ColdAreaSize + addedColdAreaSize);
                var lineShifted2 = new LineSegment3(ColdWallList[i].StartPoint + translateVector2, ColdWallList[i].EndPoint + translateVector2);
                if (lineShifted2.LineIntersects(lineShifted, ref intersection))
                {
                    transformation.TransformPoint(ref intersection, ref wVector);
                    points.Add(wVector);
                }
                lineShifted = lineShifted2;
            }
            // Closes the inner side at the first shifted line's start, opposite the outline's
            // starting point.
            transformation.TransformPoint(ref lineShifted.StartPoint, ref wVector);
            points.Add(wVector);

            var polyPoints = GetWorldPoints();
            
            var polygon2 = new PolyLine3(polyPoints, true);


            bool isPointsInside = true;
            // Every point is tested against the world room outline before any clipping is decided.
            for (int i = 0; i < points.Count; i++)
            {
                if (!polygon2.IsInsidePolygon(points[i], true))
                    isPointsInside = false;
            }

            // Only when some point lies outside is the band replaced by its first intersection
            // region with the room. If there is no intersection, the unclipped points are kept.
            if(!isPointsInside)
            {
                var test = Polygon.CalculateIntersectionAreaPoints(points, polyPoints);
                if (test.Count > 0)
                {
                    points = test[0];
                }
            }

            // Merges collinear points, drops exact duplicates and closes the loop, as
            // GetWorldPoints does.
            var cleanUpPoints = GetSimplifiedPolygon(points).Distinct().ToList();
            cleanUpPoints.Add(cleanUpPoints[0]);
            return cleanUpPoints;
        }

        /// <summary>
        /// Removes middle points of straight runs. The direction from the last kept point to the
        /// current one is normalized when longer than 0.01. If its dot product with the previous
        /// direction is almost 1, the current point replaces the last kept one. Example:
        /// (0,0),(5,0),(10,0) gives (0,0),(10,0). The second point is always kept, since
        /// oldDirection starts as zero.
        /// </summary>
        public static List<Vector3> GetSimplifiedPolygon(List<Vector3> polyPoints)
        {
            var vertices = polyPoints;
            var oldDirection = new Vector3();
            var verticesList = new List<Vector3>();
            for (int i = 0; i < vertices.Count; i++)
            {
                var currentVertice = vertices[i];
                if (verticesList.Count > 0)
                {
                    var newDirection = verticesList.Last() - currentVertice;
                    if (newDirection.Length() > 1e-2f)
                    {
                        newDirection.Normalize();
                    }

                    if (oldDirection.DotProduct(newDirection).AlmostEqual(1.0))
                    {
                        verticesList[verticesList.Count - 1] = currentVertice;
                    }
                    else
                    {
                        verticesList.Add(currentVertice);
                        oldDirection = newDirection;
                    }
                }
                else
                {
                    verticesList.Add(currentVertice);
                }

            }
            return verticesList;
        }

        /// <summary>
        /// Splits the outline along a world-space line into two world-space point lists. The line
        /// is moved into local coordinates, vertices are visited from the edge where the crossing
        /// nearest the line's start lies, and points go to one part until a crossing switches to
        /// the other.
        /// </summary>
        public List<List<Vector3>> GetSplittedPolygonPointsFrom(LineSegment3 wSplitLine)
        {
            var xform = this.GetNestedRigidTransformation(); //from local coordinates to world coordinates
            
            // worldToLocal is the inverse transform, used only to bring the split line into local
            // coordinates. xform keeps mapping local results back to world below.
            var worldToLocal = xform;
            worldToLocal.Invert();

            Vector3 localSplitLineStart = new();
            Vector3 localSplitLineEnd = new();
            worldToLocal.TransformPoint(ref wSplitLine.StartPoint, ref localSplitLineStart);
            worldToLocal.TransformPoint(ref wSplitLine.EndPoint, ref localSplitLineEnd);

            var lSplitLine = new LineSegment3(localSplitLineStart, localSplitLineEnd);
            var localPolygonPoints = GetSimplifiedPolygon(Geometry.Polygon.ToPolygon3D().Edges.Select(e => e.StartPoint).ToList()).Distinct().ToList();
            
            var intersectPoints = new List<Vector3>();
            var intersectIndex = new List<int>();
            PolyLine3.IntersectWithListOfPoints(lSplitLine, localPolygonPoints, ref intersectPoints, ref intersectIndex, true);

            // Orders crossings by distance from the split line's start, keeping each crossing's
            // original position as Value so its edge index can be looked up.
            var sortedIntersectPoints = intersectPoints.Select((x, i) => new KeyValuePair<Vector3, int>(x, i)).OrderBy(x => x.Key.DistanceTo(lSplitLine.StartPoint)).ToList();

            var vertexIndexPolygonOffset = new List<int>();
            for (int i=0; i < localPolygonPoints.Count; i++)
            {
                var vertexPolygonOffset = 0;
                if (sortedIntersectPoints.Count>0 && intersectIndex.Count>0)
                {
                    // Same offset for every i: the edge index of the crossing nearest the line
                    // start. Example: 4 vertices with offset 2 visit vertices 2,3,0,1.
                    vertexPolygonOffset = intersectIndex[sortedIntersectPoints[0].Value];
                }
                vertexIndexPolygonOffset.Add((i + vertexPolygonOffset) % localPolygonPoints.Count);
            }

            var listOfVertices = new List<List<Vector3>>()
            {
                new(), new()
            };

            int splittedPolyIndex = 0;
            int intersectCounter = 0;

            for (int i=0; i<localPolygonPoints.Count; i++)
            {
                int index = vertexIndexPolygonOffset[i];
                var pointElement = localPolygonPoints[index];
                var nextPointElement = localPolygonPoints[index + 1 < localPolygonPoints.Count ? index + 1 : 0];

                Vector3 wPointElement = new();
                xform.TransformPoint(ref pointElement, ref wPointElement);

                listOfVertices[splittedPolyIndex].Add(wPointElement);

                // Only the first two crossings split the polygon; later ones are ignored.
                if (intersectCounter < 2)
                {
                    var polygonLine = new LineSegment3(pointElement, nextPointElement);
                    Vector3 intersection = new();

                    if (lSplitLine.Intersects(ref polygonLine, ref intersection, 1e-07))
                    {
                        // A crossing counts only if it matches the next expected crossing in
                        // sorted order within 0.01, so the parts switch in the order the line
                        // passes through.
                        if (sortedIntersectPoints[intersectCounter].Key.DistanceTo(intersection) < 0.01)
                        {
                            intersectCounter++;
                            xform.TransformPoint(ref intersection, ref wPointElement);
                            // The crossing point closes the current part and opens the other, so
                            // both parts share the cut edge. Example: a square cut across two
                            // opposite sides yields two rectangles.
                            listOfVertices[0].Add(wPointElement);
                            listOfVertices[1].Add(wPointElement);

                            //switch between 0 and 1
                            if (splittedPolyIndex == 0)
                            {
                                splittedPolyIndex = 1;
                            }
                            else if (splittedPolyIndex == 1)
                            {
                                splittedPolyIndex = 0;
                            }

                        }
                    }
                }
            }
            
            // Removes exact repeats within each part, e.g. a vertex lying exactly on the split
            // line.
            return listOfVertices.Select(vertices => vertices.Distinct().ToList()).ToList();

        }

        /// <summary>
        /// True when point lies strictly between the other two on X or on Y; one axis is enough.
        /// Example: (5,100) between (0,0) and (10,0) is true because X fits.
        /// </summary>
        public static bool isPointBetween(Vector3 point, Vector3 point2, Vector3 point3)
        {
            if ((point2.X < point.X && point.X < point3.X) || (point3.X < point.X && point.X < point2.X) || (point2.Y < point.Y && point.Y < point3.Y) || (point3.Y < point.Y && point.Y < point2.Y))
                return true;
            return false;
        }


            /// <summary>
            /// Returns exactly two entries: [remainder of the room, cold area], either of which may
            /// be null. With no cold walls, the first entry is a copy of this space and the second
            /// is null.
            /// </summary>
            public List<Space> GetColdWallSubSpaces(float addedColdAreaSize = 0f)
        {
            if (ColdWallList.Count == 0)
            {
                var space = new Space();
                space.CopyFrom(this);
                return new List<Space> { space, null };
            }

            List<Space> both = new() { null, null };
            var mainPoints = GetWorldPoints();
            // Distinct drops the closing repeat point before the area is used as a polygon.
            var coldAreaWorldCorners = CalculateColdArea(addedColdAreaSize).Distinct().ToList();
            var subtractPoints = Polygon.CalculateSubtractArea(coldAreaWorldCorners, mainPoints);
            // Only the first subtraction piece is used, and only when it has at least three
            // points.
            if (subtractPoints.Count > 0 && subtractPoints[0].Count >= 3)
            {
                // Built with desc "SubSpace", so the constructor neither snaps the entry point nor
                // chooses cold walls. The parent's local entry coordinates and rotation are passed
                // on.
                both[0] = SpaceFactory.Instance.FromWorldPolygon(new Polygon(GetSimplifiedPolygon(subtractPoints[0]).Distinct().ToList()), new Double2(EntryPoint.LocalValue.X, EntryPoint.LocalValue.Y), null, null, "SubSpace", null, Rotation);
                both[0].ColdAreaSize = ColdAreaSize;
                // Sub-space IDs are negative and derived from the parent's ID: ObjectID 7 or -7
                // gives -107 for the remainder and -108 for the cold area.
                both[0].ObjectID = -(System.Math.Abs(ObjectID) + 100);
            }

            if (coldAreaWorldCorners.Count >= 3)
            {
                both[1] = SpaceFactory.Instance.FromWorldPolygon(new Polygon(coldAreaWorldCorners), new Double2(EntryPoint.LocalValue.X, EntryPoint.LocalValue.Y), null, null, "SubSpace", null, Rotation);
                both[1].ColdAreaSize = ColdAreaSize;
                both[1].ObjectID = -(System.Math.Abs(ObjectID) + 101);
            }
            return both;
        }
    }
}
