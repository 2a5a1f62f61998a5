/*
 * Holds a room polygon, its obstacles, the sub-spaces cut from the room along its cold walls and a
 * tree of simulation blocks whose patterns are joined into FinalUFHRoute. Each ApplySample… action
 * rebuilds the sub-spaces, places one or two blocks from sampled edges, offsets and rotations,
 * lets the pattern router fill them, registers them with AddSimulationBlock and relinks the tree
 * in UpdateTreeStructure. MergeAllSimulationBlocks then folds each block's route into its
 * parent's, opens an inlet/outlet gap at the entry point, may reverse the loop and simplifies it.
 * CopyFrom, Reset, Clone and IsEqual copy, rewind and compare environments, and a static counter
 * shared by all instances hands out object IDs.
 */
using BelviLix.AutoDesign.Domain.Common.Extensions;
using BelviLix.AutoDesign.Domain.Common.Models;
using BelviLix.AutoDesign.Domain.UFH.Enums;
using BelviLix.AutoDesign.Domain.UFH.Extensions;
using BelviLix.AutoDesign.Domain.UFH.Factories;
using BelviLix.AutoDesign.Domain.UFH.Models;
using BelviLix.AutoDesign.Domain.UFH.Proprietary.Interfaces;
using BelviLix.AutoDesign.Domain.UFH.Routing;
using BelviLix.AutoDesign.Domain.UFH.Services;
using BelviLix.AutoDesign.Engine.Interact;
using BelviLix.AutoDesign.Engine.Interact.Enums;
using BelviLix.AutoDesign.Engine.Interact.Interfaces;
using BelviLix.AutoDesign.Engine.Interfaces.Domain.MPC;
using BelviLix.AutoDesign.Math;
using BelviLix.AutoDesign.Math.Extensions;
using BelviLix.AutoDesign.Math.Interfaces.Geometry;
using BelviLix.AutoDesign.Math.Interfaces.Models;
using BelviLix.AutoDesign.Math.Models;
using MathNet.Spatial.Euclidean;
using System;
using System.Collections.Generic;
using System.Linq;

namespace BelviLix.AutoDesign.Domain.UFH
{
	using Math = System.Math;

	/// <summary>
	/// One mutable state: theRoom owns obstacles, sub-spaces and blocks as children, while
	/// obstacles, splitSpaces and simulationBlockTree keep direct references to the same objects
	/// for indexed access. The ApplySample methods replace splitSpaces but never clear
	/// simulationBlockTree; Reset does that.
	/// </summary>
	public class Environment : IEnvironment, ISimulationObjectProvider, IEnvironmentMethods
	{
		/// <summary>
		/// Built once in the constructor with a new SimulationBlockValidationService. Every
		/// block-creating method calls its UpdatePattern with the block, a sub-space list, the
		/// current collision areas and the room's world points, so blocks already in the tree act
		/// as collision areas for a new one.
		/// </summary>
		private PatternRouter _patternRouter;
		/// <summary>
		/// Copied by CopyFrom and compared by IsEqual together with MaxControlSteps; the
		/// constructor assigns 3 again after this initializer.
		/// </summary>
		public int MaxSimulationBlocks { get; set; } = 3; //global parameter for how many simulationBlocks we can use
		public int MaxControlSteps { get; set; } = 1; //global parameter for how environment control smooths space

		/// <summary>
		/// Static, so every Environment in the process shares one counter and Clone or CopyFrom
		/// never rewinds it. SetRoom and AddObstacle hand out its negated value and then increment
		/// it, AddSimulationBlock adds its current value into block IDs without incrementing, and
		/// SplitSelectedSpaceGivenLine offsets it by 100 and 101. With the counter at 0, SetRoom
		/// followed by one AddObstacle gives the IDs 0 and -1.
		/// </summary>
		private static int currentObjectID { get; set; }
		/// <summary>
		/// Passed to simulationBlockTree.Add and Rewire; CopyFrom copies it, and nothing in this
		/// class changes it after construction.
		/// </summary>
		private float distanceTolerance = 1000; // we need this if we want to merge connections that are just too close to another simBlock
							// if we want to ignore this feature, just set it to float.MaxValue

		private Space theRoom = new Space();
		/// <summary>
		/// Each entry is also attached as a child of theRoom by AddObstacle, CopyFrom and Reset;
		/// ClearEnvironment empties only this list.
		/// </summary>
		private List<Obstacle> obstacles = new List<Obstacle>();

		/// <summary>
		/// Indexed by sub-space index: when filled from GetColdWallSubSpaces, slot 0 is the
		/// uncovered area and slot 1 the cold area, and either slot can be null. That index is
		/// stored on each block as SubSpaceIndex and keys spaceToSimulationBlock, so entries must
		/// keep their positions.
		/// </summary>
		private List<Space> splitSpaces = new List<Space>();
		/// <summary>
		/// Holds every registered block; the indices returned by Add are the ones ParentNodeIndex
		/// and ChildrenNodeIndices refer to, and AddSimulationBlock builds object IDs from them.
		/// </summary>
		private OptimalTree simulationBlockTree = new OptimalTree();
		/// <summary>
		/// A later block for the same sub-space overwrites the earlier tree index, so the map keeps
		/// only the last block registered per sub-space.
		/// </summary>
		private Dictionary<int, int> spaceToSimulationBlock = new Dictionary<int, int>(); // first key= space index (usually 0 or 1)
										  // second value= simBlock tree index
		private List<LineObject> splitingLines = new List<LineObject>();

		/// <summary>
		/// Written at the end of MergeAllSimulationBlocks in world coordinates; FinalRoute exposes
		/// it with Z dropped to 0.
		/// </summary>
		public List<Vector3> FinalUFHRoute { get; set; } = new List<Vector3>();
		public bool IsSolutionValid { get; set; } = true; // this is here for scoring purposes. If all rooms' bools are false, then we have no solution at all

		/// <summary>
		/// Passed as the distanceFromCorner argument of GetDualCornerPoints by both two-block
		/// samplers.
		/// </summary>
		public float _moveConnectionDistanceFromWall = 10;
		/// <summary>
		/// Extra width added on top of the room's ColdAreaSize when cold-wall sub-spaces are cut.
		/// The two-block samplers compute it; ApplySampleOneSimulationBlock, GetDualCornerPoints
		/// and IsGradIncrease read it; a full CopyFrom copies it and Reset sets it back to 0.
		/// </summary>
		public float addedColdAreaSize = 0f;
		private FeatureExtractionService _featureExtractionService = new();
		/// <summary>
		/// Lengths of the first and last legs of the route, set by MergeAllSimulationBlocks when
		/// the route has more than four points and compared with the route's end legs in
		/// getDistanceToColdWallCorner. MergeAllSimulationBlocks calls that method before updating
		/// them, so it sees the values of the previous merge, or 0 on an instance that has not
		/// merged yet.
		/// </summary>
		private double inletLength;
		private double outletLength;


		/// <summary>
		/// A null or empty id is replaced by a new GUID string; Clone passes the existing Id, so a
		/// copy keeps it.
		/// </summary>
		public Environment(string id)
		{
			Id = string.IsNullOrEmpty(id) ? Guid.NewGuid().ToString() : id;
			MaxSimulationBlocks = 3;
			_patternRouter = new PatternRouter(new SimulationBlockValidationService());
		}



		/// <summary>
		/// Enum.Parse throws for a name that is not a PatternType member, and the match is
		/// case-sensitive; the value is stored on the room, where each sampler reads
		/// TargetRoutingPattern.
		/// </summary>
		public void SetTargetPattern(string _pattern)
		{
			theRoom.TargetRoutingPattern = Enum.Parse<PatternType>(_pattern);
		}

		public string GetTargetPattern()
		{
			return theRoom.TargetRoutingPattern.ToString(); ;
		}

		public string Id { get; private set; }

		public int StateDimension => 19;
		public IEnvironmentControl CurrentControl { get; set; }
		public IEnvironmentControl CurrentControlNormalized { get; set; }
		public IEnvironmentSamples CurrentSamples { get; set; }
		public IEnvironmentControlCost CurrentControlCost { get; set; }

		/// <summary>
		/// Built on every get, so callers receive a new list; each point keeps X and Y and has Z
		/// set to 0.
		/// </summary>
		public List<IVector3<double>> FinalRoute
		{
			get
			{
				return FinalUFHRoute.Select(p => new Double3(p.X, p.Y, 0)).Cast<IVector3<double>>().ToList();
			}
		}

		public bool IsEnvironmentValid
		{
			get
			{
				return theRoom.IsLoadedProperly;
			}
		}

		/// <summary>
		/// Cuts curSpace with the segment through the first two points of splitLine and wraps each
		/// side that has at least three points as a new Space with curSpace's entry point and
		/// rotation. The result holds zero, one or two spaces, so a position in it does not tell
		/// which side a space came from when the first side is dropped. The IDs are -(counter +
		/// 100) and -(counter + 101), and the counter is not advanced. The split is expected to
		/// return two point lists.
		/// </summary>
		public List<Space> SplitSelectedSpaceGivenLine(Space curSpace, LineObject splitLine)
		{
			List<Space> outputSpaces = new();
			Double2 startPoint = curSpace.EntryPoint.GetWorldDoubleArray().ToDouble2();
			List<Vector3> linePoints = splitLine.GetLinePoints();
			List<List<Vector3>> testResult = curSpace.GetSplittedPolygonPointsFrom(
				new LineSegment3(linePoints[0], linePoints[1]));
			int area_1_pointssize = testResult[0].Count;
			int area_2_pointssize = testResult[1].Count;
			if (area_1_pointssize >= 3)
			{

				outputSpaces.Add((SpaceFactory.Instance.FromWorldPolygon(
					new Polygon(testResult[0]), startPoint, null, null, "SubSpace",
					null, curSpace.RotationZ)));
				outputSpaces.Last().ObjectID = -(currentObjectID + 100);
				outputSpaces.Last().Type = ObjectType.Space;
			}
			if (area_2_pointssize >= 3)
			{

				outputSpaces.Add((SpaceFactory.Instance.FromWorldPolygon(
					new Polygon(testResult[1]), startPoint, null, null, "SubSpace",
					null, curSpace.RotationZ)));
				outputSpaces.Last().ObjectID = -(currentObjectID + 101);
				outputSpaces.Last().Type = ObjectType.Space;
			}

			return outputSpaces;
		}


		/// <summary>
		/// Accumulates the points with Translate and scales by 1/count; an empty list skips the
		/// division and returns the default vector. For (0,0), (4,0), (4,2) and (0,2) the result is
		/// (2,1).
		/// </summary>
		public static Vector3 GetMidPoint(List<Vector3> points)
		{
			Vector3 midPoint = new();
			foreach (Vector3 p in points)
			{
				midPoint.Translate(p);
			}
			if (points.Any())
			{
				midPoint *= 1.0 / points.Count;
			}

			return midPoint;
		}
		/// <summary>
		/// For each space, transforms its polygon with the line's inverted coordinate system so the
		/// bounding rectangle is aligned with the line, maps that rectangle back and builds an
		/// enabled block centred on its distinct corners, turned by the line's rotation. The size
		/// is twice the rectangle's extent: a 300 by 100 rectangle gives a block size of (600, 200,
		/// 0).
		/// </summary>
		public List<SimulationBlock> GetSimulationBlocks(List<Space> splitSpace, LineObject splitLine)
		{
			List<SimulationBlock> outputSims = new();
			for (int i = 0; i < splitSpace.Count; ++i)
			{

				(Vector3 minPoint, Vector3 maxPoint) = splitSpace[i].GetWorldPolygon().GetTransformed(splitLine.GetInvertedCoordinateSystem()).GetBoundingRect();
				// The ring repeats minPoint at its end, which is why the centre is taken over
				// Distinct points; otherwise minPoint would count twice and pull the centre
				// towards it.
				Polygon feasibleArea = new Polygon(new List<Vector3> { minPoint, new Vector3(maxPoint.X, minPoint.Y, minPoint.Z), maxPoint, new Vector3(minPoint.X, maxPoint.Y, maxPoint.Z), minPoint })
				.GetTransformed(splitLine.GetCoordinateSystem());
				SimulationBlock newSim = new SimulationBlock(true,
					GetMidPoint(feasibleArea.GetPoints().Distinct().ToList()),
					new Vector3(2 * Math.Abs(maxPoint.X - minPoint.X), 2 * Math.Abs(maxPoint.Y - minPoint.Y), 2 * Math.Abs(maxPoint.Z - minPoint.Z)),
					 (float)splitLine.RotationZ,
					 new float[] { 0, 0, 0, 0 }, Direction.Outwards, 150f, 0f, 0f, 0f, 0f, 0f, false);
				outputSims.Add(newSim);
			}
			return outputSims;
		}

		/// <summary>
		/// Pairs each obstacle's world polygon, then each enabled tree block's pattern filled area,
		/// with its ObjectID; null and disabled nodes are left out. UpdateTreeStructure passes this
		/// list to IsConnectionPointBlocked.
		/// </summary>
		public List<(int, List<Vector3>)> GetObjectsFilledAreaPoints()
		{
			List<(int, List<Vector3>)> worldPointsLists = new();
			for (int i = 0; i < obstacles.Count; ++i)
			{
				worldPointsLists.Add((obstacles[i].ObjectID, obstacles[i].GetWorldPolygon().GetPoints()));
			}
			for (int i = 0; i < simulationBlockTree.GetNodeCount(); ++i)
			{
				SimulationBlock c = simulationBlockTree.GetNodeFrom(i);
				if (c != null && c.FlagEnable)
				{
					worldPointsLists.Add((c.ObjectID, c.PatternFilledAreaAsWorldCoords()));
				}
			}
			return worldPointsLists;


		}

		/// <summary>
		/// Same layout as GetObjectsFilledAreaPoints but with each block's collision area; every
		/// UpdatePattern call receives this list, so a new pattern is routed around obstacles and
		/// blocks already in the tree.
		/// </summary>
		public List<(int, List<Vector3>)> GetObjectsCollisionAreaPoints()
		{
			List<(int, List<Vector3>)> worldPointsLists = new();
			for (int i = 0; i < obstacles.Count; ++i)
			{
				worldPointsLists.Add((obstacles[i].ObjectID, obstacles[i].GetWorldPolygon().GetPoints()));
			}
			for (int i = 0; i < simulationBlockTree.GetNodeCount(); ++i)
			{
				SimulationBlock c = simulationBlockTree.GetNodeFrom(i);
				if (c != null && c.FlagEnable)
				{
					worldPointsLists.Add((c.ObjectID, c.PatternCollisionAreaAsWorldCoords()));
				}
			}
			return worldPointsLists;
		}

		/// <summary>
		/// Negative or too large indices return an empty list instead of throwing; a valid index
		/// returns a one-item list whose item may still be null, since splitSpaces can hold null
		/// slots.
		/// </summary>
		public List<Space> GetTargetSpace(int subSpaceIndex)
		{
			if (subSpaceIndex < 0)
			{
				return new List<Space>();
			}

			if (subSpaceIndex >= splitSpaces.Count)
			{
				return new List<Space>();
			}

			return new List<Space> { splitSpaces[subSpaceIndex] };
		}

		/// <summary>
		/// Stores a copy, not the caller's object, and attaches that copy to the room, so later
		/// edits to space do not reach this environment.
		/// </summary>
		public void AddSubSpaceFrom(Space space)
		{
			splitSpaces.Add(new Space());
			splitSpaces.Last().CopyFrom(space);
			splitSpaces.Last().Type = ObjectType.Space;
			theRoom.AddChild(splitSpaces.Last());
		}

		public Space GetRoom()
		{
			return theRoom;
		}

		/// <summary>
		/// These getters return the live list and tree objects, so a caller that modifies them
		/// changes this environment directly.
		/// </summary>
		public List<Obstacle> GetObstacles()
		{
			return obstacles;
		}

		public List<Space> GetSubSpaces()
		{
			return splitSpaces;
		}

		public OptimalTree GetSimulationBlockTree()
		{
			return simulationBlockTree;
		}

		public List<LineObject> GetLineObjects()
		{
			return splitingLines;
		}

		/// <summary>
		/// The room comes first, followed by everything GetChildren returns for it with the flag
		/// set; GetUsedIds and GetSimulationObject(int) scan this list.
		/// </summary>
		public List<ISimulatable> GetAllSimulationObjects()
		{
			var list = new List<ISimulatable>() { theRoom };
			list.AddRange(theRoom.GetChildren<ISimulatable>(true));
			return list;
		}

		/// <summary>
		/// Depth-first search from the room; returns null when nothing with that ID and type is
		/// found.
		/// </summary>
		public T GetSimulationObject<T>(int id, bool skipRoot = false) where T : class, ISimulatable
		{
			T result = SearchObject<T>(theRoom, id, skipRoot);
			return result != null ? result : default;
		}

		/// <summary>
		/// Checks the current object first, then recurses into each child in order and returns the
		/// first hit; an object whose ID matches but is not a T does not end the search, so with
		/// duplicate IDs the first match of type T in this order wins.
		/// </summary>
		private T SearchObject<T>(ISimulatable currentObject, int id, bool onlyChildren = false) where T : class, ISimulatable
		{
			if (currentObject.ObjectID == id)
			{
				if (currentObject as T != null)
				{
					return (T)currentObject;
				}
			}
			foreach (var child in currentObject.GetChildren<ISimulatable>(true))
			{
				var obj = SearchObject<T>(child, id);
				if (obj != null)
				{
					return obj;
				}
			}
			return null;
		}

		/// <summary>
		/// Linear scan over GetAllSimulationObjects; returns null when the ID is absent or the
		/// match is not a SimulationObject.
		/// </summary>
		public SimulationObject GetSimulationObject(int objectID)
		{
			return GetAllSimulationObjects().FirstOrDefault(o => o.ObjectID == objectID) as SimulationObject;
		}

		/// <summary>
		/// Builds a closed outline centred on the origin and then moves it by position. Two sizes
		/// give a rectangle; four sizes cut away the top-right corner: {400, 300, 100, 150} gives
		/// (-200,-150), (200,-150), (200,-50), (50,-50), (50,150), (-200,150) and back to the
		/// start. Any other length gives the rectangle, and fewer than two sizes throws because
		/// wallSize[1] is read before the switch.
		/// </summary>
		public static List<Vector3> GenerateRoom(Vector3 position, float[] wallSize)
		{
			List<Vector3> wallSizeList = new();
			Vector3 bottomLeft = new Vector3(-wallSize[0] / 2, -wallSize[1] / 2, 0);
			Vector3 bottomRight = new Vector3(+wallSize[0] / 2, -wallSize[1] / 2, 0);
			Vector3 topRight = new Vector3(+wallSize[0] / 2, +wallSize[1] / 2, 0);
			Vector3 topLeft = new Vector3(-wallSize[0] / 2, +wallSize[1] / 2, 0);
			switch (wallSize.Length)
			{
				case 4:
					Vector3 breakPoint1 = bottomRight + new Vector3(0, wallSize[2], 0);
					Vector3 breakPoint2 = breakPoint1 + new Vector3(-wallSize[3], 0, 0);
					Vector3 lastPoint = breakPoint2 + new Vector3(0, wallSize[1] / 2 - breakPoint2.Y, 0);
					wallSizeList.AddRange(new List<Vector3>() { bottomLeft, bottomRight, breakPoint1, breakPoint2, lastPoint, topLeft, bottomLeft });
					break;
				case 2:
					wallSizeList.AddRange(new List<Vector3>() { bottomLeft, bottomRight, topRight, topLeft, bottomLeft });
					break;
				default:
					wallSizeList.AddRange(new List<Vector3>() { bottomLeft, bottomRight, topRight, topLeft, bottomLeft });
					break;
			}
			return wallSizeList.Select(p => p + position).ToList();

		}


		/// <summary>
		/// Empties only the obstacles list; the obstacles stay children of the room until Reset or
		/// CopyFrom detaches the room's children.
		/// </summary>
		public void ClearEnvironment()
		{
			obstacles.Clear();
		}

		/// <summary>
		/// Writes the ID onto the caller's room before copying, so both the argument and theRoom
		/// carry -counter, and the counter then advances. theRoom becomes a new Space, so objects
		/// attached to the previous room object are not its children, although the lists here still
		/// reference them.
		/// </summary>
		public void SetRoom(Space room)
		{
			room.ObjectID = -currentObjectID;
			theRoom = new Space();
			theRoom.CopyFrom(room);
			currentObjectID++;
		}

		/// <summary>
		/// Replaces the obstacle's shape with its bounding rectangle grown by bboxExtensionDistance
		/// on every side: with the default 50, a box from (0,0) to (100,40) becomes (-50,-50) to
		/// (150,90). The four corners are listed min, (minX,maxY), max, (maxX,minY) without
		/// repeating the first. The obstacle then gets the next negative ID from the counter and is
		/// attached to the room and added to the list.
		/// </summary>
		public void AddObstacle(Obstacle obstacle, double bboxExtensionDistance = 50)
		{

			Space parentSpace = theRoom;
			RigidTransformation3 parentTransform = parentSpace.GetNestedRigidTransformation();
			parentTransform.Invert();
			RotationMatrix3 parentRotation = parentTransform.Rotation;
			RigidTransformation3 parentRotationTransformation = new RigidTransformation3(new(0, 0, 0), parentRotation);
			// The box is turned by rotation only: the room's nested transform is inverted, its
			// rotation is taken with a zero offset, and that rotation is inverted once more before
			// being applied to the polygon.
			RigidTransformation3 invertedParentTransformation = new RigidTransformation3(new(0, 0, 0), parentRotation);
			invertedParentTransformation.Invert();
			(Vector3 bboxMin, Vector3 bboxMax) = obstacle.Geometry.Polygon.GetBoundingRect();
			bboxMin = bboxMin + new Vector3(-bboxExtensionDistance, -bboxExtensionDistance, 0);
			bboxMax = bboxMax + new Vector3(bboxExtensionDistance, bboxExtensionDistance, 0);
			Vector3 bboxMin2 = new(bboxMin.X, bboxMax.Y, 0);
			Vector3 bboxMax2 = new(bboxMax.X, bboxMin.Y, 0);
			List<Vector3> bboxOrderedPoints = new();
			bboxOrderedPoints.Add(bboxMin);
			bboxOrderedPoints.Add(bboxMin2);
			bboxOrderedPoints.Add(bboxMax);
			bboxOrderedPoints.Add(bboxMax2);
			Polygon obstaclePolygon = new Polygon(bboxOrderedPoints).GetTransformed(invertedParentTransformation);
			obstacle.Geometry.CopyFrom(new PolygonGeometry(obstaclePolygon));
			obstacle.ObjectID = -currentObjectID;
			parentSpace.AddChild(obstacle);
			obstacles.Add(obstacle);
			currentObjectID = currentObjectID + 1;
		}

		/// <summary>
		/// Swaps the room polygon in place; sub-spaces, blocks and obstacles derived from the old
		/// outline are left as they are.
		/// </summary>
		public void ModifyRoom(Polygon newRoom)
		{
			theRoom.Geometry.Polygon = newRoom;
		}

		public void AddSplitingLine(LineObject l)
		{
			splitingLines.Add(l);
		}

		/// <summary>
		/// Inserts the block and derives two IDs from its tree index: block = 100·|room ID| +
		/// 2·index + counter, connection point = that plus 1. With room ID -1, index 2 and counter
		/// 3 the block gets 107 and its connection point 108. The counter is not advanced.
		/// </summary>
		public void AddSimulationBlock(int subSpaceIndex, SimulationBlock sb)
		{
			sb.SubSpaceIndex = subSpaceIndex;
			int idx = simulationBlockTree.Add(sb, int.MinValue, distanceTolerance);
			sb.ObjectID = 100 * Math.Abs(theRoom.ObjectID) + 2 * idx + currentObjectID;
			sb.ConnectionPoint.ObjectID = 100 * Math.Abs(theRoom.ObjectID) + 2 * idx + currentObjectID + 1;
			if (!spaceToSimulationBlock.ContainsKey(sb.SubSpaceIndex))
			{
				spaceToSimulationBlock.Add(sb.SubSpaceIndex, idx);
			}
			else
			{
				spaceToSimulationBlock[sb.SubSpaceIndex] = idx;
			}
		}

		/// <summary>
		/// Rebuilds every link from scratch: each block loses parent and children, and only enabled
		/// blocks with a valid boundary and at least three filled points stay candidates. The
		/// candidate whose pattern area is nearest the entry point becomes the root, and the rest
		/// are attached one by one to the closest block already linked. Every ApplySample method
		/// and InitialSimulationBlockTreeFrom end with this call.
		/// </summary>
		public void UpdateTreeStructure(Space room, int controlledObjID = -1)
		{
			List<(int, List<Vector3>)> fPoints = GetObjectsFilledAreaPoints();
			var entryPoint = room.EntryPoint.GetWorldDoubleArray();
			Vector3 entryPointVector3 = new Vector3(entryPoint[0], entryPoint[1], entryPoint[2]);
			List<Vector3> points = room.GetWorldPoints();
			var roomPolyLine = new PolyLine3(points, true);
			// The entry point may lie off the outline, so it is snapped to the closest point of
			// the closed room polyline before any distance is measured.
			Vector3 adjustedRoomEntryPoint = roomPolyLine.ClosestPoint(entryPointVector3);
			int rootIdx = -1;
			double lowestDistanceToRoot = float.MaxValue;
			List<int> allIdx = new List<int>();
			for (int i = 0; i < simulationBlockTree.GetNodeCount(); ++i)
			{
				SimulationBlock sb = simulationBlockTree.GetNodeFrom(i);
				// A null node is skipped; every other node first loses its parent and children.
				if (sb != null)
				{
					sb.ParentNodeIndex = -1;
					sb.ChildrenNodeIndices.Clear();
					sb.IsConnectedToTree = false;
					// Disabled, boundary-invalid and too-small blocks are skipped with their
					// connection point marked invalid, so the merge later leaves their routes out
					// at its IsValid check.
					if (!sb.FlagEnable)
					{
						sb.ConnectionPoint.IsValid = false;
						continue;
					}
					if (!sb.FlagValidBoundary)
					{
						sb.ConnectionPoint.IsValid = false;
						continue;
					}
					if (sb.Pattern.FilledArea.Count < 3)
					{
						sb.ConnectionPoint.IsValid = false;
						continue;
					}
					allIdx.Add(i);
					double dist = sb.PatternAreaDistanceTo(adjustedRoomEntryPoint);
					// A distance of -1 or less takes the block back out of the candidates and
					// clears FlagValidBoundary, so it also fails the boundary check on every later
					// rebuild.
					if (dist <= -1)
					{
						allIdx.Remove(i);
						sb.FlagValidBoundary = false;
						sb.ConnectionPoint.IsValid = false;
					}
					else if (dist < lowestDistanceToRoot)
					{
						lowestDistanceToRoot = dist;
						rootIdx = i;
					}
				}
			}
			// Called even when no candidate exists; rootIdx is then still -1, and removing -1 from
			// allIdx below changes nothing.
			simulationBlockTree.SetTreeRoot(rootIdx, adjustedRoomEntryPoint, 10, controlledObjID);
			allIdx.Remove(rootIdx);
			List<Space> objList = new List<Space>() { room };
			// The root's connection point is valid unless IsConnectionPointBlocked reports the
			// link to the adjusted entry point blocked by the room or by any filled area collected
			// at the start.
			if (rootIdx > -1)
			{
				simulationBlockTree.GetNodeFrom(rootIdx).ConnectionPoint.IsValid = true;
				if (simulationBlockTree.GetNodeFrom(rootIdx).IsConnectionPointBlocked(adjustedRoomEntryPoint, objList, fPoints))
				{
					simulationBlockTree.GetNodeFrom(rootIdx).ConnectionPoint.IsValid = false;
				}
			}
			// Bounds the loop to twice the candidate count, because GetClosestNodeFromList can
			// fail for a block; with 3 candidates at most 6 attempts run, and blocks still in
			// allIdx afterwards keep IsConnectedToTree false.
			int maxTests = allIdx.Count * 2;
			while (allIdx.Count > 0 && maxTests > 0)
			{
				maxTests--;
				(int newNodeIdx, int closestNodeIdx, bool success, Vector3 connectionPoint) = simulationBlockTree.GetClosestNodeFromList(allIdx);
				if (newNodeIdx != -1)
				{
					if (success)
					{
						// Links the new block under the closest one at the returned connection
						// point, then checks that link for blockage as for the root before marking
						// the block attached.
						simulationBlockTree.Rewire(newNodeIdx, closestNodeIdx, connectionPoint, distanceTolerance, controlledObjID);
						simulationBlockTree.GetNodeFrom(newNodeIdx).ConnectionPoint.IsValid = true;
						if (simulationBlockTree.GetNodeFrom(newNodeIdx).IsConnectionPointBlocked(
							simulationBlockTree.GetNodeFrom(newNodeIdx).ConnectionPoint.ConnectToPoint, objList, fPoints))
						{
							simulationBlockTree.GetNodeFrom(newNodeIdx).ConnectionPoint.IsValid = false;
						}
						allIdx.Remove(newNodeIdx);
						simulationBlockTree.GetNodeFrom(newNodeIdx).IsConnectedToTree = true;
					}
				}
			}

		}


		/// <summary>
		/// Maps a0 and a1 from [-1, 1] to [0, 1] for GetRandomPoint, e.g. -1 to 0 and 0.5 to 0.75,
		/// then starts a 20000-long line there whose angle is rotation plus the room's absolute
		/// rotation, and records it in splitingLines.
		/// </summary>
		private LineObject SampleSplittingLine(float a0, float a1, float rotation)
		{
			Vector3 startPoint = theRoom.GetRandomPoint((a0 + 1) / 2f, (a1 + 1) / 2f); // get a splitting line
			float _roomRotation = GetAbsRoomRotation();
			LineObject newSplittingLine = new LineObject(startPoint, 20000f,
				rotation + _roomRotation);
			AddSplitingLine(newSplittingLine);
			return newSplittingLine;
		}

		/// <summary>
		/// Angle in degrees of the room's rotated X axis, from atan2 of the first column of the
		/// rotation matrix: identity gives atan2(0,1) = 0 and a counterclockwise quarter turn gives
		/// atan2(1,0) = 90. Results lie in (-180, 180].
		/// </summary>
		private float GetAbsRoomRotation()
		{
			RigidTransformation3 absoluteTransform = theRoom.GetNestedRigidTransformation();
			return (float)(Math.Atan2(absoluteTransform.Rotation.row1[0],
								absoluteTransform.Rotation.row0[0]) * (180 / Math.PI));
		}

		/// <summary>
		/// Simplified distinct filled-area corners of the block, followed by those of its parent
		/// when ParentNodeIndex is set; the block's own corners come first, and
		/// ApplySampleOneSimulationBlock uses the first entry.
		/// </summary>
		private List<Vector3> GetCornerPoints(SimulationBlock sb)
		{
			List<Vector3> c = sb.PatternFilledAreaAsWorldCoords().Distinct().ToList().GetSimplifiedPolygon(1e-4f);
			int parentIdx = sb.ParentNodeIndex;
			if (parentIdx != -1)
			{
				List<Vector3> p = simulationBlockTree.GetNodeFrom(parentIdx).PatternFilledAreaAsWorldCoords().Distinct().ToList();
				c = c.Concat(p.GetSimplifiedPolygon(1e-4f)).ToList();
			}
			return c;
		}

		/// <summary>
		/// Collects candidate connection points for a block that must reach a neighbouring filled
		/// outline. Each distinct filled-area point closer than fillSpacing plus half the denser
		/// spacing to futureFilledOutline is kept, unless the midpoint towards the outline falls in
		/// an obstacle, and is pushed 20 units along room-rotated axes. The smallest
		/// point-to-outline distance is returned alongside. The list is either empty or has exactly
		/// sixteen entries, so callers can index it with a sampled integer from 0 to 15.
		/// </summary>
		public (List<Vector3>, double) GetDualCornerPoints(SimulationBlock sb, double distanceFromCorner, List<Vector3> roomPoints, PolyLine3 futureFilledOutline, List<PolyLine3> nonSimulationBlockObstacles)
		{


			// this will be useful when we have multiple cold walls (keeping simulation blocks away from these breaking points will make cold areas less necessary)
			float fillSpacing = theRoom.TargetFillSpacing;
			List<Vector3> filledPolygonPoints = sb.PatternFilledAreaAsWorldCoords().Distinct().ToList();
			var room2Dpolygon = new PolyLine3(roomPoints, true);
			float roomRotation = GetAbsRoomRotation();
			RotationMatrix3 roomMatrixRotation = new RotationMatrix3(roomRotation * Math.PI / 180.0, new Vector3(0, 0, 1));
			// The push vectors are local (0, 20) and (-20, 0) rotated by the room's absolute
			// rotation, so the pushes follow the room's own axes rather than the world's.
			Vector3 directionToPositive = new Vector3(0f, 20f, 0f);
			directionToPositive.RotateRotationMatrix(roomMatrixRotation);
			Vector3 directionToNegative = directionToPositive * -1;
			Vector3 directionToPositiveX = new Vector3(-20f, 0, 0);
			directionToPositiveX.RotateRotationMatrix(roomMatrixRotation);
			Vector3 directionToNegativeX = directionToPositiveX * -1;
			List<Vector3> correctedPoints = new(); // we use this to avoid risky lines parallel to room edges
			double minDist = double.MaxValue;
			// With fillSpacing 20 and a denser spacing of 10, only filled points nearer than 25 to
			// the outline produce candidates.
			float approxDensestSpacing = 0.5f * theRoom.TargetDenserFillSpacing;
			for (int j = 0; j < filledPolygonPoints.Count; ++j)
			{
				Vector3 closestOutlinePoint = futureFilledOutline.ClosestPoint(filledPolygonPoints[j]);
				double hypotenuse2Dist = closestOutlinePoint.DistanceTo(filledPolygonPoints[j]);// this is the closest 2d euclidean distance
				if (hypotenuse2Dist < minDist)
				{
					minDist = hypotenuse2Dist;
				}
				if (hypotenuse2Dist < (fillSpacing + approxDensestSpacing))
				{
					//if we are at least one-and-a-half fillSpacing away from the outline, no need to check for viable points
					Vector3 connectionPointCandidate = (filledPolygonPoints[j] + closestOutlinePoint) * 0.5;
					// The link is taken as the midpoint between the filled point and its nearest
					// outline point; if that midpoint lies inside any obstacle outline, this
					// filled point yields nothing.
					bool tooClose = false;
					for (int n = 0; n < nonSimulationBlockObstacles.Count; ++n)
					{
						if (nonSimulationBlockObstacles[n].IsInsidePolygon(connectionPointCandidate))
						{
							tooClose = true;
							break;
						}
					}
					if (!tooClose)
					{
						// Per axis, the positive push is tried first and the negative one only
						// when the positive point is outside the room; a pushed point is kept only
						// inside the room and more than 5 from its boundary. Each filled point
						// thus adds at most two candidates, one per axis.
						Vector3 newConnectionTestPoint1 = filledPolygonPoints[j] + directionToPositive;
						Vector3 newConnectionTestPoint2 = filledPolygonPoints[j] + directionToNegative;
						Vector3 newConnectionTestPointX1 = filledPolygonPoints[j] + directionToPositiveX;
						Vector3 newConnectionTestPointX2 = filledPolygonPoints[j] + directionToNegativeX;

						if (room2Dpolygon.IsInsidePolygon(newConnectionTestPoint1))
						{
							if (room2Dpolygon.ClosestPoint(newConnectionTestPoint1).DistanceTo(newConnectionTestPoint1) > 5)
							{
								correctedPoints.Add(newConnectionTestPoint1);
							}
						}
						else if (room2Dpolygon.IsInsidePolygon(newConnectionTestPoint2))
						{
							if (room2Dpolygon.ClosestPoint(newConnectionTestPoint2).DistanceTo(newConnectionTestPoint2) > 5)
							{
								correctedPoints.Add(newConnectionTestPoint2);
							}
						}
						if (room2Dpolygon.IsInsidePolygon(newConnectionTestPointX1))
						{
							if (room2Dpolygon.ClosestPoint(newConnectionTestPointX1).DistanceTo(newConnectionTestPointX1) > 5)
							{
								correctedPoints.Add(newConnectionTestPointX1);
							}
						}
						else if (room2Dpolygon.IsInsidePolygon(newConnectionTestPointX2))
						{
							if (room2Dpolygon.ClosestPoint(newConnectionTestPointX2).DistanceTo(newConnectionTestPointX2) > 5)
							{
								correctedPoints.Add(newConnectionTestPointX2);
							}
						}
					}
				}
			}
			// With no candidates the method returns early; otherwise duplicates are removed before
			// the count is compared with sixteen.
			if (correctedPoints.Count > 0)
			{
				correctedPoints = correctedPoints.Distinct().ToList();
			}
			else
			{
				return (correctedPoints, minDist);
			}
			Vector3 center = new Vector3();
			int maxNumPoints = 16;
			// More than sixteen candidates are thinned by angle around a centre: the midpoint
			// between the first cold wall's end and the end of its first shifted line when the
			// room has exactly two cold walls, or else the mean of the filled points.
			if (filledPolygonPoints.Count > 0 && correctedPoints.Count > maxNumPoints)
			{
				if (theRoom.ColdWallList.Count == 2)
				{
					var midWall = (theRoom.ColdWallList[0].EndPoint + theRoom.GetShiftedLines(addedColdAreaSize)[0].EndPoint) * 0.5;
					theRoom.GetNestedRigidTransformation().TransformPoint(ref midWall, ref center);
				}
				else
				{
					for (int k = 0; k < filledPolygonPoints.Count; ++k)
					{
						center += filledPolygonPoints[k];
					}
					center *= (1.0 / filledPolygonPoints.Count);
				}
				//sort the corrected Points based on their angle with the center
				List<Vector3> sortedPoints = new List<Vector3>(maxNumPoints);
				List<double> vectorAngles = new List<double>(correctedPoints.Count);

				// Angles are folded into [0, 2π) so they can be compared with the sixteen ideal
				// directions below.
				for (int k = 0; k < correctedPoints.Count; ++k)
				{
					var diff = correctedPoints[k] - center;

					double angle = Math.Atan2(diff.Y, diff.X);
					if (angle < 0)
					{
						angle += 2 * Math.PI;
					}
					vectorAngles.Add(angle);
				}
				// Ideal directions are 2π/16 apart, starting at the room angle; with a room angle
				// of 0, slot 4 aims at π/2. Each slot takes the candidate with the smallest
				// angular gap, so one candidate can fill several slots.
				double roomAngle = GetAbsRoomRotation() * Math.PI / 180f;
				for (int j = 0; j < maxNumPoints; ++j)
				{
					double idealAngle = ((double)j) * 2 * Math.PI / maxNumPoints + roomAngle;
					double boundingAngle = 2 * Math.PI;
					if (idealAngle > boundingAngle)
					{
						idealAngle = idealAngle - boundingAngle;
					}
					else if (idealAngle < 0)
					{
						idealAngle = idealAngle + boundingAngle;
					}
					double difference = double.MaxValue;
					int cPointIdx = 0;
					for (int k = 0; k < vectorAngles.Count; ++k)
					{
						double innerDifference1 = Math.Abs(vectorAngles[k] - idealAngle); // counterclockwise
						double innerDifference2 = Math.Abs(vectorAngles[k] - 2 * Math.PI - idealAngle);
						double minInnerDifference = Math.Min(innerDifference1, innerDifference2);
						if (minInnerDifference < difference)
						{
							difference = minInnerDifference;
							cPointIdx = k;
						}

					}
					if (correctedPoints != null && cPointIdx < correctedPoints.Count)
					{
						sortedPoints.Add(correctedPoints[cPointIdx]);
					}
				}
				correctedPoints = sortedPoints;
			}
			else if (filledPolygonPoints.Count > 0 && correctedPoints.Count <= maxNumPoints)
			{
				// Sixteen or fewer candidates are repeated cyclically up to sixteen: A, B and C
				// become A, B, C, A, B, C, … ending with A.
				List<Vector3> extendedPoints = new List<Vector3>();
				for (int j = 0; j < maxNumPoints; ++j)
				{
					extendedPoints.Add(correctedPoints[j % correctedPoints.Count]);
				}
				correctedPoints = extendedPoints;
			}
			return (correctedPoints, minDist);
		}

		/// <summary>
		/// Covers the whole room with one block: the room is copied into slot 0, and the block
		/// takes the copy's bounding rectangle, placed at its minimum corner mapped to world space
		/// and turned by the room's absolute rotation. Its pattern direction is Outwards when the
		/// room's pattern name contains "counter" and Inwards otherwise. After routing, a valid
		/// block gets a connection point clamped to the copy, and the block is registered as
		/// sub-space 0 before the tree is rebuilt.
		/// </summary>
		public void ApplySampleSimulationBlockSpiral(IActionSampler<ActionSettingSampleSimulationBlockSpiral, ActionType> sampler, int step)
		{

			var walls = theRoom;
			if (walls == null)
			{
				return;
			}

			Space copiedWall = new Space();
			copiedWall.CopyFrom(walls);
			// The two-slot list matches the slot layout of the cold-wall samplers; slot 1 stays
			// null, so the index below is 0 and the room's TargetFillSpacing is used.
			splitSpaces = new() { copiedWall, null };
			for (int i = 0; i < splitSpaces.Count; ++i)
			{
				if (splitSpaces[i] != null)
				{
					splitSpaces[i].Type = ObjectType.Space;
					splitSpaces[i].minimumSegmentLength = walls.minimumSegmentLength;
					splitSpaces[i].revitAnglesMode = walls.revitAnglesMode;

					if (splitSpaces[i].Parent == null)
					{
						theRoom.AddChild(splitSpaces[i]);
					}
				}
			}
			int index = splitSpaces[0] != null ? 0 : 1;
			var currentSpace = splitSpaces[index];
			float fillingSpacing = index != 0 ? theRoom.TargetDenserFillSpacing : theRoom.TargetFillSpacing;

			(Vector3 minPt, Vector3 maxPt) = splitSpaces[index].Geometry.Polygon.GetBoundingRect();

			var width = maxPt.X - minPt.X;
			var height = maxPt.Y - minPt.Y;
			var offset = 2 * fillingSpacing;

			Vector3 relativeSamplingPosition = minPt;
			Vector3 samplingPosition = new();
			RigidTransformation3 nestedTransformation = splitSpaces[index].GetNestedRigidTransformation();
			nestedTransformation.TransformPoint(ref relativeSamplingPosition, ref samplingPosition);

			SimulationBlock newSim = new SimulationBlock();
			newSim.FlagEnable = true;
			newSim.Position.SetByWorldValue(samplingPosition);
			newSim.Size = new Double3(width, height, 0);
			newSim.RotationZ = (float)(GetAbsRoomRotation());

			newSim.PatternOptions.FirstLength = (float)height;
			newSim.PatternOptions.SecondLength = 0;
			newSim.PatternOptions.Width = (float)width;
			newSim.PatternOptions.FillSpacing = fillingSpacing;
			newSim.PatternOptions.CollisionDistance = theRoom.TargetFillSpacing;
			newSim.PatternOptions.GenerationAngleDegrees = 90;
			newSim.PatternOptions.ReverseFillDirection = false;
			newSim.PatternOptions.DynamicFillSpacing = false;
			PatternType routingType = theRoom.TargetRoutingPattern;
			if (routingType.ToString().ToLower().Contains("counter"))// must match "CounterDirection", "CounterDirectionLower", "CounterDirectionSpacing"
			{
				newSim.PatternOptions.PatternDirection = Direction.Outwards;
			}
			else//for the rest of the most cases must match "SpiralInwards", "SpiralOutwards" 
			{
				newSim.PatternOptions.PatternDirection = Direction.Inwards;
			}

			// this is temporary, until wa find a way to have forbidden areas for connection points
			if (!newSim.FlagEnable)
			{
				newSim.FlagValidBoundary = true;
			}
			splitSpaces[index].TargetRoutingPattern = theRoom.TargetRoutingPattern;
			_patternRouter.UpdatePattern(newSim, new() { currentSpace }, GetObjectsCollisionAreaPoints(), theRoom.GetWorldPoints());
			if (newSim.FlagEnable && newSim.FlagValidBoundary)
			{
				newSim.ConnectionPoint.IsValid = true;
				newSim.ConnectionPoint.Size = new(newSim.PatternOptions.FillSpacing, newSim.PatternOptions.FillSpacing, newSim.PatternOptions.FillSpacing);
				newSim.LimitConnectionPointToRoomBoundary(new() { currentSpace });
				newSim.AddChild(newSim.ConnectionPoint);
			}

			theRoom.AddChild(newSim);
			AddSimulationBlock(index, newSim);

			UpdateTreeStructure(walls);
		}

		/// <summary>
		/// Places one block along a sampled edge of the first non-null cold-wall sub-space. The
		/// edge decides where the block starts outside that sub-space's bounding rectangle and
		/// which sides grow, and a sampled move shifts it along the edge by up to two fill spacings
		/// either way. The rotation is the sampled value paired with that edge plus the room's
		/// rotation; the connection point is moved to the block's first corner point before being
		/// clamped to the sub-space.
		/// </summary>
		public void ApplySampleOneSimulationBlock(IActionSampler<ActionSettingSampleOneSimulationBlock, ActionType> sampler, int step)
		{

			var walls = theRoom;
			if (walls == null)
			{
				return;
			}

			// Cut with the current addedColdAreaSize and 0 as second argument; at least one of the
			// first two slots must be non-null, since the chosen slot is used without a null
			// check.
			splitSpaces = walls.GetColdWallSubSpaces(addedColdAreaSize, 0);// because we wont include cold area
			for (int i = 0; i < splitSpaces.Count; ++i)
			{
				if (splitSpaces[i] != null)
				{
					splitSpaces[i].Type = ObjectType.Space;
					splitSpaces[i].minimumSegmentLength = walls.minimumSegmentLength;
					splitSpaces[i].revitAnglesMode = walls.revitAnglesMode;

					if (splitSpaces[i].Parent == null)
					{
						theRoom.AddChild(splitSpaces[i]);
					}
				}
			}
			int index = splitSpaces[0] != null ? 0 : 1;
			var currentSpace = splitSpaces[index];
			// Slot 1 uses the denser spacing, slot 0 the normal one.
			float fillingSpacing = index != 0 ? theRoom.TargetDenserFillSpacing : theRoom.TargetFillSpacing;
			// The rotation value is read at the sampled index, so each edge keeps its own angle.
			int edgeIndex1 = sampler.SampleInteger(ActionSettingSampleOneSimulationBlock.Rotation1);
			float edgeProbability1 = sampler.GetIndexedSampleValue(ActionSettingSampleOneSimulationBlock.Rotation1, edgeIndex1);// because each probability is tied to its wall

			(Vector3 minPt, Vector3 maxPt) = splitSpaces[index].Geometry.Polygon.GetBoundingRect();
			double xMin = minPt.X;
			double yMin = minPt.Y;
			double xMax = maxPt.X; double yMax = maxPt.Y;
			double width = maxPt.X - minPt.X;
			double height = maxPt.Y - minPt.Y;
			double offset = 2 * fillingSpacing;
			// A sample s maps to (2s − 1)·offset with offset = 2 × fillingSpacing: with spacing
			// 20, s = 0.75 shifts the block by +20 and s = 0.5 leaves it in place.
			double horizontalMove1 = (sampler.SampleFloat(ActionSettingSampleOneSimulationBlock.HorizontalMove1) * 2 - 1) * offset;

			Vector3 relativeSamplingPosition = new();

			// Edges 0 and 2 keep the width and height order; edges 1 and 3 grow and then swap
			// them. For edge 1 with a box 0–400 by 0–300 and spacing 20 the start is (420, move),
			// the size 440 by 320 before the swap and 320 by 440 after. An index outside 0–3
			// leaves the start at the origin and the size unchanged.
			if (edgeIndex1 == 0)
			{// zero side
				relativeSamplingPosition.X = xMax - width + horizontalMove1;
				relativeSamplingPosition.Y = yMin - fillingSpacing;
				width = width + fillingSpacing;
				height = height + 2 * fillingSpacing;
			}
			else if (edgeIndex1 == 1)
			{// first side
				relativeSamplingPosition.X = xMax + fillingSpacing;
				relativeSamplingPosition.Y = yMin + horizontalMove1;
				width = width + 2 * fillingSpacing;
				height = height + fillingSpacing;
				double temp = height;
				height = width;
				width = temp;
			}
			else if (edgeIndex1 == 2)
			{// second side
				relativeSamplingPosition.X = xMax + horizontalMove1;
				relativeSamplingPosition.Y = yMax + fillingSpacing;
				width = width + fillingSpacing;
				height = height + 2 * fillingSpacing;
			}
			else if (edgeIndex1 == 3)
			{// third side
				relativeSamplingPosition.X = xMin - fillingSpacing;
				relativeSamplingPosition.Y = yMax + horizontalMove1;
				width = width + 2 * fillingSpacing;
				height = height + fillingSpacing;
				double temp = height;
				height = width;
				width = temp;
			}

			Vector3 samplingPosition = new();
			RigidTransformation3 nestedTransformation = splitSpaces[index].GetNestedRigidTransformation();
			nestedTransformation.TransformPoint(ref relativeSamplingPosition, ref samplingPosition);

			SimulationBlock newSim = new SimulationBlock();
			newSim.FlagEnable = true;
			newSim.Position.SetByWorldValue(samplingPosition);
			newSim.Size = new Double3(width, height, 0);
			newSim.RotationZ = (float)(edgeProbability1 + GetAbsRoomRotation());

			newSim.PatternOptions.FirstLength = (float)height;
			newSim.PatternOptions.SecondLength = 0;
			newSim.PatternOptions.Width = (float)width;
			newSim.PatternOptions.FillSpacing = fillingSpacing;
			newSim.PatternOptions.CollisionDistance = theRoom.TargetFillSpacing;
			newSim.PatternOptions.GenerationAngleDegrees = 90;
			newSim.PatternOptions.ReverseFillDirection = false;
			newSim.PatternOptions.DynamicFillSpacing = false;
			PatternType routingType = theRoom.TargetRoutingPattern;
			if (routingType.ToString().ToLower().Contains("counter"))// must match "CounterDirection", "CounterDirectionLower", "CounterDirectionSpacing"
			{
				newSim.PatternOptions.PatternDirection = Direction.Outwards;
			}
			else//for the rest of the most cases must match "SpiralInwards", "SpiralOutwards" 
			{
				newSim.PatternOptions.PatternDirection = Direction.Inwards;
			}

			// this is temporary, until wa find a way to have forbidden areas for connection points
			if (!newSim.FlagEnable)
			{
				newSim.FlagValidBoundary = true;
			}
			splitSpaces[index].TargetRoutingPattern = theRoom.TargetRoutingPattern;
			_patternRouter.UpdatePattern(newSim, new() { currentSpace }, GetObjectsCollisionAreaPoints(), theRoom.GetWorldPoints());
			if (newSim.FlagEnable && newSim.FlagValidBoundary)
			{
				newSim.ConnectionPoint.IsValid = true;
				newSim.ConnectionPoint.Size = new(newSim.PatternOptions.FillSpacing, newSim.PatternOptions.FillSpacing, newSim.PatternOptions.FillSpacing);
				// The first corner point becomes the connection point when the filled area has
				// any.
				var correctPoints = GetCornerPoints(newSim);
				if (correctPoints.Count > 0)
				{
					newSim.ConnectionPointPosition = (correctPoints[0]);
				}
				newSim.LimitConnectionPointToRoomBoundary(new() { currentSpace });
				newSim.AddChild(newSim.ConnectionPoint);
			}

			theRoom.AddChild(newSim);
			AddSimulationBlock(index, newSim);

			UpdateTreeStructure(walls);

		}

		/// <summary>
		/// Builds two blocks for a room with one cold wall: the cold-area block in slot 1, on edge
		/// 2 when Reversed1 is sampled true and edge 0 otherwise, and the slot 0 block on a sampled
		/// edge. Slot 1 is handled first; its block takes a connection point from
		/// GetDualCornerPoints towards slot 0's outline, while the slot 0 block uses its own
		/// sampling position. The pair is then reversed into slot order, attached, registered and
		/// the tree rebuilt.
		/// </summary>
		public void ApplySampleTwoSimulationBlockOneColdWall(IActionSampler<ActionSettingSampleTwoSimulationBlockOneColdWall, ActionType> sampler, int step)
		{


			var room = theRoom;
			if (room == null)
			{
				return;
			}

			List<Vector3> cWall = new();
			cWall.Add(room.ColdWallList[0].StartPoint);
			cWall.Add(room.ColdWallList[0].EndPoint);
			// Sizes the addition so the cold area holds an odd whole number of dense rows plus one
			// unit: ColdAreaSize 100 with denser spacing 30 gives 3 slots and remainder 10, so −9
			// (91 wide); ColdAreaSize 130 gives 4 slots, an even count, so 30 more makes 21 (151
			// wide, 5 rows). The room needs at least one cold wall.
			float addedSize = 1;
			int numSlots = (int)(room.ColdAreaSize / room.TargetDenserFillSpacing);
			float remainder = room.ColdAreaSize - numSlots * room.TargetDenserFillSpacing;
			addedSize -= remainder;
			if (numSlots % 2 == 0)
			{
				addedSize += room.TargetDenserFillSpacing;
			}
			addedColdAreaSize = addedSize;
			// Ranges over ±TargetFillSpacing: s = 0 gives −spacing and s = 1 gives +spacing; only
			// the slot 0 block applies it.
			double horizontalMove1 = (sampler.SampleFloat(ActionSettingSampleTwoSimulationBlockOneColdWall.
			   HorizontalMove1) * 2 - 1) * room.TargetFillSpacing + 0;

			bool reversedDense = sampler.SampleBoolean(ActionSettingSampleTwoSimulationBlockOneColdWall.Reversed1);

			List<SimulationBlock> bootstrapPair = new(); //first sim is closest to cold area (so it can be disabled by it though)

			// The second argument is the room's TargetFillSpacing, where the single-block sampler
			// passes 0.
			splitSpaces = room.GetColdWallSubSpaces(addedColdAreaSize, theRoom.TargetFillSpacing);
			for (int i = 1; i >= 0; --i)
			{
				if (splitSpaces[i] != null)
				{
					splitSpaces[i].Type = ObjectType.Space;
					splitSpaces[i].minimumSegmentLength = room.minimumSegmentLength;
					splitSpaces[i].revitAnglesMode = room.revitAnglesMode;
					if (splitSpaces[i].Parent == null)
					{
						theRoom.AddChild(splitSpaces[i]);
					}

					bool hasColdArea = i == 1;

					// we need two edges
					//edgeIndex1 is the index of one of the edges
					float density = i == 0 ? theRoom.TargetFillSpacing : theRoom.TargetDenserFillSpacing;
					int edgeIndex1 = 0;
					// The cold block's edge follows Reversed1 instead of a sample, so only the
					// slot 0 block reads Rotation1.
					if (hasColdArea)
					{
						if (reversedDense)
						{
							edgeIndex1 = 2;
						}
						else
						{
							edgeIndex1 = 0;
						}
					}
					else
					{
						edgeIndex1 = sampler.SampleInteger(ActionSettingSampleTwoSimulationBlockOneColdWall.Rotation1);
					}

					var rectPoints = splitSpaces[i].Geometry.Polygon.GetBoundingRect();
					var minPt = rectPoints.Item1;
					var maxPt = rectPoints.Item2;

					var xMin = minPt.X;
					var yMin = minPt.Y;
					var yMax = maxPt.Y;
					var width = maxPt.X - minPt.X;
					var height = maxPt.Y - minPt.Y;

					double offset = 0.5;// because we want to show where the direction of drain, we add some extension to that side

					Vector3 relativeSamplingPosition = new();
					float rotation = 0;
					float height2 = 0;
					double alpha = 90;
					// this is temporary until we find a better approach to map these values
					if (edgeIndex1 == 0)
					{// zero side
						relativeSamplingPosition.X = xMin + offset;
						if (!hasColdArea)
						{
							relativeSamplingPosition.X += horizontalMove1;// hack code: pass it through code directly
						}
						relativeSamplingPosition.Y = yMin - density;
						width = width + density;
						height = height + 2 * density;

					}
					else if (edgeIndex1 == 1)
					{// first side
						relativeSamplingPosition.X = xMin + width + offset;
						relativeSamplingPosition.Y = yMin;
						if (!hasColdArea && reversedDense)
						{
							// With the dense direction reversed, the slot 0 block on edge 1 is
							// trimmed to an odd whole number of normal spacings: height 410 with
							// spacing 40 gives 10 rows, drops 10 to 400, and being even loses one
							// more row to 360, nine rows. It then starts that far below the box
							// top, plus offset and the sampled move.
							int numRows = (int)(height / theRoom.TargetFillSpacing);
							double extraHeight = height - numRows * theRoom.TargetFillSpacing;
							height = height - extraHeight;
							if (numRows % 2 == 0)
							{
								height = height - theRoom.TargetFillSpacing;
							}
							relativeSamplingPosition.Y = yMax - height + offset + horizontalMove1; // hack code: pass it through code directly
						}
						width = width + 2 * density;
						height = height + density;
						double temp = height;
						height = width;
						width = temp;
					}
					else if (edgeIndex1 == 2)
					{// second side
						if (!hasColdArea)
						{
							// Edge 2 applies the same odd-row trim to the slot 0 block's width and
							// then adds 2 × offset, i.e. 1 unit.
							int numRows = (int)(width / theRoom.TargetFillSpacing);
							double extraWidth = width - numRows * theRoom.TargetFillSpacing;
							width = width - extraWidth;
							if (numRows % 2 == 0)
							{
								width = width - theRoom.TargetFillSpacing;
							}
							width = width + 2 * offset;
						}
						relativeSamplingPosition.X = xMin + width - offset;
						if (!hasColdArea)
						{
							relativeSamplingPosition.X += horizontalMove1; // hack code: pass it through code directly
						}
						relativeSamplingPosition.Y = yMax + density;
						width = width + density;
						height = height + 2 * density;

					}
					else if (edgeIndex1 == 3)
					{// third side
						// Edge 3 trims the height the same way, but only when the dense direction
						// is not reversed, and adds 2 × offset.
						if (!hasColdArea && !reversedDense)
						{
							int numRows = (int)(height / theRoom.TargetFillSpacing);
							double extraHeight = height - numRows * theRoom.TargetFillSpacing;
							height = height - extraHeight;
							if (numRows % 2 == 0)
							{
								height = height - theRoom.TargetFillSpacing;
							}
							height = height + 2 * offset;
						}
						relativeSamplingPosition.X = xMin - density;
						relativeSamplingPosition.Y = yMin + height - offset;
						if (!hasColdArea)
						{
							relativeSamplingPosition.Y += horizontalMove1; // hack code: pass it through code directly
						}
						width = width + 2 * density;
						height = height + density;
						double temp = height;
						height = width;
						width = temp;
					}

					// FirstLength takes the height after any swap, so on edges 1 and 3 it holds
					// the grown box width.
					height2 = (float)height;

					Vector3 samplingPosition = new();
					RigidTransformation3 nestedTransformation = splitSpaces[i].GetNestedRigidTransformation();
					nestedTransformation.TransformPoint(ref relativeSamplingPosition, ref samplingPosition);

					// The cold block faces 0° on edge 0 and 180° on edge 2; the slot 0 block takes
					// the rotation paired with its sampled edge. Both then add the room's absolute
					// rotation.
					if (hasColdArea)
					{
						if (edgeIndex1 == 0)
						{
							rotation = 0;
						}
						else
						{
							rotation = 180;
						}
					}
					else
					{
						ActionSettingSampleTwoSimulationBlockOneColdWall settingsKey = ActionSettingSampleTwoSimulationBlockOneColdWall.Rotation1;
						rotation = sampler.GetIndexedSampleValue(settingsKey, edgeIndex1);// because each probability is tied to its wall
					}

					SimulationBlock newSim = new();
					newSim.FlagEnable = true;
					newSim.Position.SetByWorldValue(samplingPosition);
					newSim.Size = new(width, height, 0);
					newSim.RotationZ = (float)(rotation + GetAbsRoomRotation());
					newSim.PatternOptions.FirstLength = height2;
					newSim.PatternOptions.SecondLength = 0;// until we find a better formula
					newSim.PatternOptions.Width = (float)width;
					newSim.PatternOptions.FillSpacing = density;
					newSim.PatternOptions.CollisionDistance = theRoom.TargetFillSpacing;
					newSim.PatternOptions.GenerationAngleDegrees = (float)alpha;
					newSim.PatternOptions.ReverseFillDirection = reversedDense;
					newSim.PatternOptions.DynamicFillSpacing = false;


					// this is temporary, until we find a way to have forbidden areas for connection points
					if (!newSim.FlagEnable)
					{
						newSim.FlagValidBoundary = true;
					}
					splitSpaces[i].TargetRoutingPattern = theRoom.TargetRoutingPattern;
					// The router sees only this block's sub-space, and its collision areas include
					// only blocks already in the tree, not the block built earlier in this loop.
					_patternRouter.UpdatePattern(newSim, new() { splitSpaces[i] }, GetObjectsCollisionAreaPoints(), theRoom.GetWorldPoints());
					if (newSim.FlagEnable && newSim.FlagValidBoundary)
					{
						newSim.ConnectionPoint.IsValid = true;
						newSim.ConnectionPoint.Size = new(newSim.PatternOptions.FillSpacing, newSim.PatternOptions.FillSpacing, newSim.PatternOptions.FillSpacing);
						// Obstacle world polygons are closed into polylines so GetDualCornerPoints
						// can reject candidates whose link midpoint falls inside one.
						List<PolyLine3> nonSimulationBlockObstacles = new();
						foreach (Obstacle o in obstacles)
						{
							PolyLine3 deformedO = new PolyLine3(o.GetWorldPolygon().GetPoints(), true);
							nonSimulationBlockObstacles.Add(deformedO);
						}
						bool foundSuitableConnectionPoint = false;

						// The cold block looks for a link towards the uncovered slot's boundary,
						// which needs slot 0 to exist; the sampled ConnectionPointIdx indexes the
						// sixteen-entry list.
						if (hasColdArea)
						{
							if (splitSpaces[0] != null)
							{
								PolyLine3 roomOutline = new PolyLine3(splitSpaces[0].GetWorldBoundaryPoints().Distinct().ToList(), true);
								var pointsAndScore = GetDualCornerPoints(newSim, _moveConnectionDistanceFromWall, theRoom.GetWorldPoints(), roomOutline, nonSimulationBlockObstacles);

								if (pointsAndScore.Item1.Count > 0)
								{
									int idxy = sampler.SampleInteger(ActionSettingSampleTwoSimulationBlockOneColdWall.ConnectionPointIdx);
									Vector3 point = pointsAndScore.Item1[idxy];
									newSim.ConnectionPointPosition = point;
									foundSuitableConnectionPoint = true;
								}
							}
						}
						else
						{
							newSim.ConnectionPointPosition = samplingPosition;
							foundSuitableConnectionPoint = true;
						}
						// Without a candidate the connection point is zeroed and marked invalid
						// here; UpdateTreeStructure sets IsValid again for any block it links.
						if (!foundSuitableConnectionPoint)
						{
							newSim.ConnectionPointPosition = new();
							newSim.ConnectionPoint.IsValid = false;// no solution
						}

						newSim.AddChild(newSim.ConnectionPoint);
					}
					bootstrapPair.Add(newSim);

				}
			}

			// this spares us additional arguments (hack code)
			bootstrapPair.Reverse();// now the order matches the sub space indices
			for (int i = 0; i < bootstrapPair.Count; ++i)
			{
				theRoom.AddChild(bootstrapPair[i]);
				// After the reversal the first block belongs to slot 0; when slot 0 is null only
				// the cold block exists and the offset registers it as sub-space 1.
				AddSimulationBlock(i + (splitSpaces[0] == null ? 1 : 0), bootstrapPair[i]);
			}


			UpdateTreeStructure(room);
		}

		/// <summary>
		/// Builds two blocks for a room whose cold walls meet at a corner. The cold-area block in
		/// slot 1 is shaped from three cold-wall corners: six generation corners, a generation
		/// angle from the corner angle and two leg lengths. The slot 0 block is placed on a sampled
		/// edge as in the other samplers. Slot 1 is handled first so its angle correction can pass
		/// to slot 0 when RotationOtherCoordSystem is sampled true, and row or L-row patterns are
		/// chosen from the room's target pattern.
		/// </summary>
		public void ApplySampleTwoSimulationBlockTwoColdWalls(IActionSampler<ActionSettingSampleTwoSimulationBlockTwoColdWalls,
			ActionType> sampler, int step)
		{
			var room = theRoom;
			if (room == null)
			{
				return;
			}

			// density only scales the sampled addition; each block later takes its own spacing as
			// density2.
			float density = theRoom.TargetDenserFillSpacing;
			float colorAreaAddedSizeTemp = sampler.SampleFloat(ActionSettingSampleTwoSimulationBlockTwoColdWalls.ColdAreaAddedSpace);
			// Samples of 0.5 or more snap to one full dense spacing.
			if (colorAreaAddedSizeTemp >= 0.5)
			{
				colorAreaAddedSizeTemp = 1;
			}
			addedColdAreaSize = (colorAreaAddedSizeTemp * density);
			// Trims the addition so cold area plus addition is a whole number of dense rows, adds
			// 5, and adds one more row when the count is even. ColdAreaSize 100, spacing 30,
			// sample 0.7: 30, 4 rows with remainder 10 gives 20, then 25; 125/30 is 4 rows, even,
			// so 55 (155 wide, 5 rows). Sample 0.2: 6, then −10, then −5 (95 wide, 3 rows).
			int numRowTemp = (int)((room.ColdAreaSize + addedColdAreaSize) / room.TargetDenserFillSpacing);
			float remainderTemp = room.ColdAreaSize + addedColdAreaSize - numRowTemp * room.TargetDenserFillSpacing;
			addedColdAreaSize = addedColdAreaSize - remainderTemp;// hacky code
			addedColdAreaSize = addedColdAreaSize + 5;// hacky code
			if ((int)((room.ColdAreaSize + addedColdAreaSize) / room.TargetDenserFillSpacing) % 2 == 0)
			{
				addedColdAreaSize = addedColdAreaSize + room.TargetDenserFillSpacing;
			}

			// Indexed up to [2] right below, so the room must report at least three cold-wall
			// corners; that also means the corner branch further down always runs for the cold
			// block.
			List<Vector3> coldWallPoints = room.GetWorldColdWallCornersList();

			double horizontalMove1 = (sampler.SampleFloat(ActionSettingSampleTwoSimulationBlockTwoColdWalls.
			   HorizontalMove1) * 2 - 1) * room.TargetFillSpacing +0;

			var midPoint = coldWallPoints[0] + coldWallPoints[1];
			midPoint = midPoint * 0.5;
			midPoint.Normalize();
			var midPoint2 = coldWallPoints[1] + coldWallPoints[2];
			midPoint2 = midPoint2 * 0.5;
			midPoint2.Normalize();
			float distanceBetweenWalls = 0;
			distanceBetweenWalls = (float)coldWallPoints[0].DistanceTo(coldWallPoints[1]);
			distanceBetweenWalls = (float)coldWallPoints[1].DistanceTo(coldWallPoints[2]);
			float rotationFix = 0;

			// Cut with the final addition and the room's TargetFillSpacing as second argument, as
			// in the one-cold-wall sampler.
			splitSpaces = room.GetColdWallSubSpaces(addedColdAreaSize, theRoom.TargetFillSpacing);
			bool reversedDense = sampler.SampleBoolean(ActionSettingSampleTwoSimulationBlockTwoColdWalls.
				  ReverseDirectionInColdArea);
			List<SimulationBlock> bootstrapPair = new();

			// When true, the slot 0 block also receives rotationFix, the correction the cold block
			// takes when its alpha comes out negative.
			bool switchRotation = (sampler.SampleBoolean(ActionSettingSampleTwoSimulationBlockTwoColdWalls.
				  RotationOtherCoordSystem));

			List<Vector3> inLoopColdSideVertices = new();

			for (int i = (splitSpaces.Count - 1); i >= 0; --i)//NOTE: We are reversing order to match zone addition to synthetic history
			{

				if (splitSpaces[i] != null)
				{
					splitSpaces[i].Type = ObjectType.Space;
					splitSpaces[i].minimumSegmentLength = room.minimumSegmentLength;
					splitSpaces[i].revitAnglesMode = room.revitAnglesMode;
					if (splitSpaces[i].Parent == null)
					{
						theRoom.AddChild(splitSpaces[i]);
					}

					var rect = splitSpaces[i].Geometry.Polygon.GetBoundingRect();
					var minPt = rect.Item1;
					var maxPt = rect.Item2;
					Vector3 topLeft = new Vector3(minPt.X, maxPt.Y, 0);
					Vector3 bottomRight = new Vector3(maxPt.X, minPt.Y, 0);

					var xMin = minPt.X;
					var yMin = minPt.Y;
					var yMax = maxPt.Y;
					var width = maxPt.X - minPt.X;
					var height = maxPt.Y - minPt.Y;

					bool hasColdArea = i == 1;

					Vector3 relativeSamplingPosition = new();
					float rotation = 0;
					float firstLength;
					float secondLength;
					double alpha = 90;

					// Slot 0 uses the normal fill spacing and slot 1 the denser one; dynamic fill
					// spacing is enabled only for the slot 0 block.
					float density2 = theRoom.TargetDenserFillSpacing;
					if (i == 0)
					{
						density2 = theRoom.TargetFillSpacing;
					}
					bool dynamicFillSpacing = true;
					if (hasColdArea)
					{
						dynamicFillSpacing = false;
					}

					if (coldWallPoints.Count > 2 & hasColdArea)
					{
						// find the sub space points closest to the cold wall corners
						List<double> closestCornerDistances = Enumerable.Repeat(double.MaxValue, coldWallPoints.Count).ToList();
						// For each of the first three cold-wall corners, the nearest vertex of the
						// cold sub-space is found; only indices 0 to 2 of these lists are used
						// below.
						List<int> closestCornerIndices = Enumerable.Repeat(0, coldWallPoints.Count).ToList();
						List<Vector3> spacePoints = splitSpaces[i].GetWorldPoints();
						for (int j = 0; j < spacePoints.Count; ++j)
						{
							for (int k = 0; k < closestCornerDistances.Count; ++k)
							{
								double cornerDistance = coldWallPoints[k].DistanceTo(spacePoints[j]);
								if (cornerDistance < closestCornerDistances[k])
								{
									closestCornerIndices[k] = j;
									closestCornerDistances[k] = cornerDistance;
								}
							}
						}
						Vector3 cornerA = spacePoints[closestCornerIndices[0]];
						Vector3 cornerB = spacePoints[closestCornerIndices[1]];
						Vector3 cornerC = spacePoints[closestCornerIndices[2]];
						bool isOutsideRoom = false;
						// When the midpoint of A and C lies outside the room, isOutsideRoom flips
						// the normals and the bisector below and keeps the full leg lengths.
						Vector3 middleOfCorners = (cornerA + cornerC) * 0.5;
						if (!new PolyLine3(room.GetWorldPoints().DistinctPoints().ToList(), true).IsInsidePolygon(middleOfCorners))
						{
							isOutsideRoom = true;
						}
						Vector3 directionA = cornerB - cornerA;
						directionA.Normalize();
						Vector3 directionB = cornerC - cornerB;
						directionB.Normalize();
						// A cross product Z above 0.9 is a counterclockwise turn of about 64° to
						// 116° from A→B to B→C; A and C are then swapped so the corners run the
						// other way round and the directions are recomputed.
						if (directionA.CrossProduct(directionB).Z > 0.9)
						{
							Vector3 temp = cornerC;
							cornerC = cornerA;
							cornerA = temp;
							directionA = cornerB - cornerA;
							directionA.Normalize();
							directionB = cornerC - cornerB;
							directionB.Normalize();
						}
						// width becomes the full cold-area width including the addition; it is the
						// offset distance of the shifted corners and is subtracted from the legs.
						width = room.ColdAreaSize + addedColdAreaSize;
						if (!isOutsideRoom)
						{
							// Each shifted corner is A, B or C offset by width, along the edge
							// normal for A and C and along the half-angle bisector for B, then
							// snapped to the nearest sub-space vertex; the six points run A, B, C,
							// C', B', A'.
							double halfAngle = 0.5 * directionA.AngleTo(directionB * -1);
							Vector3 normalA = directionA.CrossProduct(new Vector3(0, 0, 1));
							Vector3 shiftedCornerA = spacePoints[spacePoints.GetClosestPointIndex(cornerA + normalA * width)];
							Vector3 normalC = directionB.CrossProduct(new Vector3(0, 0, 1));
							Vector3 shiftedCornerC = spacePoints[spacePoints.GetClosestPointIndex(cornerC + normalC * width)];
							Vector3 bisector = directionA * -1;
							bisector.RotateAngleAxis(halfAngle, new Vector3(0, 0, 1));
							Vector3 shiftedCornerB = spacePoints[spacePoints.GetClosestPointIndex(cornerB + bisector * width)];
							inLoopColdSideVertices = new List<Vector3> { cornerA, cornerB, cornerC, shiftedCornerC, shiftedCornerB, shiftedCornerA };
						}
						else
						{
							// Same construction with normals and bisector negated, and the six
							// points listed shifted corners first.
							double halfAngle = 0.5 * directionA.AngleTo(directionB * -1);
							Vector3 normalA = directionA.CrossProduct(new Vector3(0, 0, 1)) * -1;
							Vector3 shiftedCornerA = spacePoints[spacePoints.GetClosestPointIndex(cornerA + normalA * width)];
							Vector3 normalC = directionB.CrossProduct(new Vector3(0, 0, 1)) * -1;
							Vector3 shiftedCornerC = spacePoints[spacePoints.GetClosestPointIndex(cornerC + normalC * width)];
							Vector3 bisector = directionA * -1;
							bisector.RotateAngleAxis(halfAngle, new Vector3(0, 0, 1));
							bisector = bisector * -1;
							Vector3 shiftedCornerB = spacePoints[spacePoints.GetClosestPointIndex(cornerB + bisector * width)];
							inLoopColdSideVertices = new List<Vector3> { shiftedCornerA, shiftedCornerB, shiftedCornerC, cornerC, cornerB, cornerA };
						}
						// alpha is 90° minus the angle between the two wall directions:
						// perpendicular walls give 0, directions 80° apart give 10, and 100° apart
						// give −10, which turns the block by +10 and stores 10 in rotationFix.
						alpha = 90 - directionA.AngleTo(directionB) * (180 / Math.PI);
						// The block starts at corner A expressed in the sub-space's local frame,
						// so the nested transform below can map it back to world space.
						RigidTransformation3 inverseTransformation = splitSpaces[i].GetNestedRigidTransformation();
						inverseTransformation.Invert();
						inverseTransformation.TransformPoint(ref cornerA, ref relativeSamplingPosition);
						// Legs A–B and B–C are used in full when isOutsideRoom and shortened by
						// width otherwise.
						if (isOutsideRoom)
						{
							firstLength = (float)cornerB.DistanceTo(cornerA);
							secondLength = (float)cornerC.DistanceTo(cornerB);
						}
						else
						{
							firstLength = (float)(cornerB.DistanceTo(cornerA) - width);
							secondLength = (float)(cornerC.DistanceTo(cornerB) - width);
						}
						if (alpha < 0)
						{
							rotation = rotation - (float)alpha;
							rotationFix = -(float)alpha;
						}
					}
					else
					{
						// The slot 0 block samples its edge; rotationFix is added first when
						// switchRotation is true, and it is final here because the cold block is
						// handled earlier in this loop.
						int edgeIndex1 = sampler.SampleInteger(ActionSettingSampleTwoSimulationBlockTwoColdWalls.Rotation1);
						if (switchRotation)
						{
							rotation = rotation + rotationFix;
						}
						double offset = 0.5;// because we want to show where the direction of drain, we add some extension to that side

						// this is temporary until we find a better approach to map these values
						if (edgeIndex1 == 0)
						{// zero side
							relativeSamplingPosition.X = xMin + offset;
							if (!hasColdArea)
							{
								relativeSamplingPosition.X += horizontalMove1;// hack code: pass it through code directly
							}
							relativeSamplingPosition.Y = yMin - density2;
							width = width + density2;
							height = height + 2 * density2;

						}
						else if (edgeIndex1 == 1)
						{// first side
							// Edge 1 starts density2 past the right side minus offset; as in the
							// other samplers, edges 1 and 3 grow and then swap width and height,
							// and FirstLength takes the final height.
							relativeSamplingPosition.X = xMin + width + density2 - offset;
							relativeSamplingPosition.Y = yMin;
							if (!hasColdArea)
							{
								relativeSamplingPosition.Y += horizontalMove1; // hack code: pass it through code directly
							}
							width = width + 2 * density2;
							height = height + density2;
							double temp = height;
							height = width;
							width = temp;
						}
						else if (edgeIndex1 == 2)
						{// second side
							relativeSamplingPosition.X = xMin + width - offset;
							if (!hasColdArea)
							{
								relativeSamplingPosition.X += horizontalMove1; // hack code: pass it through code directly
							}
							relativeSamplingPosition.Y = yMax + density2;
							width = width + density2;
							height = height + 2 * density2;

						}
						else if (edgeIndex1 == 3)
						{// third side
							relativeSamplingPosition.X = xMin - density2;
							relativeSamplingPosition.Y = yMin + height - offset;
							if (!hasColdArea)
							{
								relativeSamplingPosition.Y += horizontalMove1; // hack code: pass it through code directly
							}
							width = width + 2 * density2;
							height = height + density2;
							double temp = height;
							height = width;
							width = temp;
						}
						firstLength = (float)height;
						secondLength = 0;
						rotation = rotation + sampler.GetIndexedSampleValue(ActionSettingSampleTwoSimulationBlockTwoColdWalls.Rotation1, edgeIndex1);// because each probability is tied to its wall
					}

					Vector3 samplingPosition = new();
					RigidTransformation3 nestedTransformation = splitSpaces[i].GetNestedRigidTransformation();
					nestedTransformation.TransformPoint(ref relativeSamplingPosition, ref samplingPosition);


					SimulationBlock newSim = new();
					newSim.FlagEnable = true;
					newSim.Position.SetByWorldValue(samplingPosition);
					newSim.Size = new(width, height, 0);

					// The sampled or corrected angle plus the room's absolute rotation gives the
					// world rotation, as in every other sampler.
					newSim.RotationZ = (float)(rotation + GetAbsRoomRotation());

					newSim.PatternOptions.FirstLength = firstLength;
					newSim.PatternOptions.SecondLength = secondLength;
					newSim.PatternOptions.Width = (float)width;
					newSim.PatternOptions.FillSpacing = density2;
					newSim.PatternOptions.CollisionDistance = theRoom.TargetFillSpacing;

					if (hasColdArea)
					{
						newSim.PatternOptions.GenerationAngleDegrees = (float)alpha;
						// The six corners are stored in the block's object coordinates, which
						// depends on the position and rotation set just above.
						for (int j = 0; j < 6; ++j)
						{
							newSim.PatternOptions.TwoColdWallGenerationCorners[j] = newSim.TransformToObjectCoords(inLoopColdSideVertices[j]);
						}
					}
					else
					{
						newSim.PatternOptions.GenerationAngleDegrees = 90;
					}
					newSim.PatternOptions.ReverseFillDirection = reversedDense;
					newSim.PatternOptions.DynamicFillSpacing = dynamicFillSpacing;

					// this is temporary, until we find a way to have forbidden areas for connection points
					if (!newSim.FlagEnable)
					{
						newSim.FlagValidBoundary = true;
					}

					// Default and LRowUD map to LRowUD for the cold block and RowUD for the other;
					// any other target maps to LRowLR and RowLR.
					if (hasColdArea)
					{
						if (theRoom.TargetRoutingPattern == PatternType.Default || theRoom.TargetRoutingPattern == PatternType.LRowUD)
						{
							splitSpaces[i].TargetRoutingPattern = PatternType.LRowUD;
							_patternRouter.UpdatePattern(newSim, new() { splitSpaces[i] }, GetObjectsCollisionAreaPoints(), theRoom.GetWorldPoints());
						}
						else
						{
							splitSpaces[i].TargetRoutingPattern = PatternType.LRowLR;
							_patternRouter.UpdatePattern(newSim, new() { splitSpaces[i] }, GetObjectsCollisionAreaPoints(), theRoom.GetWorldPoints());

						}
					}
					else
					{
						if (theRoom.TargetRoutingPattern == PatternType.Default || theRoom.TargetRoutingPattern == PatternType.LRowUD)
						{
							splitSpaces[i].TargetRoutingPattern = PatternType.RowUD;
							_patternRouter.UpdatePattern(newSim, new() { splitSpaces[i] }, GetObjectsCollisionAreaPoints(), theRoom.GetWorldPoints());
						}
						else
						{
							splitSpaces[i].TargetRoutingPattern = PatternType.RowLR;
							_patternRouter.UpdatePattern(newSim, new() { splitSpaces[i] }, GetObjectsCollisionAreaPoints(), theRoom.GetWorldPoints());

						}
					}

					if (newSim.FlagEnable && newSim.FlagValidBoundary)
					{
						newSim.ConnectionPoint.IsValid = true;
						newSim.ConnectionPoint.Size = new(newSim.PatternOptions.FillSpacing, newSim.PatternOptions.FillSpacing, newSim.PatternOptions.FillSpacing);

						List<List<Vector3>> roomPointsList = new List<List<Vector3>>();
						roomPointsList.Add(newSim.PatternFilledAreaAsWorldCoords().Distinct().ToList());
						List<PolyLine3> nonSimulationBlockObstacles = new();
						foreach (Obstacle o in obstacles)
						{
							PolyLine3 deformedO = new PolyLine3(o.GetWorldPolygon().GetPoints(), true);
							nonSimulationBlockObstacles.Add(deformedO);
						}
						bool foundSuitableConnectionPoint = false;
						// Only the cold block looks for a candidate here, so the slot 0 block
						// always leaves this step with a zeroed, invalid connection point.
						if (hasColdArea && splitSpaces[0] != null)
						{
							PolyLine3 roomOutline = new PolyLine3(splitSpaces[0].GetWorldBoundaryPoints().Distinct().ToList(), true); // no duplicated point
							var pointsAndScore = GetDualCornerPoints(newSim, _moveConnectionDistanceFromWall,
								theRoom.GetWorldPoints(), roomOutline, nonSimulationBlockObstacles);

							if (pointsAndScore.Item1.Count > 0)
							{
								int idxy = sampler.SampleInteger(
							   ActionSettingSampleTwoSimulationBlockTwoColdWalls.ConnectionPointIdx);
								Vector3 point = pointsAndScore.Item1[idxy];
								newSim.ConnectionPointPosition = (point);
								foundSuitableConnectionPoint = true;
							}
						}
						if (!foundSuitableConnectionPoint)
						{
							newSim.ConnectionPointPosition = new();
							newSim.ConnectionPoint.IsValid = false;// no solution
						}
						newSim.AddChild(newSim.ConnectionPoint);
					}
					bootstrapPair.Add(newSim);
				}
			}

			// this spares us additional arguments (hack code)
			bootstrapPair.Reverse();// now the order matches the sub space indices
			for (int i = 0; i < bootstrapPair.Count; ++i)
			{
				theRoom.AddChild(bootstrapPair[i]);
				// Blocks are registered with their list position as sub-space index.
				AddSimulationBlock(i, bootstrapPair[i]);
			}

			UpdateTreeStructure(room);
		}

		/// <summary>
		/// Reuses this instance's obstacle and sub-space objects where counts allow, trimming
		/// extras and creating missing ones, and copies each after attaching it to the room. With
		/// flagFillFrozedOnes the copy stops after room and obstacles and Reset clears the rest;
		/// otherwise splitting lines, the block tree, sub-spaces, the map, the route and
		/// addedColdAreaSize follow. Throws InvalidCastException when other is not an Environment.
		/// </summary>
		public void CopyFrom(IEnvironment other, bool flagFillFrozedOnes)
		{
			var envCast = ((Environment)other);
			Id = envCast.Id;
			distanceTolerance = envCast.distanceTolerance;
			MaxControlSteps = envCast.MaxControlSteps;
			MaxSimulationBlocks = envCast.MaxSimulationBlocks;
			// Detaching all children first lets obstacles, sub-spaces and blocks be attached again
			// in a known order.
			theRoom.RemoveChildren();
			theRoom.CopyFrom(envCast.theRoom);
			// Controls, samples and costs are cloned when present and stay null when the source
			// holds null.
			CurrentControl = envCast.CurrentControl?.Clone() as IEnvironmentControl;
			CurrentControlNormalized = envCast.CurrentControlNormalized?.Clone() as IEnvironmentControl;
			CurrentSamples = envCast.CurrentSamples?.Clone() as IEnvironmentSamples;
			CurrentControlCost = envCast.CurrentControlCost?.Clone() as IEnvironmentControlCost;

			if (obstacles.Count > envCast.obstacles.Count)
			{
				obstacles = obstacles.Take(envCast.obstacles.Count).ToList();
			}

			for (int i = 0; i < envCast.obstacles.Count; ++i)
			{
				if (i >= obstacles.Count)
				{
					obstacles.Add(new(null));
				}

				// Attaching before copying keeps the obstacle under this room while its contents
				// come from the other environment.
				theRoom.AddChild(obstacles[i]);
				obstacles[i].CopyFrom(envCast.obstacles[i]);
			}


			if (flagFillFrozedOnes)
			{
				Reset();
				return;
			}

			// ToList copies the list but keeps the same LineObject references as the source.
			splitingLines = envCast.splitingLines.ToList();
			simulationBlockTree.Copy(theRoom, envCast.simulationBlockTree); // important: we need this last to make sure their parents already exist in ChildrenList of ObjectBase

			if (splitSpaces.Count > envCast.splitSpaces.Count)
			{
				splitSpaces = splitSpaces.Take(envCast.splitSpaces.Count).ToList();
			}

			// Null slots are reproduced as null, so slot positions, and with them the sub-space
			// indices stored on blocks, match the source.
			for (int i = 0; i < envCast.splitSpaces.Count; ++i)
			{
				if (envCast.splitSpaces[i] == null)
				{
					if (i >= splitSpaces.Count)
					{
						splitSpaces.Add(null);
					}

					splitSpaces[i] = null;
				}
				else
				{
					if (i >= splitSpaces.Count)
					{
						splitSpaces.Add(new());
					}

					// A slot that was null here gets a new space before the copy.
					splitSpaces[i] ??= new();
					if (splitSpaces[i] != null)
					{
						theRoom.AddChild(splitSpaces[i]);
						splitSpaces[i].CopyFrom(envCast.splitSpaces[i]);
					}
				}
			}

			spaceToSimulationBlock.Clear();

			foreach (var item in envCast.spaceToSimulationBlock)
			{
				spaceToSimulationBlock.Add(item.Key, item.Value);
			}

			IsSolutionValid = envCast.IsSolutionValid;
			FinalUFHRoute = envCast.FinalUFHRoute.ToList();
			addedColdAreaSize = envCast.addedColdAreaSize;
		}

		/// <summary>
		/// Detaches every child, then attaches only the obstacles again, each saved into a scratch
		/// copy first and restored from it afterwards, so it keeps its state from before the call.
		/// Lines, tree, sub-spaces, the map, the route and addedColdAreaSize are cleared and
		/// IsSolutionValid returns to true.
		/// </summary>
		public void Reset()
		{
			theRoom.RemoveChildren();
			for (int i = 0; i < obstacles.Count; i++)
			{
				// we copy all the other ones
				var copiedItem = new Obstacle(null);
				copiedItem.CopyFrom(obstacles[i]);
				theRoom.AddChild(obstacles[i]);
				obstacles[i].CopyFrom(copiedItem);
			}

			splitingLines.Clear();
			simulationBlockTree.Clear(); //important: we need this last to make sure their parents already exist in ChildrenList of SimulationObject
			splitSpaces.Clear();
			spaceToSimulationBlock.Clear();
			IsSolutionValid = true;
			FinalUFHRoute = new List<Vector3>();
			addedColdAreaSize = 0f;
		}


		/// <summary>
		/// Compares field by field in a fixed order and returns false at the first difference; Id,
		/// distanceTolerance, addedColdAreaSize and the control, sample and cost objects are not
		/// compared. Throws InvalidCastException when other is not an Environment.
		/// </summary>
		public bool IsEqual(IEnvironment other)
		{
			var a = (Environment)other;

			if (MaxControlSteps != a.MaxControlSteps)
			{
				return false;
			}

			if (MaxSimulationBlocks != a.MaxSimulationBlocks)
			{
				return false;
			}

			if (!theRoom.Equals(a.theRoom))
			{
				return false;
			}

			if (obstacles.Count != a.obstacles.Count)
			{
				return false;
			}

			for (int i = 0; i < a.obstacles.Count; i++)
			{
				if (!obstacles[i].Equals(a.obstacles[i]))
				{
					return false;
				}
			}

			if (splitingLines.Count != a.splitingLines.Count)
			{
				return false;
			}

			for (int i = 0; i < a.splitingLines.Count; i++)
			{
				if (!splitingLines[i].Equals(a.splitingLines[i]))
				{
					return false;
				}
			}


			if (!simulationBlockTree.Equals(a.simulationBlockTree))
			{
				return false;
			}

			if (splitSpaces.Count != a.splitSpaces.Count)
			{
				return false;
			}

			for (int i = 0; i < a.splitSpaces.Count; i++)
			{
				// The static object.Equals treats two null slots as equal and one null slot as
				// different.
				if (!Equals(splitSpaces[i], a.splitSpaces[i]))
				{
					return false;
				}
			}

			if (spaceToSimulationBlock.Count != a.spaceToSimulationBlock.Count)
			{
				return false;
			}

			foreach (var v in a.spaceToSimulationBlock)
			{
				if (!spaceToSimulationBlock.ContainsKey(v.Key))
				{
					return false;
				}

				if (spaceToSimulationBlock[v.Key] != v.Value)
				{
					return false;
				}
			}
			if (IsSolutionValid != a.IsSolutionValid)
			{
				return false;
			}

			if (!FinalUFHRoute.SequenceEqual(a.FinalUFHRoute))
			{
				return false;
			}


			return true;
		}


		/// <summary>
		/// The clone keeps this Id; CopyFrom does the rest and honours flagFillFrozedOnes.
		/// </summary>
		public IEnvironment Clone(bool flagFillFrozedOnes)
		{
			Environment clone = new Environment(Id);
			clone.CopyFrom(this, flagFillFrozedOnes);
			return clone;
		}

		/// <summary>
		/// Seeds the tree with one block over the whole room: the room is copied as the next
		/// sub-space, and the block is centred on its bounding box at 1.5 times its size with the
		/// room's rotation. A valid block gets its connection point at the entry point's local
		/// value; it is registered as sub-space 0 and the tree is rebuilt.
		/// </summary>
		private void InitialSimulationBlockTreeFrom(Space room) // this function is important for getting closest distance later on
		{
			splitSpaces.Add(new());
			splitSpaces.Last().CopyFrom(room);
			splitSpaces.Last().Type = ObjectType.Space;
			theRoom.AddChild(splitSpaces.Last());
			(Vector3 minPt, Vector3 maxPt) = splitSpaces.Last().GetWorldPolygon().GetBoundingRect();
			SimulationBlock newSim = new SimulationBlock(true,
				   new((minPt.X + maxPt.X) / 2.0f, (minPt.Y + maxPt.Y) / 2.0f, (minPt.Z + maxPt.Z) / 2.0f), (
				   maxPt - minPt) * 1.5, (float)theRoom.RotationZ,
				   new float[4] { 0, 0, 0, 0 }, Direction.Outwards, room.TargetFillSpacing, 0);
			theRoom.AddChild(newSim);
			_patternRouter.UpdatePattern(newSim, splitSpaces, GetObjectsCollisionAreaPoints(), theRoom.GetWorldPoints());
			if (newSim.FlagEnable && newSim.FlagValidBoundary)
			{
				newSim.ConnectionPoint.IsValid = true;
				newSim.ConnectionPoint.Size = new(newSim.PatternOptions.FillSpacing, newSim.PatternOptions.FillSpacing, newSim.PatternOptions.FillSpacing);
				Vector3 entryPoint = new Vector3(room.EntryPoint.LocalValue.X, room.EntryPoint.LocalValue.Y, room.EntryPoint.LocalValue.Z);
				newSim.ConnectionPointPosition = (entryPoint);
			}
			AddSimulationBlock(0, newSim);
			UpdateTreeStructure(room);
		}

		public float[] GetFeature()
		{
			return _featureExtractionService.GetRoomFeatures(theRoom, obstacles);
		}

		#region Simulation Solution


		/// <summary>
		/// Linear interpolation per axis: t0 = 0 returns p0, t0 = 1 returns p1 and t0 = 0.25 lies a
		/// quarter of the way from p0 to p1.
		/// </summary>
		private static Vector3 GetInterPolatedPoint(Vector3 p0, Vector3 p1, double t0)
		{
			return new Vector3(p0.X * (1 - t0) + p1.X * t0, p0.Y * (1 - t0) + p1.Y * t0, p0.Z * (1 - t0) + p1.Z * t0);
		}

		/// <summary>
		/// Each outline's spacing is replaced by the length of its edge nearest the connection
		/// point when that edge is longer than the spacing and shorter than three spacings, and the
		/// larger result is returned. Spacing 20 with a nearest edge of 45 gives 45; spacing 30
		/// with a 100-long edge stays 30; the result is 45.
		/// </summary>
		private static double getSpacingFromTwoDynamicPolylines(PolyLine3 a, PolyLine3 b, Vector3 connectionPointPosition, double fillSpacingA, double fillSpacingB)
		{
			double spacing = fillSpacingA;
			double spacingB = fillSpacingB;
			int aEdge = a.ClosestPointAndEdge(connectionPointPosition).Item2;
			int bEdge = b.ClosestPointAndEdge(connectionPointPosition).Item2;
			var aLocalEdgeLength = a.Edges[aEdge].Length();
			var bLocalEdgeLength = b.Edges[bEdge].Length();
			if ((aLocalEdgeLength) > fillSpacingA && (aLocalEdgeLength) < fillSpacingA * 3)
			{
				spacing = aLocalEdgeLength;
			}
			if ((bLocalEdgeLength) > fillSpacingB && (bLocalEdgeLength) < fillSpacingB * 3)
			{
				spacingB = bLocalEdgeLength;
			}
			return Math.Max(spacing, spacingB);
		}
		/// <summary>
		/// Folds every block's route into one loop. A single node returns its distinct route in
		/// world coordinates; with several nodes each route becomes a reversed closed polyline and
		/// nodes are merged into their parents' outlines until the parentless one holds the loop.
		/// The final list is reversed once more when node 0 fills in reverse.
		/// </summary>
		private List<Vector3> SimplifiedPolygonMerge(OptimalTree tree, double spacing)
		{
			// based on connections
			List<Vector3> outputPoints = new();
			int numNodes = tree.GetNodeCount();
			if (numNodes == 0)
			{
				return outputPoints;
			}

			if (numNodes == 1)
			{
				var curSim = tree.GetNodeFrom(0);
				List<Vector3> localPoints = curSim.Pattern.Route.Distinct().ToList();
				List<Vector3> worldPoints = new List<Vector3>();
				curSim.TransformToWorldCoords(localPoints, worldPoints);
				return worldPoints;
			}
			if (numNodes > 1)
			{
				List<PolyLine3> filledOutlines = new List<PolyLine3>();
				bool reverseDirection = false;
				if (tree.GetNodeFrom(0).PatternOptions.ReverseFillDirection) // this is important
				{
					reverseDirection = true;
				}
				for (int i = 0; i < numNodes; ++i)
				{
					var curSim = tree.GetNodeFrom(i);
					List<Vector3> localPoints = curSim.Pattern.Route.Distinct().ToList();
					List<Vector3> worldPoints = new List<Vector3>();
					curSim.TransformToWorldCoords(localPoints, worldPoints);
					worldPoints.Reverse();// because otherwise it goes wrong in PolyLine3 centroid determination code (we dont use this, so no worries)
					filledOutlines.Add(new(worldPoints, true));
				}

				// considerN holds nodes not yet processed; a node leaves it once handled, whether
				// or not its outline was merged.
				Dictionary<int, bool> considerN = new();
				for (int i = 0; i < numNodes; ++i)
				{
					considerN.Add(i, true);
				}
				// The inner loop breaks after each handled node, so one pass handles at most one
				// node and numNodes passes bound the work.
				for (int i = 0; i < numNodes; ++i) // as long as we did not pass all indices
				{
					for (int j = 0; j < numNodes; ++j) // temp loop controlling variable
					{
						int targetIdx = j; // we might change this to a child later
						if (considerN.ContainsKey(targetIdx))// it has not been merged yet
						{
							var curSimB = tree.GetNodeFrom(targetIdx);
							var childrenIndices = curSimB.ChildrenNodeIndices;
							bool hasNoChildrenAvailable = true;
							foreach (int child in childrenIndices)// we want to merge children first. If can not, we merge this one
							{
								if (considerN.ContainsKey(child))
								{
									targetIdx = child;
									hasNoChildrenAvailable = false;
									break;// we found a child that needs to be merged first
								}
							}
							// A node is handled only when none of its children is still pending,
							// so children go into their parent's outline before the parent goes
							// into its own parent.
							if (hasNoChildrenAvailable) // no children available, we merge this one with its parent
							{
								int parentIdx = curSimB.ParentNodeIndex;


								// The parent node must exist and the child outline must have more
								// than three edges.
								if (tree.GetNodeFrom(parentIdx) != null
								 && filledOutlines[targetIdx].Edges.Count > 3) // because 3 nodes are needed for a triangle, the minimum size for a closed PolyLine3
								{
									// With an invalid connection point the node is still removed
									// from considerN, but its route never reaches the parent's
									// outline.
									if (curSimB.ConnectionPoint.IsValid)
									{
										Vector3 connectionPointPosition = curSimB.ConnectionPointPosition;
										double spacingA = tree.GetNodeFrom(targetIdx).PatternOptions.FillSpacing;
										double spacingB = tree.GetNodeFrom(parentIdx).PatternOptions.FillSpacing;
										double averageSpacing = getSpacingFromTwoDynamicPolylines(filledOutlines[targetIdx], filledOutlines[parentIdx],
											connectionPointPosition, spacingA, spacingB);
										var simPolyA = filledOutlines[targetIdx];
										var simPolyB = filledOutlines[parentIdx];
										PolyLine3 mergedPolyLine = simPolyA.MergeTwoClosedPolylines(simPolyB, connectionPointPosition,
											averageSpacing, 33);
										// A merge result with three or fewer edges is discarded
										// and the parent keeps its previous outline.
										if (mergedPolyLine.Edges.Count > 3) // because 3 nodes are needed for a triangle, the minimum size for a closed PolyLine3
										{
											filledOutlines[parentIdx] = mergedPolyLine;
										}
									}
									considerN.Remove(targetIdx);
									break;
								}
							}
						}
					}
				}

				// we return the points of the root outline, into which all other outlines were merged
				List<Vector3> mergedPath = new();
				// The outline of a node without a parent becomes the route; if several nodes have
				// no parent, the last one with edges wins.
				for (int i = 0; i < numNodes; ++i)
				{
					SimulationBlock sb = tree.GetNodeFrom(i);
					if (sb.ParentNodeIndex == -1 && filledOutlines[i].Edges.Count > 0)
					{
						mergedPath = filledOutlines[i].Edges.Select(e => e.StartPoint).ToList();
					}
				}
				if (reverseDirection)
				{
					mergedPath.Reverse();
				}
				return mergedPath;


			}
			return outputPoints; // It should not get here
		}
		/// <summary>
		/// Projects the entry point onto the room outline and cuts cold-wall sub-spaces with no
		/// addition. With no uncovered slot the entry counts as in the cold area; with both slots
		/// it does when slot 1 is the closer one; with no cold slot it does not.
		/// </summary>
		public bool entryPointIsInColdArea()
		{
			// Test that is instant way too see that entryPoint is in cold area or it is outside of it
			var entryPoint = theRoom.EntryPoint.GetWorldDoubleArray();
			var entryPointVector3 = new Vector3(entryPoint[0], entryPoint[1], entryPoint[2]);
			//Projects the point onto the closest room boundary
			entryPointVector3 = new PolyLine3(theRoom.GetWorldPoints().Distinct().ToList(), true).ClosestPoint(entryPointVector3);

			List<Space> spaceSubSections = theRoom.GetColdWallSubSpaces(0, 0);
			bool entryIsInColdArea = false;
			if (spaceSubSections[0] == null) // there is no uncovered area
			{
				entryIsInColdArea = true;
			}
			else if (spaceSubSections[0] != null && spaceSubSections[1] != null)
			{
				double dist1 = (spaceSubSections[0].GetWorldPolygon().ToPolygon3D()).ClosestPoint(entryPointVector3).
					DistanceTo(entryPointVector3);
				double dist2 = (spaceSubSections[1].GetWorldPolygon().ToPolygon3D()).ClosestPoint(entryPointVector3).
					DistanceTo(entryPointVector3);
				if (dist2 < dist1)
				{
					entryIsInColdArea = true;
				}
			}

			return entryIsInColdArea;
		}

		/// <summary>
		/// Measures how the route lines up with the entry and the cold-wall corners; corners is
		/// edited: each is projected onto the room outline and the projected entry is inserted at
		/// index 0. It returns, in order, whether reversing is better, the route distance to the
		/// point nearest the corner closest to the entry, that corner's perimeter distance from the
		/// entry, the gap from that corner to the route, the route distance to the chosen
		/// wall-segment end, and the straight entry-to-end distance. finalRoute needs at least two
		/// points.
		/// </summary>
		public (bool reverseDirection, double distance, double colDistance, double dist, double alignDist, double alignDistPath) getDistanceToColdWallCorner(List<Vector3> finalRoute, bool alsoCalculateReverseDirection, List<Vector3> corners)
		{
			// when we call this to determine if we should flip final route, we need to call it with reverse = false to make sure it works well 
			var entryPoint = theRoom.EntryPoint.GetWorldDoubleArray();


			var entryPointVector3 = new Vector3(entryPoint[0], entryPoint[1], entryPoint[2]);
			var polyWall = new PolyLine3(theRoom.GetWorldPoints().Distinct().ToList(), true);
			entryPointVector3 = polyWall.ClosestPoint(entryPointVector3);
			//Projects the point onto the closest room boundary

			for (int i = 0; i < corners.Count; ++i)
			{
				Vector3 projectedCorner = polyWall.ClosestPoint(corners[i]);
				corners[i] = projectedCorner;
			}

			corners.Insert(0, entryPointVector3);// because colds only can consider the corners of the boundary
			var dists = polyWall.ClosestPointsAndDistancesAlongEdges(corners);
			List<Vector3> clostestPointAndDist = dists.Item1;
			List<double> distances = dists.Item2;
			double totalLength = dists.Item3;

			var closestWallSegment = dists.Item4;
			Vector3 entryPointMapped = new Vector3();
			double lowestDist = double.MaxValue;
			Vector3 formerClosestWallCorner = new();


			// Perimeter distance is taken both ways round: with a perimeter of 1000, the entry at
			// 100 and a corner at 900, the gap is min(800, 200) = 200. A position of 0 is read as
			// the full perimeter.
			for (int i = 1; i < distances.Count; ++i)
			{// closest also means in different space
				double dist = distances[i];
				if (dist == 0)
				{
					dist = totalLength;
				}
				double diffA = Math.Abs(dist - distances[0]);
				double diffB = totalLength - diffA;
				double minDiff = Math.Min(diffA, diffB);
				if (minDiff < lowestDist)
				{
					lowestDist = minDiff;
					entryPointMapped = clostestPointAndDist[i];
				}
			}

			//Projected Corner Near the closest point
			List<Vector3> closestCornerCandidates = new() { entryPointMapped, closestWallSegment[0].StartPoint, closestWallSegment[0].EndPoint };
			// The same two-way measure picks whichever end of the reported wall segment lies
			// nearer the mapped corner along the perimeter.
			double lowestDistClosestCorner = double.MaxValue;
			List<double> distancesClosestCorner = polyWall.ClosestPointsAndDistancesAlongEdges(closestCornerCandidates).Item2;

			for (int i = 1; i < distancesClosestCorner.Count; ++i)
			{
				double dist = distancesClosestCorner[i];
				if (dist == 0)
				{
					dist = totalLength;
				}
				double diffA = Math.Abs(dist - distancesClosestCorner[0]);
				double diffB = totalLength - diffA;
				double minDiff = Math.Min(diffA, diffB);
				if (minDiff < lowestDistClosestCorner)
				{
					lowestDistClosestCorner = minDiff;
					formerClosestWallCorner = closestCornerCandidates[i];
				}
			}
			var finalRouteLocalCopy = finalRoute.ToList();
			var secondToStart = new LineSegment3(finalRoute[0], finalRoute[1]);
			var secondToEnd = new LineSegment3(finalRoute[finalRoute.Count - 1], finalRoute[finalRoute.Count - 2]);
			bool edited = false;
			// An end leg longer than the one recorded by the last merge has its end point
			// projected onto the room wall; when neither end leg is longer, both end points are
			// dropped instead.
			if (secondToStart.Length() > inletLength)
			{
				finalRouteLocalCopy[0] = polyWall.ClosestPoint(finalRoute[0]);
				edited = true;
			}

			if (secondToEnd.Length() > outletLength)
			{
				finalRouteLocalCopy[finalRouteLocalCopy.Count - 1] = polyWall.ClosestPoint(finalRoute[finalRoute.Count - 1]);
				edited = true;
			}
			if (!edited)
			{
				finalRouteLocalCopy = finalRoute.GetRange(1, finalRoute.Count - 2);
			}

			PolyLine3 poly = new(finalRouteLocalCopy, true);
			var cpAndE = poly.ClosestPointAndEdge(entryPointVector3);
			var closestPointForEntry = cpAndE.Item1;
			var closestPointIndex = cpAndE.Item2;
			bool closestPointIsStart = closestPointIndex == 0;
			bool closestPointIsEnd = closestPointIndex == (poly.Edges.Count() - 1);
			// When the entry's nearest route edge is the first or last one, that edge is split at
			// the nearest point, and a split last edge is moved to the front, so path distances
			// are measured from the entry.
			bool edgeExistence = closestPointIsStart | closestPointIsEnd;
			if (edgeExistence)
			{
				Vector3 A = poly.Edges[closestPointIndex].StartPoint;
				Vector3 B = poly.Edges[closestPointIndex].EndPoint;
				poly.Edges.Insert(closestPointIndex, new LineSegment3(A, closestPointForEntry));

				if (closestPointIsStart)
				{
					poly.Edges[1] = new(closestPointForEntry, B);
				}
				else if (closestPointIsEnd)
				{
					poly.Edges[poly.Edges.Count - 1] = new(closestPointForEntry, B);
				}
			}

			if (closestPointIsEnd)
			{
				var lastSeg = poly.Edges[poly.Edges.Count - 1];
				poly.Edges.RemoveAt(poly.Edges.Count() - 1);
				poly.Edges.Insert(0, lastSeg);
			}

			(double, double) dists2 = CalculatePathDistance(entryPointMapped, poly, 0);
			(double distanceToWayFromStart, double distanceRemaining) = dists2;
			double distanceToGoFromEntry = distanceToWayFromStart;

			bool reverseDirection = false;
			if (alsoCalculateReverseDirection)// For cases where we merging backwards yields a better solution
			{
				// Reverse is chosen when the rest of the loop, total length minus the forward
				// distance, comes closer to the corner's perimeter gap than the forward distance
				// does.
				double totalEdgeLength = 0;

				for (int i = 0; i < poly.Edges.Count; i++)
				{
					totalEdgeLength += poly.Edges[i].Length();
				}
				double oneWayDist = Math.Abs(distanceToWayFromStart - lowestDist);
				double otherWayDist = totalEdgeLength - distanceToWayFromStart;

				if (Math.Abs(otherWayDist - lowestDist) < oneWayDist)
				{
					distanceToGoFromEntry = otherWayDist;
					reverseDirection = true;
				}
			}


			double spacing_down = entryPointVector3.DistanceTo(formerClosestWallCorner);
			(double distanceToCorner_down, _) = CalculatePathDistance(formerClosestWallCorner, poly, 0);

			return (reverseDirection, distanceToGoFromEntry, lowestDist, distanceRemaining, distanceToCorner_down, spacing_down);
		}


		/// <summary>
		/// Intersects the route with the segment joining the world midpoints of the first cold wall
		/// and of its first shifted line, recording for each crossing the route distance up to it
		/// and its distance from the wall midpoint. Sorted by distance from the wall, the crossings
		/// must show strictly increasing route distances for true; zero or one crossing also gives
		/// true.
		/// </summary>
		public bool IsGradIncrease(List<Vector3> finalRoute, Space space, bool isMultipleColdWall)
		{

			PolyLine3 bestPath = new(finalRoute, false);
			List<LineSegment3> edges = bestPath.Edges;
			List<double> edgeLengths = edges.Select(edge => edge.Length()).ToList();
			double totalLength = edgeLengths.Sum();
			var coldWallShifted = theRoom.GetShiftedLines(addedColdAreaSize);
			RigidTransformation3 roomTransformation = theRoom.GetNestedRigidTransformation();

			Vector3 wallPointA = new();
			Vector3 localMidPoint = theRoom.ColdWallList.First().GetMidPoint();
			roomTransformation.TransformPoint(ref localMidPoint, ref wallPointA);
			Vector3 wallPointB = new();
			localMidPoint = coldWallShifted.First().GetMidPoint();
			roomTransformation.TransformPoint(ref localMidPoint, ref wallPointB);


			LineSegment3 middleConnectionLine = new(wallPointA, wallPointB);
			// just to prevent two wall points near one intersectionPoint
			List<(double, double)> distancesAndClosestWallPointIntersectionDistances = new();

			Vector3 intersectionPoint = new();
			double distanceSoFar = 0;
			for (int lineIndex = 0; lineIndex < edges.Count; ++lineIndex)
			{
				LineSegment3 currentLine = edges[lineIndex];
				if (currentLine.Intersects(ref middleConnectionLine, ref intersectionPoint, 1e-7))
				{
					distancesAndClosestWallPointIntersectionDistances.Add((distanceSoFar + currentLine.StartPoint.DistanceTo(intersectionPoint), intersectionPoint.DistanceTo(middleConnectionLine.StartPoint)));
				}
				distanceSoFar += edgeLengths[lineIndex];
			}

			distancesAndClosestWallPointIntersectionDistances.Sort((a, b) => a.Item2.CompareTo(b.Item2));
			bool distanceIncreases = true;
			for (int i = 1; i < distancesAndClosestWallPointIntersectionDistances.Count; ++i)
			{
				if (distancesAndClosestWallPointIntersectionDistances[i].Item1 <= distancesAndClosestWallPointIntersectionDistances[i - 1].Item1)
				{
					distanceIncreases = false;
					break;
				}
			}

			return distanceIncreases;
		}

		/// <summary>
		/// Adds whole edge lengths from startIndex up to the edge nearest targetCorner, plus the
		/// distance along that edge to the nearest point; the second value is the gap from the
		/// corner to that point. Edges of 10, 20 and 30 with the nearest point 5 along the third
		/// give 35.
		/// </summary>
		public (double align, double remaining) CalculatePathDistance(Vector3 targetCorner, PolyLine3 patternPolygon, int startIndex = 0)
		{
			double distanceSoFar = 0;
			(Vector3 closestIntersectionPoint, int edgeOfClosestPoint) = patternPolygon.ClosestPointAndEdge(targetCorner);
			double remainingDist = closestIntersectionPoint.DistanceTo(targetCorner);
			for (int i = startIndex; i < edgeOfClosestPoint; ++i)
			{
				distanceSoFar += patternPolygon.Edges[i].Length();
			}
			distanceSoFar += (patternPolygon.Edges[edgeOfClosestPoint].StartPoint.DistanceTo(closestIntersectionPoint));
			// this is the distance up to the point, and the remainder
			return (distanceSoFar, remainingDist);
		}

		/// <summary>
		/// For each room corner, finds the nearest path point and measures the path length to it
		/// from the start and from the end. The list is reversed in place when the shortest start
		/// distance exceeds the shortest end distance, and the same list is returned. Five points
		/// 10 apart with the only corner nearest index 1 give 10 from the start and 30 from the
		/// end, so no flip.
		/// </summary>
		private List<Vector3> flipDirectionIfNeeded(List<Vector3> mergedPath)
		{
			bool needsFlip = false;
			List<Vector3> corners = theRoom.GetWorldCornersList();
			var entryPoint = theRoom.EntryPoint.GetWorldDoubleArray();
			Vector3 entryPointVector3 = new Vector3(entryPoint[0], entryPoint[1], entryPoint[2]);
			var targetCornerToEntry = corners.Select(c => c.DistanceTo(entryPointVector3)).Min();
			//NOTE: We assume that both the corners and the entryPoints are in world Coords, so no need to rotate them!
			if (mergedPath.Count > 0)
			{
				List<double> closestDistances = new List<double>();
				List<int> closestIndices = new List<int>();

				for (int i = 0; i < mergedPath.Count; ++i)
				{
					var pathPoint = mergedPath[i];

					for (int j = 0; j < corners.Count; ++j)
					{
						var distance = pathPoint.DistanceTo(corners[j]);
						if (j < closestDistances.Count)
						{
							if (distance < closestDistances[j])
							{
								closestDistances[j] = distance;
								closestIndices[j] = i;
							}
						}
						else
						{
							closestDistances.Add(distance);
							closestIndices.Add(i);
						}
					}
				}


				double totalLengthSoFar = 0f;

				List<double> distanceFromStart = Enumerable.Repeat(0d, corners.Count).ToList();
				List<bool> stillConsidersEdge = Enumerable.Repeat(true, corners.Count).ToList();
				for (int i = 0; i < mergedPath.Count - 1; ++i)
				{
					Vector3 p1 = mergedPath[i];
					Vector3 p2 = mergedPath[i + 1];
					var currentlen = p1.DistanceTo(p2);
					totalLengthSoFar += (float)currentlen;
					for (int j = 0; j < corners.Count; ++j)
					{
						if (closestIndices[j] == i)
						{
							stillConsidersEdge[j] = false;
						}
						if (stillConsidersEdge[j])
						{
							distanceFromStart[j] += currentlen;
						}
					}
				}
				List<double> distanceFromEnd = Enumerable.Repeat(0d, corners.Count).ToList();
				stillConsidersEdge = Enumerable.Repeat(true, corners.Count).ToList();
				for (int i = mergedPath.Count - 1; i > 0; --i)
				{
					Vector3 p1 = mergedPath[i];
					Vector3 p2 = mergedPath[i - 1];
					var currentlen = p1.DistanceTo(p2);
					for (int j = 0; j < corners.Count; ++j)
					{
						if (closestIndices[j] == i)
						{
							stillConsidersEdge[j] = false;
						}
						if (stillConsidersEdge[j])
						{
							distanceFromEnd[j] += currentlen;
						}
					}
				}
				double minimumPathDistance = distanceFromEnd.Min();
				if (distanceFromStart.Min() > minimumPathDistance)
				{
					needsFlip = true;
				}
			}
			if (needsFlip)
			{
				mergedPath.Reverse();
			}
			return mergedPath;

		}


		/// <summary>
		/// Turns the block tree into FinalUFHRoute. The merged loop is closed, the entry point is
		/// snapped to the room outline and kept clear of wall corners, and the loop edge nearest
		/// the entry is opened by one fill spacing. Both gap ends get an extra point pushed out
		/// past the room edges. Non-spiral patterns may then be reversed by the cold-wall check,
		/// and the result is simplified and stored.
		/// </summary>
		public void MergeAllSimulationBlocks()
		{

			List<Vector3> generatedList = new List<Vector3>();
			OptimalTree output = GetSimulationBlockTree();
			generatedList = SimplifiedPolygonMerge(output, theRoom.TargetFillSpacing); //NOTE: We assume that each SimBlock has a FillSpacing equal or larger than the room's TargetFillSpacing

			string ptype = theRoom.TargetRoutingPattern.ToString();
			if (generatedList.Count > 3)
			{
				// we use the smallest fillSpacing
				double fillSpacing = theRoom.TargetFillSpacing;
				// Starting from the room's TargetFillSpacing, fillSpacing ends as the smaller of
				// that and every block's own spacing.
				for (int i = 0; i < output.GetNodeCount(); ++i)
				{
					var temp = output.GetNodeFrom(i).PatternOptions.FillSpacing;
					if (temp < fillSpacing)
					{
						fillSpacing = temp;
					}
				}
				// close the route
				var firstPoint = generatedList[0];
				if (!firstPoint.ApproximatelyEquals(generatedList[generatedList.Count - 1], 1e-7))
				{
					generatedList.Add(generatedList[0]);
				}
				var entryPoint = theRoom.EntryPoint.GetWorldValue();

				PolyLine3 roomPoints = new PolyLine3(theRoom.GetWorldPoints().Distinct().ToList(), true);
				var entryPointVec3 = new Vector3(entryPoint.X, entryPoint.Y, entryPoint.Z);
				// When the projection lands on a corner, the adjacent edge whose Direction() step
				// from that corner lies nearer the original entry point is used instead, with the
				// corner as the point.
				var (closestVec3, idxClosestStart) = roomPoints.ClosestPointAndEdge(entryPointVec3);
				var adjustedEntryPointVec3 = closestVec3;
				// this is useful for sequential position, because sometimes it may consider the adjacent edge of our targeted edge
				if (adjustedEntryPointVec3.DistanceTo(roomPoints.Edges[idxClosestStart].StartPoint) < 1e-4)
				{
					// we need to also consider the edge before it sometimes
					var dirA = roomPoints.Edges[idxClosestStart].StartPoint + roomPoints.Edges[idxClosestStart].Direction();
					var tempOtherIdx = (idxClosestStart + roomPoints.Edges.Count - 1) % roomPoints.Edges.Count;
					var dirB = roomPoints.Edges[tempOtherIdx].EndPoint - roomPoints.Edges[tempOtherIdx].Direction();
					if (dirB.DistanceTo(entryPointVec3) < dirA.DistanceTo(entryPointVec3))
					{
						idxClosestStart = tempOtherIdx;
						adjustedEntryPointVec3 = roomPoints.Edges[tempOtherIdx].EndPoint;
					}
				}
				else if (adjustedEntryPointVec3.DistanceTo(roomPoints.Edges[idxClosestStart].EndPoint) < 1e-4)
				{
					// we need to also consider the edge after it sometimes
					var dirA = roomPoints.Edges[idxClosestStart].EndPoint - roomPoints.Edges[idxClosestStart].Direction();
					var tempOtherIdx2 = (idxClosestStart + 1) % roomPoints.Edges.Count;
					var dirB = roomPoints.Edges[tempOtherIdx2].StartPoint + roomPoints.Edges[tempOtherIdx2].Direction();
					if (dirB.DistanceTo(entryPointVec3) < dirA.DistanceTo(entryPointVec3))
					{
						idxClosestStart = tempOtherIdx2;
						adjustedEntryPointVec3 = roomPoints.Edges[tempOtherIdx2].StartPoint;
					}
				}

				var edgeDir = roomPoints.Edges[idxClosestStart].Direction();

				// keep the entry point at least half a fill spacing away from the edge corners
				var halfFillSpacing = theRoom.TargetFillSpacing * 0.4999999;
				// With spacing 40 the limit is just under 20: an entry projected 10 from the edge
				// start is moved to about 20 along the edge, while closestVec3 keeps the projected
				// point.
				var distanceFromEdgeStart = roomPoints.Edges[idxClosestStart].StartPoint.DistanceTo(adjustedEntryPointVec3);
				var distanceFromEdgeEnd = roomPoints.Edges[idxClosestStart].EndPoint.DistanceTo(adjustedEntryPointVec3);
				closestVec3 = adjustedEntryPointVec3;
				if (distanceFromEdgeStart < distanceFromEdgeEnd)
				{
					if (distanceFromEdgeStart < halfFillSpacing)
					{
						entryPointVec3 = roomPoints.Edges[idxClosestStart].StartPoint + edgeDir * halfFillSpacing;
					}
				}
				else if (distanceFromEdgeEnd < halfFillSpacing)
				{
					entryPointVec3 = roomPoints.Edges[idxClosestStart].EndPoint - edgeDir * halfFillSpacing;
				}
				entryPoint = new Double3(entryPointVec3.X, entryPointVec3.Y, entryPointVec3.Z);

				// Whenever the TargetRouting pattern is spiral-like, we need to double check that we can see the cold wall
				if ((ptype.ToLower().Contains("spiral")) && output.GetNodeCount() > 0)
				{
					// For spiral patterns, when node 0's connection point is not a room vertex it
					// replaces the entry point; closestVec3 follows it only when both lie nearest
					// the same room edge.
					var connectionPoint = output.GetNodeFrom(0).ConnectionPointPosition;
					List<Vector3> roomWorldPoints = theRoom.GetWorldPolygon().GetPoints();
					Vector3 originalMappedConnectionPoint_ = new(connectionPoint.X, connectionPoint.Y, connectionPoint.Z);
					if (!roomWorldPoints.Any(c => c.ApproximatelyEquals(originalMappedConnectionPoint_, 1e-3)))
					{
						entryPoint = connectionPoint;
						PolyLine3 poly = new(roomWorldPoints, true);
						var idxA = poly.ClosestPointAndEdge(entryPointVec3).Item2;
						var idxB = poly.ClosestPointAndEdge(originalMappedConnectionPoint_).Item2;
						if (idxA == idxB)
						{
							closestVec3 = originalMappedConnectionPoint_; // ConnectionPoint is on the same edge as the entryPoint
						}
					}
				}

				Vector3 finalEntryPoint = new Vector3(entryPoint.X, entryPoint.Y, entryPoint.Z);

				// the two points are edited to add the connection to entry gap to the beginning of the list
				// in some cases, this creates a small inner loop edge (that distance is small from that point)

				// First we need to find  where that line connects to (what edge we need to connect the point to)
				// we calculate the closest edge to it and that would be what we want
				LineSegment3 checkLineSegment = new LineSegment3(generatedList[0], generatedList[1]);
				// The loop edge nearest the entry is chosen; a later edge within 0.1 of the best
				// distance also wins when it is parallel to the entry's room edge.
				double closestDistToEdge = double.MaxValue;
				int edgeIdx = 0;
				for (int i = 0; i < generatedList.Count - 1; ++i)
				{
					checkLineSegment.StartPoint = generatedList[i];
					checkLineSegment.EndPoint = generatedList[i + 1];
					double curDist = checkLineSegment.DistanceTo(finalEntryPoint);
					if (curDist < closestDistToEdge)
					{
						closestDistToEdge = curDist;
						edgeIdx = i;
					}
					else if (curDist < closestDistToEdge + 1e-1)
					{
						var dir = checkLineSegment.Direction();
						if (dir.IsParallel(edgeDir, 1e-3))
						{
							edgeIdx = i;
							if (curDist < closestDistToEdge)
							{
								closestDistToEdge = curDist;
							}
						}
					}
				}

				checkLineSegment.StartPoint = generatedList[edgeIdx];
				checkLineSegment.EndPoint = generatedList[edgeIdx + 1];

				double lengthLine = checkLineSegment.Length();
				// WE WANT THE EDGE TO BE SHORTER BY 0.5fillSpacing on each side; so the new fillSpacingLength =
				//lengthOriginalLine - fillSpacing ; so removedPercentage =  fillSpacing/lengthLine;
				// so startpoint ++  = fillspacingLength/lengthline; and endpoint - = fillspacing/lengthline;+
				var mappedClosestPoint = checkLineSegment.ClosestPoint(finalEntryPoint);
				var dist_start = mappedClosestPoint.DistanceTo(checkLineSegment.EndPoint);
				var dist_end = mappedClosestPoint.DistanceTo(checkLineSegment.StartPoint);
				// If the projection lies closer than minimumSegmentLength plus half a spacing to
				// either end, it moves to half a spacing from the nearer end, and the entry point
				// moves by the same vector.
				var cutLength = theRoom.minimumSegmentLength;

				// upperLimit for mean closest point
				if (dist_start < cutLength + 0.5 * fillSpacing || dist_end < cutLength + 0.5 * fillSpacing)
				{
					// the closest point is too close to one the edge points; so we so the mappedClosestPoint will be recalculated to be 1distance away
					if (dist_start < dist_end)
					{
						var temp = mappedClosestPoint;
						mappedClosestPoint = checkLineSegment.EndPoint - (checkLineSegment.Direction() * 0.5 * fillSpacing);
						var diff = mappedClosestPoint - temp;
						finalEntryPoint += diff;
					}
					else
					{
						var temp = mappedClosestPoint;
						mappedClosestPoint = checkLineSegment.StartPoint + (checkLineSegment.Direction() * 0.5 * fillSpacing);
						var diff = mappedClosestPoint - temp;
						finalEntryPoint += diff;
					}
				}

				var adjustedLength = mappedClosestPoint - checkLineSegment.StartPoint;

				// The gap is one fill spacing wide, centred on the projection, as fractions of the
				// edge: on a 400-long edge with spacing 20 and the projection 100 from the start,
				// 0.25 ± 0.025 puts the gap ends at 90 and 110. A gap running past either end is
				// slid back inside the edge.
				double regularLength = adjustedLength.Norm() / lengthLine;
				double shiftBy = 0.5 * (fillSpacing / lengthLine);
				double upperLimitRegular = regularLength - shiftBy;
				double lowerLimitRegular = regularLength + shiftBy;



				if (upperLimitRegular < 0)
				{
					upperLimitRegular = 0.0;
					lowerLimitRegular = shiftBy * 2;
				}
				else if (lowerLimitRegular > 1)
				{
					lowerLimitRegular = 1;
					upperLimitRegular = 1 - (shiftBy * 2);
				}

				var direction = checkLineSegment.EndPoint - checkLineSegment.StartPoint;
				Vector3 adjustedStartPoint = checkLineSegment.StartPoint + (direction * upperLimitRegular);
				Vector3 adjustedEndPoint = checkLineSegment.StartPoint + (direction * lowerLimitRegular);

				// regular projection (if entryPoint is on a convex wall, it becomes a folded wall
				direction.Normalize();
				//need to make sure that point is close enough to the line segment. If not, we skip it
				var directionPoint = mappedClosestPoint - finalEntryPoint;// towards the point
				// alwaysParallel is set when the entry sits on the projection or lies in line with
				// the edge direction, so only the perpendicular can give the outward side.
				bool alwaysParallel = false;
				if (directionPoint.Norm() > 1e-3)
				{
					directionPoint.Normalize();
					if (Math.Abs(directionPoint.DotProduct(direction)) > 0.99)
					{
						alwaysParallel = true;
					}
				}
				else
				{
					alwaysParallel = true;
				}


				Vector3 generalProjection = new();
				PolyLine3 checkPolyLine = new(theRoom.GetWorldPoints().Distinct().ToList(), true);
				PolyLine3 superCheckPolyLine = new(generatedList, true);
				// The outward direction is the edge's perpendicular, negated when a point half a
				// spacing along it lies inside the room or the loop; if the loop edge is only
				// parallel to the entry's room edge, just the room test applies; otherwise it
				// points from the projection towards the entry.
				if (alwaysParallel)
				{
					generalProjection = direction.CrossProduct(new Vector3(0, 0, 1));
					var thirdCheckPoint = closestVec3 + generalProjection * (0.5 * theRoom.TargetFillSpacing);
					if (checkPolyLine.IsInsidePolygon(thirdCheckPoint, true) || superCheckPolyLine.IsInsidePolygon(thirdCheckPoint, true))
					{
						generalProjection.Negate();
					}
				}
				else if (Math.Abs(direction.DotProduct(edgeDir)) > 0.99)
				{
					generalProjection = direction.CrossProduct(new Vector3(0, 0, 1));
					var thirdCheckPoint = closestVec3 + generalProjection * (0.5 * theRoom.TargetFillSpacing);
					if (checkPolyLine.IsInsidePolygon(thirdCheckPoint, true))
					{
						generalProjection.Negate();
					}
				}
				else
				{
					generalProjection = finalEntryPoint - mappedClosestPoint;
					generalProjection.Normalize();
				}
				// generalProjection is now in correct direction



				Vector3 intersectionStart = checkPolyLine.ClosestPoint(adjustedStartPoint);
				// Each gap end starts with its distance to the room outline, raised to the
				// farthest crossing of a non-parallel room edge within three spacings along the
				// outward direction.
				double distanceStart = intersectionStart.DistanceTo(adjustedStartPoint);
				Vector3 intersectionEnd = checkPolyLine.ClosestPoint(adjustedEndPoint);
				double distanceEnd = intersectionEnd.DistanceTo(adjustedEndPoint);

				LineSegment3 generalProjectionLineStart = new(adjustedStartPoint,
					adjustedStartPoint + (generalProjection * 3 * theRoom.TargetFillSpacing));
				LineSegment3 generalProjectionLriEnd = new(adjustedEndPoint,
					adjustedEndPoint + (generalProjection * 3 * theRoom.TargetFillSpacing));

				foreach (var edge in checkPolyLine.Edges)
				{
					if (!edge.IsParallelToWithinAngle(ref generalProjection, 0.01))
					{
						Vector3 intersectionPoint = new();
						if (edge.Intersects(ref generalProjectionLineStart, ref intersectionPoint, 0.001))
						{
							double distance = adjustedStartPoint.DistanceTo(intersectionPoint);
							// since the equality will not occur		
							if (distance > distanceStart)
							{
								distanceStart = distance;
							}
						}
						if (edge.Intersects(ref generalProjectionLriEnd, ref intersectionPoint, 0.001))
						{

							double distance = adjustedEndPoint.DistanceTo(intersectionPoint);
							if (distance > distanceEnd)
							{
								distanceEnd = distance;
							}
						}
					}
				}
				// The outer points sit that far out plus one more room fill spacing.
				var adjustedStartPoint_ = adjustedStartPoint + (generalProjection * (distanceStart + theRoom.TargetFillSpacing));
				var adjustedEndPoint_ = adjustedEndPoint + (generalProjection * (distanceEnd + theRoom.TargetFillSpacing));

				List<Vector3> finalRoutePoints = new List<Vector3>();

				finalRoutePoints.Capacity = generatedList.Count + 4;
				// The new route runs: outer end point, gap end, the loop after the opened edge,
				// the loop from its start through the opened edge's start, gap start, outer start
				// point. A loop point within 1 of the gap end, or a gap start within 1 of the last
				// point, is skipped, and the loop's closing repeat of its first point is not
				// copied.
				finalRoutePoints.Add(adjustedEndPoint_);
				finalRoutePoints.Add(adjustedEndPoint);


				for (int i = edgeIdx + 1; i < generatedList.Count - 1; ++i)
				{
					// In case the projection causes a loop inside the points, we dedect and proactively remove it
					if (i == edgeIdx + 1)
					{
						var lastPoint = finalRoutePoints[finalRoutePoints.Count - 1];
						if (lastPoint.DistanceTo(generatedList[i]) < 1)
						{
							continue; // == do not add it == remove it
						}
					}
					finalRoutePoints.Add((generatedList[i]));
				}
				for (int i = 0; i < edgeIdx + 1; ++i)
				{
					finalRoutePoints.Add((generatedList[i]));
				}
				if (finalRoutePoints[finalRoutePoints.Count - 1].DistanceTo(adjustedStartPoint) > 1)
				{
					finalRoutePoints.Add(adjustedStartPoint);
				}


				finalRoutePoints.Add(adjustedStartPoint_);
				// Distinct removes exact repeats and keeps each first occurrence.
				generatedList = finalRoutePoints.Distinct().ToList();
			}

			// Spiral patterns keep their order; others are reversed when
			// getDistanceToColdWallCorner prefers it, and it gets a fresh corner list because it
			// edits the list it receives.
			if (generatedList.Count > 3 && !ptype.ToLower().Contains("spiral"))
			{// for coldWall it is important that we have the correct order
				// zoom into the cold wall and to the end of uncovered zone; 
				// for spiral layout these are equal
				List<Vector3> corners = theRoom.GetWorldCornersList();
				bool reverseDirection = false;
				(reverseDirection, _, _, _, _, _) = getDistanceToColdWallCorner(generatedList, true, corners);
				if (reverseDirection)
				{
					generatedList.Reverse();
				}
			}


			List<Vector3> FinalUFHRouteModified = generatedList.ToList();
			// Inlet and outlet legs are recorded from the unsimplified route, only when it has
			// more than four points.
			if (FinalUFHRouteModified.Count > 4)
			{
				inletLength = (new LineSegment3(FinalUFHRouteModified[0], FinalUFHRouteModified[1])).Length();
				outletLength = (new LineSegment3(FinalUFHRouteModified[FinalUFHRouteModified.Count - 1], FinalUFHRouteModified[FinalUFHRouteModified.Count - 2])).Length();
			}
			SimplyfyShape(ref FinalUFHRouteModified);
			FinalUFHRoute = FinalUFHRouteModified;
		}


		/// <summary>
		/// Keeps the first and last points and drops each interior point that continues the current
		/// direction (the absolute dot product within 0.001 of 1, so reversals count as straight)
		/// or has the next point within 1 of it. (0,0), (10,0), (20,0), (20,10) becomes (0,0),
		/// (20,0), (20,10). A last point equal to the first within 1e-7 is then removed; lists of
		/// three points or fewer stay unchanged.
		/// </summary>
		public void SimplyfyShape(ref List<Vector3> targetList)
		{
			if (targetList.Count > 3)
			{
				// this is not useful in our case! We want to trace fillSpacing as our route ad not just corners, but with these rough changes
				List<Vector3> simplifiedPoints = new List<Vector3>();
				simplifiedPoints.Add((targetList[0]));
				var a = (targetList[0]);// because we are sure that list Count>0
				var b = (targetList[1]);
				Vector3 c = new Vector3();
				var currentDirection = b - a;

				currentDirection.Normalize();
				Vector3 futureDirection = new();
				for (int i = 2; i < targetList.Count; ++i)
				{
					c = (targetList[i]);
					futureDirection = c - b;
					futureDirection.Normalize();
					bool duplicate = c.ApproximatelyEquals(b, 1);

					if (Math.Abs(
						Math.Abs(futureDirection.DotProduct(currentDirection))
						- 1) > 0.001 && !duplicate)
					{
						simplifiedPoints.Add((b));
						currentDirection = futureDirection;
					}
					b = c;
				}
				simplifiedPoints.Add((targetList[targetList.Count - 1]));
				targetList.Clear();
				for (int i = 0; i < simplifiedPoints.Count; ++i)
				{
					targetList.Add(simplifiedPoints[i]);
				}

				if (targetList[0].ApproximatelyEquals(targetList[targetList.Count - 1], 1e-7))
				{
					targetList.RemoveAt(targetList.Count - 1);
				}
			}
		}

		/// <summary>
		/// Sorted, distinct IDs of the room and every object returned as its descendant.
		/// </summary>
		public List<int> GetUsedIds()
		{
			List<int> list = GetAllSimulationObjects().Select(r => r.ObjectID).Distinct().ToList();
			list.Sort();
			return list;
		}

		/// <summary>
		/// A new cost service is built on every call, always with the SampleOneSimulationBlock
		/// action type; the first item of each entry is formatted with "G".
		/// </summary>
		public List<(string, float, float)> CalculateStateCost(int step)
		{
			EnvironmentCostService costAgent = new EnvironmentCostService(this, ActionType.SampleOneSimulationBlock);
			return costAgent.CalculateStateCost(step).Select(sc => (sc.Item1.ToString("G"), sc.Item2, sc.Item3)).ToList();
		}
	}
}

#endregion
