/*
 * Models a floor area for underfloor heating layout. It holds routing settings, an entry point
 * snapped onto the outline, and a chain of cold walls, each paired by index with an inward
 * direction vector. The constructor chooses the cold walls and ApplyMargin moves them with the
 * outline margin. CalculateColdArea and GetShiftedLines offset them inward by ColdAreaSize to
 * build a strip along them. GetColdWallSubSpaces cuts that strip out of the world outline and
 * builds child spaces through SpaceFactory. Geometry is kept in local coordinates and converted
 * with the nested rigid transformation, so ColdWallList and InWardDirectionList must stay equal in
 * length and order.
 */
using BelviLix.AutoDesign.Domain.Common.Extensions;
using BelviLix.AutoDesign.Domain.Common.Interfaces;
using BelviLix.AutoDesign.Domain.Common.Models;
using BelviLix.AutoDesign.Domain.Models;
using BelviLix.AutoDesign.Domain.UFH.Enums;
using BelviLix.AutoDesign.Domain.UFH.Factories;
using BelviLix.AutoDesign.Domain.UFH.Services;
using BelviLix.AutoDesign.Engine.Interact.Enums;
using BelviLix.AutoDesign.Math.Models;
using MathNet.Numerics;
using System;
using System.Collections.Generic;
using System.Linq;
using LineSegment3 = BelviLix.AutoDesign.Math.Models.LineSegment3;

namespace BelviLix.AutoDesign.Domain.UFH.Models
{
	public class Space : SimulationPolygon, BelviLix.AutoDesign.Engine.Interfaces.Domain.ICopy<Space>, IEquatable<Space>
	{
		#region Properties

		/// <summary>
		/// Gets or sets the target fill spacing.
		/// </summary>
		public float TargetFillSpacing { get; set; } = 150f;

		/// <summary>
		/// Copied by CopyFrom and compared by Equals, but not read by any geometry method here.
		/// </summary>
		public float TargetDenserFillSpacing { get; set; } = 75f;

		/// <summary>
		/// Copied by CopyFrom but not part of Equals.
		/// </summary>
		public bool IsLoadedProperly { get; set; } = true;

		/// <summary>
		/// Gets or sets the size of the cold area.
		/// </summary>
		public float ColdAreaSize { get; set; } = 500f;

		/// <summary>
		/// Multiplied by TargetFillSpacing to get the snap distance. With the defaults, 150 * 2 =
		/// 300, so an end of the last offset cold wall within 300 of the outline is moved onto it.
		/// </summary>
		public int kcoldWallProjection { get; set; } = 2;

		/// <summary>
		/// Gets or sets the list of cold wall line segments.
		/// </summary>
		public List<LineSegment3> ColdWallList { get; set; } = new List<LineSegment3>();

		/// <summary>
		/// Gets or sets the list of inward direction
		/// </summary>
		List<Vector3> InWardDirectionList { get; set; } = new List<Vector3>();

		/// <summary>
		/// Gets or sets the target routing pattern
		/// </summary>
		public PatternType TargetRoutingPattern { get; set; }

		/// <summary>
		/// Read and written only through SetMovedEntryPoint and GetMovedEntryPoint; CopyFrom and
		/// Equals leave it out.
		/// </summary>
		private Vector3 movedEntryPoint { get; set; }

		/// <summary>
		/// Within this class it is only carried over by CopyFrom.
		/// </summary>
		public double minimumSegmentLength { get; set; } = 75;
		public bool revitAnglesMode { get; set; }

		/// <summary>
		/// CopyFrom overwrites this default with the source's value.
		/// </summary>
		public override ObjectType Type { get; set; } = ObjectType.FloorNew;

		/// <summary>
		/// Written only by ApplyMargin, as the margin cast to float; CopyFrom does not carry it
		/// over.
		/// </summary>
		public float DistanceFromWall { get; set; }

		/// <summary>
		/// Max length of all directions of boundary rectangle
		/// </summary>
		public static int MaxEdgeDistance { get; private set; } = 300;

		/// <summary>
		/// Static bounds that only Space itself can change; no method here reads them.
		/// </summary>
		public static int MaxFillSpacing { get; private set; } = 150;

		public static int MinFillSpacing { get; private set; } = 50;


		#endregion Properties

		#region Constructors

		/// <summary>
		///   Create empty space
		/// </summary>
		public Space() : base(null)
		{
			// Parented to this space, so the entry point follows the space's transformation; it
			// starts at the local origin.
			EntryPoint = new SimulationPosition(new TransformationParentProvider(this),
				0,
				0,
				0);
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="Space" /> class.
		/// </summary>
		/// <param name="geom">The geom.</param>
		/// <param name="position">The position.</param>
		/// <param name="rotation">The rotation.</param>
		/// <param name="desc"></param>
		public Space(PolygonGeometry geom,
			Vector3 position,
			Vector3 entryPoint,
			double rotation,
			List<LineSegment3> coldWalls = null,
			List<Vector3> inWardDirections = null,
			string desc = "") : base(null, geom)
		{
			// Position and rotation are set before EntryPoint is built, so the entry point's
			// parent transform is already final.
			Position.LocalPoint = position;
			Description = desc;
			RotationZ = rotation;
			// Provisional entry point; it is replaced by the snapped one below unless desc is
			// "SubSpace".
			EntryPoint = new SimulationPosition(new TransformationParentProvider(this),
				entryPoint.X,
				entryPoint.Y,
				0);

			// Spaces created as "SubSpace" (see GetColdWallSubSpaces) skip outline snapping and
			// cold-wall selection, so their ColdWallList stays empty whatever coldWalls holds.
			if (desc != "SubSpace")
			{
				var simplifiedPoly = new List<Vector3>();
				simplifiedPoly.Capacity = geom.Polygon.Vertices.Count();
				foreach (var v in geom.Polygon.Vertices)
				{
					// Z is dropped so the outline and entry point are compared in the XY plane.
					simplifiedPoly.Add(new Vector3(v.X, v.Y, 0));
				}

				var lines = new PolyLine3(simplifiedPoly, true);
				// Item1 is the nearest point on the closed outline, so an entry point given inside
				// or outside the polygon ends up on its boundary.
				var entryPointOnSpacePolygon = lines.ClosestPointAndEdge(entryPoint).Item1;
				EntryPoint = new SimulationPosition(new TransformationParentProvider(this),
					entryPointOnSpacePolygon.X,
					entryPointOnSpacePolygon.Y,
					0);

				// Only its length is used, as the probe distance when choosing which side of the
				// longest wall is inside.
				var entryWall = lines.Edges.MinBy(e => e.Length());

				if (coldWalls == null)
				{
					List<LineSegment3> current = lines.Edges;
					// With no cold walls supplied, the longest outline edge becomes the single
					// cold wall.
					var wall = current.MaxBy(e => e.Length());
					var wallMidPoint = new Vector3((wall.EndPoint.X + wall.StartPoint.X) / 2,
						(wall.EndPoint.Y + wall.StartPoint.Y) / 2,
						0);
					var dir = wall.Direction();
					// Turns the wall direction a quarter turn about Z to get a normal. The
					// midpoint is then probed along it at half the shortest edge's length. For a
					// wall along +X, the normal is +Y; if the point above the midpoint falls
					// outside, the normal is flipped to -Y.
					dir.RotateAngleAxis(System.Math.PI / 2, new Vector3(0, 0, 1));
					if (!lines.IsInsidePolygon(wallMidPoint + dir * (entryWall.Length() / 2)))
					{
						dir = dir * -1;
					}

					// A fresh segment with the same endpoints is stored, not the edge object from
					// the polyline.
					ColdWallList.Add(new LineSegment3(wall.StartPoint, wall.EndPoint));
					InWardDirectionList.Add(dir);
				}
				else if (coldWalls.Count > 0)
				{
					// With more than two walls, keeps the adjacent pair in list order with the
					// largest summed length. For lengths 400, 300 and 500, the sums are 700 at
					// index 0 and 800 at index 1, so walls 1 and 2 are kept. Because cw stops at
					// Count - 2, the pair (last, first) is never tried. On ties, the earlier pair
					// wins because the test is strict.
					if (coldWalls.Count > 2)
					{
						//select the two walls edge which are connected and and summ of length is max 
						double maxChainOffset = 0;
						int startIndex = 0;
						for (int cw = 0; cw < coldWalls.Count - 1; cw++)
						{
							double chainOffset = coldWalls[cw % coldWalls.Count].Length()
							                     + coldWalls[(cw + 1) % coldWalls.Count].Length();
							if (chainOffset > maxChainOffset)
							{
								maxChainOffset = chainOffset;
								startIndex = cw;
							}
						}

						ColdWallList = coldWalls.GetRange(startIndex, 2);
						// inWardDirections must have at least startIndex + 2 entries so it stays
						// aligned with the chosen walls.
						InWardDirectionList = inWardDirections.GetRange(startIndex, 2);
					}
					else
					{
						// The caller's lists are assigned directly, so they are shared with this
						// space. Later in-place edits, as in ApplyMargin or GetColdWallSubSpaces,
						// are visible to the caller. An empty coldWalls list leaves ColdWallList
						// empty.
						ColdWallList = coldWalls;
						InWardDirectionList = inWardDirections;
					}
				}
			}
		}

		#endregion Constructors

		public void SetMovedEntryPoint(Vector3 point)
		{
			movedEntryPoint = point;
		}

		public Vector3 GetMovedEntryPoint()
		{
			return movedEntryPoint;
		}

		/// <summary>
		/// Shifts every cold wall by |margin| along its normalized inward direction: inward for a
		/// positive margin, outward for a negative one. Each wall after the first is then trimmed
		/// against the already-moved previous wall, so the chain stays joined at a shared corner.
		/// </summary>
		public override void ApplyMargin(double margin)
		{
			base.ApplyMargin(margin);
			DistanceFromWall = (float)margin;
			// Nothing to move when there are no cold walls or the two lists are out of step.
			if (ColdWallList?.Any() != true ||
			    ColdWallList?.Count != InWardDirectionList?.Count) return; // Validate
			for (var i = 0; i < ColdWallList.Count; i++)
			{
				// Normalize the direction
				var offsetDirection = InWardDirectionList[i];
				offsetDirection.Normalize();

				// Negate direction if offset is negative
				if (margin < 0)
				{
					offsetDirection.Negate();
				}

				// Apply scaled offset
				offsetDirection.Multiply(System.Math.Abs(margin));

				var line = ColdWallList[i];

				line = line.Move(offsetDirection);

				// The previous entry was already moved and written back, so the corner is found
				// between two moved lines; its end and this line's start are both set to that
				// point.
				if (i > 0)
				{
					Vector3 intersectionPoint = default;
					LineSegment3 prevLine = ColdWallList[i - 1];
					if (line.LineIntersects(ColdWallList[i - 1], ref intersectionPoint))
					{
						prevLine.EndPoint = intersectionPoint;
						line.StartPoint = intersectionPoint;
						ColdWallList[i - 1] = prevLine;
					}
				}

				ColdWallList[i] = line;
			}
		}


		public override bool Equals(object other)
		{
			return other is Space otherSpace ? Equals(otherSpace) : false;
		}

		/// <summary>
		/// Compares fill spacings, cold walls and directions in order, cold area size, the
		/// simplified world outline and the entry point. TargetRoutingPattern, IsLoadedProperly,
		/// Type, DistanceFromWall and the moved entry point are not compared.
		/// </summary>
		public bool Equals(Space other)
		{
			if (other == null) return false;

			if (!TargetFillSpacing.Equals(other.TargetFillSpacing)) return false;
			if (!TargetDenserFillSpacing.Equals(other.TargetDenserFillSpacing)) return false;

			if (ColdWallList.Count != other.ColdWallList.Count) return false;
			if (InWardDirectionList.Count != other.InWardDirectionList.Count) return false;
			for (var i = 0; i < other.ColdWallList.Count; i++)
				if (!ColdWallList[i].Equals((object)other.ColdWallList[i]))
					return false;

			for (var i = 0; i < other.InWardDirectionList.Count; i++)
				if (!InWardDirectionList[i].Equals(other.InWardDirectionList[i]))
					return false;

			if (ColdAreaSize != other.ColdAreaSize) return false;

			// Points are compared pairwise in order, so the same outline starting at a different
			// vertex counts as unequal.
			var pointsA = GetWorldPoints();
			var pointsB = other.GetWorldPoints();
			if (pointsA.Count != pointsB.Count) return false;

			for (var i = 0; i < pointsB.Count; i++)
				if (!pointsA[i].Equals(pointsB[i]))
					return false;

			// Only the entry point uses a tolerance (MathNet Precision.AlmostEqual); all other
			// values are compared exactly.
			var entryPointA = EntryPoint.GetWorldDoubleArray();
			var entryPointB = other.EntryPoint.GetWorldDoubleArray();

			for (var i = 0; i < entryPointB.Length; i++)
				if (!Precision.AlmostEqual(entryPointA[i], entryPointB[i]))
					return false;

			return true;
		}

		/// <summary>
		/// Always parented to the owning space; CopyFrom builds a new one instead of sharing the
		/// source's.
		/// </summary>
		public SimulationPosition EntryPoint { get; private set; }

		/// <summary>
		/// The base copy runs first, so the new entry point is attached to this space with its
		/// transform already copied. The entry point is rebuilt from the source's local value. The
		/// cold-wall lists become new lists, so adding or replacing entries in one space does not
		/// affect the other. movedEntryPoint, DistanceFromWall and kcoldWallProjection are not
		/// copied.
		/// </summary>
		public void CopyFrom(Space other)
		{
			base.CopyFrom(other);

			var otherEntryPoint = other.EntryPoint.LocalValue;

			IsLoadedProperly = other.IsLoadedProperly;

			TargetRoutingPattern = other.TargetRoutingPattern;
			minimumSegmentLength = other.minimumSegmentLength;
			revitAnglesMode = other.revitAnglesMode;

			EntryPoint = new SimulationPosition(new TransformationParentProvider(this),
				otherEntryPoint.X,
				otherEntryPoint.Y,
				otherEntryPoint.Z);
			TargetFillSpacing = other.TargetFillSpacing;
			TargetDenserFillSpacing = other.TargetDenserFillSpacing;

			ColdWallList = other.ColdWallList.ToList();
			InWardDirectionList = other.InWardDirectionList.ToList();

			ColdAreaSize = other.ColdAreaSize;

			Type = other.Type;
		}


		/// <summary>
		/// Flattens the world outline to Z = 0 and simplifies it with a 0.0001 tolerance. It then
		/// removes repeated points and appends the first point to close the ring. The result is
		/// always closed, and points[0] requires at least one vertex.
		/// </summary>
		public List<Vector3> GetWorldPoints()
		{
			var worldPoly = GetWorldPolygon().Vertices.Select(v => new Vector3(v.X, v.Y, 0)).ToList()
				.GetSimplifiedPolygon(0.0001f);

			var points = worldPoly.Distinct().ToList();
			points.Add(points[0]);

			return points.ToList();
		}

		/// <summary>
		/// Width and height of the local axis-aligned bounding box; for min (0,0) and max
		/// (4000,3000), it returns (4000,3000,0).
		/// </summary>
		public Vector3 GetBoundaryRectSize()
		{
			var rect = GeometryExtensions.GetBoundingRect(Geometry.Polygon);
			var min = rect.minPoint;
			var max = rect.maxPoint;
			return new Vector3(System.Math.Abs(max.X - min.X), System.Math.Abs(max.Y - min.Y), 0);
		}

		/// <summary>
		/// Returns the local bounding box's four corners, plus the first repeated to close the
		/// ring, mapped to world. With a rotated space this is a rotated rectangle, not a
		/// world-aligned box.
		/// </summary>
		public List<Vector3> GetWorldBoundaryPoints()
		{
			RigidTransformation3 worldTransformations = SimulatableExtensions.GetNestedRigidTransformation(this);
			var rect = GeometryExtensions.GetBoundingRect(Geometry.Polygon);
			var min = rect.minPoint;
			var max = rect.maxPoint;

			List<Vector3> pointsLocal = new List<Vector3>()
			{
				min,
				new Vector3(max.X, min.Y, 0),
				max,
				new Vector3(min.X, max.Y, 0),
				min
			};

			Vector3 pointWorld = default;

			return pointsLocal.Select(p =>
			{
				worldTransformations.TransformPoint(ref p, ref pointWorld);
				return pointWorld;
			}).ToList();
		}

		/// <summary>
		/// Gets the random points.
		/// </summary>
		/// <param name="n">The amount.</param>
		/// <returns></returns>

		public List<Vector3> SamplePoints(int n)
		{
			//Generate random points in the area and return only the ones withing the polygon.

			var rand = new Random();
			// Makes n attempts and keeps only the points inside the local outline, so the result
			// can hold fewer than n points. The polygon keeps each vertex's Z here.
			var finalPoints = new List<Vector3>();

			var simplifiedPoly = new List<Vector3>();
			simplifiedPoly.Capacity = Geometry.Polygon.Vertices.Count();
			foreach (var v in Geometry.Polygon.Vertices)
			{
				simplifiedPoly.Add(new Vector3(v.X, v.Y, v.Z));
			}

			var lines = new PolyLine3(simplifiedPoly, true);

			for (var i = 0; i < n; i++)
			{
				//random coefficient between  0 and 1
				var point = GetRandomPoint((float)rand.NextDouble(), (float)rand.NextDouble());

				if (lines.IsInsidePolygon(point)) finalPoints.Add(point);
			}

			return finalPoints;
		}

		/// <summary>
		/// Direction of the longest edge of the world outline, so it already includes the space's
		/// rotation.
		/// </summary>
		Vector3 GetLongestWolrdWallDirection()
		{
			var simplifiedPoly = new List<Vector3>();
			simplifiedPoly.Capacity = GetWorldPolygon().Vertices.Count();

			foreach (var v in GetWorldPolygon().Vertices)
			{
				simplifiedPoly.Add(new Vector3(v.X, v.Y, v.Z));
			}

			var polylines = new PolyLine3(simplifiedPoly, true);
			var polyDirection = polylines.Edges.MaxBy(v => v.Length()).Direction();

			return polyDirection;
		}

		/// <summary>
		/// Tries the names in priority order. "ColdWall" applies only when cold walls exist; it
		/// maps the longest cold wall's direction to world with TransformDirection. "Longest"
		/// always returns. Unknown names are skipped. For ["ColdWall","Longest"] with no cold
		/// walls, the longest outline edge is used.
		/// </summary>
		public Vector3 GetWallDirection(List<string> priorityList)
		{
			foreach (var wDir in priorityList)
			{
				switch (wDir)
				{
					case "ColdWall":
						if (ColdWallList.Count > 0)
						{
							var coldWallDir = ColdWallList.MaxBy(e => e.Length()).Direction();
							var PolyDirection = new Vector3(0, 0, 0);

							var spaceTr = SimulatableExtensions.GetNestedRigidTransformation(this);

							spaceTr.TransformDirection(ref coldWallDir, ref PolyDirection);

							return PolyDirection;
						}

						break;
					case "Longest":
						return GetLongestWolrdWallDirection();
				}
			}

			return GetLongestWolrdWallDirection();
		}

		/// <summary>
		/// Lists the first wall's start, then each wall's end, in world coordinates. Exact repeats
		/// are skipped, so two joined walls give three corners.
		/// </summary>
		public List<Vector3> GetWorldColdWallCornersList()
		{
			var spaceTr = SimulatableExtensions.GetNestedRigidTransformation(this);
			var cornersList = new List<Vector3>();

			if (ColdWallList.Count > 0)
			{
				var point = new Vector3(0, 0, 0);
				var start = ColdWallList.FirstOrDefault().StartPoint;
				spaceTr.TransformPoint(ref start, ref point);

				cornersList.Add(point);

				for (var i = 0; i < ColdWallList.Count; i++)
				{
					var wall = ColdWallList[i];
					spaceTr.TransformPoint(ref wall.EndPoint, ref point);
					if (!cornersList.Contains(point)) cornersList.Add(point);
				}
			}

			return cornersList;
		}


		/// <summary>
		/// Same corner walk as GetWorldColdWallCornersList when cold walls exist. Otherwise it
		/// returns the two ends of the longest world outline edge, which are already in world
		/// coordinates.
		/// </summary>
		public List<Vector3> GetWorldCornersList()
		{
			var cornersList = new List<Vector3>();

			if (ColdWallList.Count > 0)
			{
				var spaceTr = SimulatableExtensions.GetNestedRigidTransformation(this);
				var point = new Vector3(0, 0, 0);
				var start = ColdWallList.FirstOrDefault().StartPoint;
				spaceTr.TransformPoint(ref start, ref point);

				cornersList.Add(point);

				for (var i = 0; i < ColdWallList.Count; i++)
				{
					var wall = ColdWallList[i];
					spaceTr.TransformPoint(ref wall.EndPoint, ref point);
					if (!cornersList.Contains(point)) cornersList.Add(point);
				}
			}
			else
			{
				var simplifiedPoly = new List<Vector3>();
				simplifiedPoly.Capacity = GetWorldPolygon().Vertices.Count();

				foreach (var v in GetWorldPolygon().Vertices)
				{
					simplifiedPoly.Add(new Vector3(v.X, v.Y, v.Z));
				}

				var polylines = new PolyLine3(simplifiedPoly, true);
				var longestEdge = polylines.Edges.MaxBy(v => v.Length());
				cornersList.Add(longestEdge.StartPoint);
				cornersList.Add(longestEdge.EndPoint);
			}

			return cornersList;
		}

		/// <summary>
		/// Offsets each cold wall by its inward direction times (ColdAreaSize + addedColdAreaSize);
		/// that equals the offset distance only if the direction is unit length. Only the last line
		/// is snapped to the outline, and consecutive lines are trimmed to their crossing.
		/// </summary>
		public List<LineSegment3> GetShiftedLines(float addedColdAreaSize)
		{
			var shiftedLines = new List<LineSegment3>();

			for (var i = 0; i < ColdWallList.Count; i++)
			{
				var direction = InWardDirectionList[i] * (ColdAreaSize + addedColdAreaSize);
				var offsetLine = new LineSegment3(ColdWallList[i].StartPoint + direction,
					ColdWallList[i].EndPoint + direction);

				if (i == ColdWallList.Count - 1)
				{
					// The last offset line is extended until it hits the local outline; the snap
					// is applied only when exactly two hits are found.
					var intersectionPoints = offsetLine.ExtendedLineAndGetPolygonIntersection(Geometry.Polygon);
					if (intersectionPoints.Count == 2)
					{
						// Hit 0 is treated as the start-side hit if it is nearer the offset start
						// than the offset end; otherwise hit 1 is.
						Vector3 intersectionPoint1 = intersectionPoints[0].DistanceTo(offsetLine.StartPoint) <
						                             intersectionPoints[0].DistanceTo(offsetLine.EndPoint)
							? intersectionPoints[0]
							: intersectionPoints[1];
						Vector3 intersectionPoint2 = intersectionPoint1 == intersectionPoints[0]
							? intersectionPoints[1]
							: intersectionPoints[0];


						var distanceFromColdStart = intersectionPoint1.DistanceTo(offsetLine.StartPoint);
						var distanceFromColdEnd = intersectionPoint2.DistanceTo(offsetLine.EndPoint);

						// An end within TargetFillSpacing * kcoldWallProjection of its hit is
						// moved onto the outline. With defaults, a start 120 from its hit is
						// snapped and one 350 away is not.
						if (distanceFromColdStart <= TargetFillSpacing * kcoldWallProjection)
							offsetLine = new LineSegment3(intersectionPoint1, offsetLine.EndPoint);
						if (distanceFromColdEnd <= TargetFillSpacing * kcoldWallProjection)
							offsetLine = new LineSegment3(offsetLine.StartPoint, intersectionPoint2);
					}
				}


				// Ryhmien väliset pisteet

				if (i > 0)
				{
					// shiftedLines[i - 1] is the previous offset line; if the two cross, the
					// previous end and this start both become the crossing.
					Vector3 intersectionPoint = default;
					LineSegment3 lastLine = shiftedLines[i - 1];
					if (offsetLine.LineIntersects(shiftedLines[i - 1], ref intersectionPoint))
					{
						lastLine.EndPoint = intersectionPoint;
						offsetLine.StartPoint = intersectionPoint;
						shiftedLines[i - 1] = lastLine;
					}
				}


				shiftedLines.Add(offsetLine);
			}


			return shiftedLines;
		}

		/// <summary>
		/// Calculates the cold area.
		/// </summary>
		/// <returns></returns>
		public List<Vector3> CalculateColdArea(float addedColdAreaSize = 0)
		{
			//If no cold walls return empty list
			if (ColdWallList.Count == 0) return new List<Vector3>();

			//Get rigid transform from local to world coords
			var spaceTr = SimulatableExtensions.GetNestedRigidTransformation(this);

			//Polygon used for world coordinates
			List<Vector3> coldPolyWorldPoints = new List<Vector3>();
			// Reused as the output slot for every point transformed below.
			Vector3 worldPoint = default;

			// The offset is built from the last cold wall only; earlier walls are offset in the
			// backward walk further down.
			var dir = InWardDirectionList.Last() * (ColdAreaSize + addedColdAreaSize);

			var offsetLine = new LineSegment3(ColdWallList.Last().StartPoint + dir,
				ColdWallList.Last().EndPoint + dir);
			var intersectionPoints = offsetLine.ExtendedLineAndGetPolygonIntersection(Geometry.Polygon);
			if (intersectionPoints.Count == 2)
			{
				Vector3 intersectionPoint1 = intersectionPoints[0].DistanceTo(offsetLine.StartPoint) <
				                             intersectionPoints[0].DistanceTo(offsetLine.EndPoint)
					? intersectionPoints[0]
					: intersectionPoints[1];
				Vector3 intersectionPoint2 = intersectionPoint1 == intersectionPoints[0]
					? intersectionPoints[1]
					: intersectionPoints[0];


				var distanceFromColdStart = intersectionPoint1.DistanceTo(offsetLine.StartPoint);
				var distanceFromColdEnd = intersectionPoint2.DistanceTo(offsetLine.EndPoint);

				if (distanceFromColdStart <= TargetFillSpacing * kcoldWallProjection)
					offsetLine = new LineSegment3(intersectionPoint1, offsetLine.EndPoint);
				if (distanceFromColdEnd <= TargetFillSpacing * kcoldWallProjection)
					offsetLine = new LineSegment3(offsetLine.StartPoint, intersectionPoint2);
			}

			//Distance between ClosestPoint and StartPoint of last ColdWall will be the hypotenuse (maxLength)
			var closestPoint1 = ColdWallList.Last().ClosestPointTo(offsetLine.EndPoint);
			// Projections of the snapped offset ends back onto the last cold wall.
			var closestPoint2 = ColdWallList.Last().ClosestPointTo(offsetLine.StartPoint);

			// Picks, from {wall start, projection of offset start} and {wall end, projection of
			// offset end}, the pair farthest apart. This widens the last wall's span to cover any
			// snapped offset line.
			double maxLength = 0;
			Vector3 planeCoord1 = new Vector3();
			Vector3 planeCoord2 = new Vector3();

			List<Vector3> loopPointCheck = new List<Vector3>();
			loopPointCheck.Add(ColdWallList.Last().StartPoint);
			loopPointCheck.Add(closestPoint2);

			foreach (var point in loopPointCheck)
			{
				List<Vector3> listTocheck = new List<Vector3>();
				listTocheck.Add(ColdWallList.Last().EndPoint);
				listTocheck.Add(closestPoint1);

				foreach (var pointToCheck in listTocheck)
				{
					var distPoints = point.DistanceTo(pointToCheck);
					if (distPoints > maxLength)
					{
						maxLength = distPoints;
						planeCoord1 = point;
						planeCoord2 = pointToCheck;
					}
				}
			}

			// A single wall starts the strip at the widened start; with several walls, the strip
			// starts at the first wall's start.
			if (ColdWallList.Count == 1)
			{
				var start = planeCoord1;
				spaceTr.TransformPoint(ref start, ref worldPoint);
				coldPolyWorldPoints.Add(worldPoint);
			}
			else
			{
				var start = ColdWallList.FirstOrDefault().StartPoint;
				spaceTr.TransformPoint(ref start, ref worldPoint);
				coldPolyWorldPoints.Add(worldPoint);
			}

			// The ends of all walls but the last are added as corners; the last wall contributes
			// the widened end planeCoord2.
			for (var i = 0; i < ColdWallList.Count; i++)
			{
				var last = ColdWallList.Count - 1;
				var point = new Vector3(0, 0, 0);
				if (i == last)
				{
					spaceTr.TransformPoint(ref planeCoord2, ref point);
				}
				else
				{
					var wall = ColdWallList[i];
					spaceTr.TransformPoint(ref wall.EndPoint, ref point);
				}

				if (!coldPolyWorldPoints.Contains(point)) coldPolyWorldPoints.Add(point);
			}

			// Continues across to the offset side, at the end of the last offset line.
			spaceTr.TransformPoint(ref offsetLine.EndPoint, ref worldPoint);
			coldPolyWorldPoints.Add(worldPoint);

			Vector3 splinePoint = new Vector3();

			// Walks the earlier walls backwards and adds the crossing of each pair of consecutive
			// offset lines. A pair that does not cross adds no corner. Afterwards offsetLine is
			// the first wall's offset, whose start closes the strip. Example with one wall from
			// (0,0) to (4000,0), inward (0,1), ColdAreaSize 500 and a 4000-wide room: this loop
			// does not run. The strip is (0,0), (4000,0), (4000,500), (0,500) before the world
			// transform.
			for (var i = ColdWallList.Count - 2; i >= 0; i--)
			{
				var direction = InWardDirectionList[i] * (ColdAreaSize + addedColdAreaSize);
				var offsetNextLine = new LineSegment3(ColdWallList[i].StartPoint + direction,
					ColdWallList[i].EndPoint + direction);

				if (offsetNextLine.LineIntersects(offsetLine, ref splinePoint))
				{
					spaceTr.TransformPoint(ref splinePoint, ref worldPoint);
					coldPolyWorldPoints.Add(worldPoint);
				}
				offsetLine = offsetNextLine;
			}

			spaceTr.TransformPoint(ref offsetLine.StartPoint, ref worldPoint);
			coldPolyWorldPoints.Add(worldPoint);

			var entirePolygon = GetWorldPoints();

			var bounds = new PolyLine3(entirePolygon, true);
			bool isInside = true;
			// Every strip point is tested against the closed world outline.
			for (var i = 0; i < coldPolyWorldPoints.Count; i++)
			{
				if (!bounds.IsInsidePolygon(coldPolyWorldPoints[i])) isInside = false;
			}

			//Validation in case coldPoly includes points outside the polygon
			if (!isInside)
			{
				// The strip is clipped to the outline. If several pieces result only the first is
				// kept, and if none result the unclipped strip stays.
				var subtractedPolys =
					Polygon.CalculateIntersectionAreaPoints(coldPolyWorldPoints, entirePolygon);
				if (subtractedPolys.Count > 0) coldPolyWorldPoints = subtractedPolys.First();
			}

			// The result is simplified, stripped of repeats and closed by repeating the first
			// point, in world coordinates.
			var coldPolyFinalPoints = coldPolyWorldPoints.GetSimplifiedPolygon(0.0001f).Distinct()
				.ToList();
			coldPolyFinalPoints.Add(coldPolyFinalPoints[0]);
			return coldPolyFinalPoints;
		}

		/// <summary>
		/// Splits space into multiple spaces by the given splitter line
		/// </summary>
		/// <param name="wSplitLine">Split line</param>
		/// <returns></returns>
		public List<List<Vector3>> GetSplittedPolygonPointsFrom(BelviLix.AutoDesign.Math.Models.LineSegment3 wSplitLine)
		{
			//to local points and subtract
			RigidTransformation3 spaceTr = SimulatableExtensions.GetNestedRigidTransformation(this);
			// The inverse maps the world split line into local space; spaceTr is used below in the
			// forward direction to return points to world.
			RigidTransformation3 spaceLocalTr = spaceTr;
			spaceLocalTr.Invert();
			Vector3 toLocalStart = default;
			Vector3 toLocalEnd = default;
			spaceLocalTr.TransformPoint(ref wSplitLine.StartPoint, ref toLocalStart);
			spaceLocalTr.TransformPoint(ref wSplitLine.EndPoint, ref toLocalEnd);
			var lSplitLine = new BelviLix.AutoDesign.Math.Models.LineSegment3(toLocalStart, toLocalEnd);

			// Local outline vertices, taken as edge start points, simplified and with repeats
			// removed.
			var polyPoints = Geometry.Polygon.ToPolygon3D().Edges.Select(e => e.StartPoint).ToList()
				.GetSimplifiedPolygon(0.0001f).Distinct().ToList();
			var intersectPoints = new List<Vector3>();
			var edgeIndexes = new List<int>();

			Math.Models.PolyLine3.IntersectWithListOfPoints(lSplitLine, polyPoints, ref intersectPoints,
				ref edgeIndexes);

			// Each hit is paired with its index in intersectPoints and sorted by distance from the
			// split start. intersectSorted[0] is the nearest hit, and its Value selects the
			// matching entry in edgeIndexes.
			List<KeyValuePair<Vector3, int>> intersectSorted = intersectPoints
				.Select((x, i) => new KeyValuePair<Vector3, int>(x, i))
				.OrderBy(x => x.Key.DistanceTo(lSplitLine.StartPoint))
				.ToList();


			List<int> edgeEdited = new List<int>();

			// Rotates the vertex order to begin at the edge holding the nearest hit. For 4
			// vertices and a hit on edge 2 the order is 2, 3, 0, 1; with no hits it stays 0, 1, 2,
			// 3.
			for (int i = 0; i < polyPoints.Count; i++)
			{
				int targetEdgeIndex = 0;
				if (intersectSorted.Count > 0 && edgeIndexes.Count > 0)
				{
					targetEdgeIndex = edgeIndexes[intersectSorted[0].Value];
				}

				edgeEdited.Add((i + targetEdgeIndex) % polyPoints.Count);
			}

			List<List<Vector3>> subPolygons = new List<List<Vector3>>();
			subPolygons.Add(new List<Vector3>());
			subPolygons.Add(new List<Vector3>());

			// listIndex selects the sub-polygon receiving vertices; splitStartIndex counts the
			// crossings used, at most two.
			var listIndex = 0;
			var splitStartIndex = 0;

			//Add points
			for (int i = 0; i < polyPoints.Count; i++)
			{
				int edgeIndex = edgeEdited[i];
				Vector3 p1 = polyPoints[edgeIndex];
				Vector3 p2 =
					polyPoints[(edgeIndex + 1) < polyPoints.Count ? edgeIndex + 1 : 0];

				//local to world
				Vector3 pWorld = default;
				spaceTr.TransformPoint(ref p1, ref pWorld);


				subPolygons[listIndex].Add(pWorld);
				if (splitStartIndex < 2)
				{
					BelviLix.AutoDesign.Math.Models.LineSegment3 edgeTest =
						new BelviLix.AutoDesign.Math.Models.LineSegment3(p1, p2);
					Vector3 intersectionPoint = default;
					// A crossing counts only if it lies within 0.01 of the next expected sorted
					// hit. It is then added to both sub-polygons, and later vertices go to the
					// other list. With no valid crossing, list 0 gets every vertex and list 1
					// stays empty.
					if (lSplitLine.Intersects(ref edgeTest, ref intersectionPoint, 1e-07))
					{
						var topPoint2 = intersectSorted[splitStartIndex].Key;
						if (topPoint2.DistanceTo(intersectionPoint) < 0.01)
						{
							splitStartIndex++;

							//intersection to world
							spaceTr.TransformPoint(ref intersectionPoint, ref pWorld);

							subPolygons[0].Add(pWorld);
							subPolygons[1].Add(pWorld);
							if (listIndex == 0) listIndex = 1;
							else if (listIndex == 1) listIndex = 0;
						}
					}
				}
			}

			// Repeats are removed from each sub-polygon; both hold world points and neither is
			// closed.
			return subPolygons.Select(x => x.Distinct().ToList()).ToList();
		}

		/// <summary>
		/// True when point lies strictly between the other two in X or strictly between them in Y;
		/// one axis is enough. Point (5,100) with (0,0) and (10,0) returns true.
		/// </summary>
		public static bool isPointBetween(Vector3 point, Vector3 point2, Vector3 point3)
		{
			// returns true if `point` lies between `point2` and `point3`, i.s., within rectangle
			if ((point2.X < point.X && point.X < point3.X) || (point3.X < point.X && point.X < point2.X) ||
			    (point2.Y < point.Y && point.Y < point3.Y) || (point3.Y < point.Y && point.Y < point2.Y))
				return true;

			return false;
		}

		/// <summary>
		/// Always returns two slots: [outline minus cold strip, cold strip], either of which may be
		/// null. With no cold walls, it returns a copy of this space and null.
		/// </summary>
		public List<Space> GetColdWallSubSpaces(float addedColdAreaSize = 0, float emptySpaceBetweenSpaces = 0)
		{
			if (ColdWallList.Count == 0)
			{
				var copy = new Space();
				copy.CopyFrom(this);
				return new List<Space>() { copy, null };
			}

			var colSpace = new List<Space>(){ null, null };

			var spiralPoints = GetWorldPoints();
			// Distinct also drops the closing point that CalculateColdArea appends.
			var coldPoly = CalculateColdArea(addedColdAreaSize).Distinct().ToList();
			List<List<Vector3>> subtractedPolys = new List<List<Vector3>>();

			// For a gap, the first wall is extended backwards and the last forwards by the gap. A
			// strip deeper by the gap is cut from the outline, so the remainder sits apart from
			// the strip in slot 1, which stays unwidened. The walls are restored right after.
			if (emptySpaceBetweenSpaces > 0)
			{
				LineSegment3 fst = ColdWallList[0];
				LineSegment3 lst = ColdWallList[ColdWallList.Count - 1];

				// With a gap of 50, the first wall's start moves 50 back along its own direction.
				var wallCS = ColdWallList[0].StartPoint + ColdWallList[0].Direction() * -emptySpaceBetweenSpaces;
				var wallCE = ColdWallList[ColdWallList.Count - 1].EndPoint +
				             ColdWallList[ColdWallList.Count - 1].Direction() * emptySpaceBetweenSpaces;

				ColdWallList[0] = new LineSegment3(wallCS, ColdWallList[0].EndPoint);
				ColdWallList[ColdWallList.Count - 1] = new LineSegment3(ColdWallList[ColdWallList.Count - 1].StartPoint,
					wallCE);

				var subtractect = CalculateColdArea(addedColdAreaSize + emptySpaceBetweenSpaces).Distinct().ToList();

				subtractedPolys = Polygon.CalculateSubtractArea(subtractect, spiralPoints);

				ColdWallList[0] = fst;
				ColdWallList[ColdWallList.Count - 1] = lst;
			}
			else
			{
				subtractedPolys = Polygon.CalculateSubtractArea(coldPoly, spiralPoints);
			}


			// Only the first subtraction result becomes a space, and only if it has at least three
			// points.
			if (subtractedPolys.Count > 0 && subtractedPolys[0].Count >= 3)
			{
				var entryPoint = new Double2(EntryPoint.LocalValue.X, EntryPoint.LocalValue.Y);
				// Built as "SubSpace", so the child skips entry-point snapping and cold-wall
				// selection. The entry point passed is this space's local value.
				colSpace[0] = SpaceFactory.Instance.FromWorldPolygon(
					new Polygon(subtractedPolys[0].GetSimplifiedPolygon(0.0001f).Distinct().ToList()),
					entryPoint,
					null, null, "SubSpace", null, RotationZ);
				colSpace[0].ColdAreaSize = ColdAreaSize;
				// Children get negative IDs derived from this one: ID 7 gives -107 here and -108
				// for the cold strip.
				colSpace[0].ObjectID = -(System.Math.Abs(ObjectID) + 100);
			}

			if (coldPoly.Count >= 3)
			{
				var entryPoint = new Double2(EntryPoint.LocalValue.X, EntryPoint.LocalValue.Y);
				colSpace[1] = SpaceFactory.Instance.FromWorldPolygon(new Polygon(coldPoly), entryPoint,
					null, null, "SubSpace", null, RotationZ);
				colSpace[1].ColdAreaSize = ColdAreaSize;
				colSpace[1].ObjectID = -(System.Math.Abs(ObjectID) + 101);
			}


			return colSpace;
		}
	}

}
