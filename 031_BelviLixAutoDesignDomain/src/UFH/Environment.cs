/*
 * Holds one room design and the sampler-driven steps that build it: a room with obstacles, its
 * sub-spaces, simulation blocks kept in an OptimalTree, splitting lines and a final route. Action
 * methods rebuild or split sub-spaces and build a block for each chosen sub-space from sampled
 * values. Each block's pattern is routed, a connection point is picked, and AddSimulationBlock
 * registers the block, mapping its sub-space index to its tree index. UpdateTreeStructure then
 * roots the tree at the block nearest the room entry and links the rest. MergeAllSimulationBlocks
 * folds the block routes along the tree into FinalUFHRoute, and object IDs come from a static
 * counter shared by every instance.
 */
using BelviLix.AutoDesign.Domain.Models;
using BelviLix.AutoDesign.Domain.UFH.Enums;
using BelviLix.AutoDesign.Domain.UFH.Extensions;
using BelviLix.AutoDesign.Domain.UFH.Factories;
using BelviLix.AutoDesign.Engine.Interfaces.Enums;
using BelviLix.AutoDesign.Engine.Interfaces.Models;
using BelviLix.AutoDesign.Math.Extensions;
using BelviLix.AutoDesign.Math.Interfaces.Models;
using BelviLix.AutoDesign.Math.Models;
using BelviLix.AutoDesign.Engine.Interfaces.MPC;
using BelviLix.AutoDesign.Models.Extensions;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json.Serialization;
using BelviLix.AutoDesign.Domain.UFH.Routing;
using BelviLix.AutoDesign.Domain.UFH.Services;
using Polygon = BelviLix.AutoDesign.Domain.Models.Polygon;

namespace BelviLix.AutoDesign.Domain.UFH
{
    /// <summary>
    /// Sub-spaces, blocks and obstacles are held both in the lists here and as children of theRoom.
    /// GetAllSimulationObjects, GetSimulationObject and GetUsedIds read the child hierarchy, while
    /// the tree and sub-space lookups read the lists.
    /// </summary>
    public class Environment : IEnvironment
    {
        // parameters
        public int MaxSimulationBlocks { get; set; } = 3;
        /// <summary>
        /// The block-sampling actions rebuild the tree only when step &gt;= MaxControlSteps - 1;
        /// with the default of 1 that holds from step 0, so every call rebuilds it.
        /// </summary>
        public int MaxControlSteps { get; set; } = 1;

        // Main components
        private Space theRoom = new Space();
        /// <summary>
        /// Kept in insertion order; CopyFrom reuses instances by position and IsEqual compares
        /// entries pairwise, so order is part of the state.
        /// </summary>
        private List<Obstacle> obstacles = new List<Obstacle>();


        /// <summary>
        /// Indexed by sub-space index, which each block stores as SubSpaceIndex and which keys
        /// spaceToSimulationBlock. The cold-wall actions replace the whole list with
        /// GetColdWallSubSpaces output, whose entries can be null, so readers check for null.
        /// </summary>
        private List<Space> splitSpaces = new List<Space>();
        /// <summary>
        /// Nodes are addressed by the integer index returned from Add; that index feeds block IDs
        /// in AddSimulationBlock and the values of spaceToSimulationBlock.
        /// </summary>
        private OptimalTree simulationBlockTree = new OptimalTree();
        /// <summary>
        /// Maps a sub-space index to a tree node index; when several blocks are registered for the
        /// same sub-space the last one wins. The split-line actions read it with the indexer, which
        /// throws KeyNotFoundException on a missing key.
        /// </summary>
        private Dictionary<int, int> spaceToSimulationBlock =
            new Dictionary<int, int>();
        /// <summary>
        /// Created in the constructor; each UpdatePattern call receives the block, the spaces it
        /// must fill, the current collision areas and the room outline.
        /// </summary>
        private PatternRouter _patternRouter;
        
        // Additional line objects for solutions
        private List<LineObject> splitingLines = new List<LineObject>();
        
        /// <summary>
        /// Written by MergeAllSimulationBlocks as world points of the merged route; FinalRoute
        /// exposes it flattened to z = 0. Reset replaces it with an empty list and CopyFrom takes a
        /// new list of the other environment's points.
        /// </summary>
        public List<BelviLix.AutoDesign.Math.Models.Vector3> FinalUFHRoute { get; set; }
            = new List<BelviLix.AutoDesign.Math.Models.Vector3>();

        // Solution indicator
        
        public bool IsSolutionValid { get; set; } = true;
        
        // other parameters
        // current object ID for new SubSpaces
        private static int currentObjectID { get; set; }
        // Tolerance for merging polygons
        private float distanceTolerance = 1000.0f;
        /// <summary>
        /// Passed as distanceFromCorner to GetDualCornerPoints. Candidate connection points sit
        /// this far in from each end of a reference edge and must be more than 0.9 times it away
        /// from walls and obstacles, so the default of 10 demands a clearance above 9.
        /// </summary>
        public float _moveConnectionDistanceFromWall = 10.0f;
        /// <summary>
        /// Extra width for the cold-area sub-space, passed to GetColdWallSubSpaces. It is sampled
        /// at step 0 or on every two-block call and then rounded so the cold width becomes an odd
        /// number of denser spacings plus 2. GetDualCornerPoints and IsGradIncrease also read it,
        /// and Reset zeroes it.
        /// </summary>
        public float addedColdAreaSize;
        /// <summary>
        /// Used only by GetFeature, which hands it the room and the obstacle list.
        /// </summary>
        private FeatureExtractionService _featureExtractionService = new FeatureExtractionService();
        
        /// <summary>
        /// A null or empty id is replaced by a new GUID string, so every environment has a
        /// non-empty Id; Clone passes the source Id through, so clones share it.
        /// </summary>
        public Environment(string id)
        {
            Id = string.IsNullOrEmpty(id) ? Guid.NewGuid().ToString() : id;
            MaxSimulationBlocks = 3;
            _patternRouter = new PatternRouter(new SimulationBlockValidationService());
        }

        /// <summary>
        /// Enum.Parse here is case-sensitive and throws ArgumentException for a name that is not a
        /// PatternType member, and ArgumentNullException for null.
        /// </summary>
        public void SetTargetPattern(string _pattern)
        {
            theRoom.TargetRoutingPattern = Enum.Parse<PatternType>(_pattern);
        }

        // public methods

        public string Id { get; private set; }

        /// <summary>
        /// A constant that does not depend on the room, the obstacles or the blocks.
        /// </summary>
        public int StateDimension
        {
            get
            {
                return 19;
            }
        }

        public IEnvironmentControl CurrentControl { get; set; }
        public IEnvironmentControl CurrentControlNormalized { get; set; }
        public IEnvironmentSamples CurrentSamples { get; set; }
        public IEnvironmentControlCost CurrentControlCost { get; set; }
        /// <summary>
        /// Builds a new list on each read and sets Z to 0.0, so changing the returned list leaves
        /// FinalUFHRoute untouched.
        /// </summary>
        public List<IVector3<double>> FinalRoute => FinalUFHRoute.Select(p=> new Double3(p.X,p.Y,0.0)).Cast<IVector3<double>>().ToList();
       

        /// <summary>
        /// Reflects only the room's load flag; obstacles, sub-spaces and blocks are not checked.
        /// </summary>
        public bool IsEnvironmentValid
        {
            get
            {
                return theRoom.IsLoadedProperly;
            }
        }
        /// <summary>
        /// Cuts curSpace with the first two points of splitLine and turns each side that has at
        /// least three points into a new Material Space with the parent's rotation. A side with
        /// fewer points is dropped, so the result holds zero, one or two spaces, and the static ID
        /// counter advances once per space created. GetSplittedPolygonPointsFrom must return at
        /// least two point lists, since entries 0 and 1 are both read.
        /// </summary>
        public List<Space> SplitSelectedSpaceGivenLine(Space curSpace, LineObject splitLine)
        {
            List<Space> newSpaces = new List<Space>();

            // The parent's entry point in world coordinates, reduced to two components, is handed
            // to both new spaces as their entry point.
            Double2 test = curSpace.EntryPoint.GetWorldDoubleArray().ToDouble2();

            List<Vector3> splittingLinePoints = splitLine.GetLinePoints();

            List<List<Vector3>> splittedPolygonPoints =
                curSpace.GetSplittedPolygonPointsFrom(new LineSegment3(splittingLinePoints[0], splittingLinePoints[1]));


            // from shape to space
            if (splittedPolygonPoints[0].Count >= 3)
            {
                newSpaces.Add(SpaceFactory.Instance.FromWorldPolygon(new Polygon(splittedPolygonPoints[0]), test,
                                        null, null, "SubSpace", null, curSpace.Rotation));
                // Sub-space IDs are -(counter+100), and the counter moves on after each one. They
                // are negative like the room's, and offset so that they do not collide with the
                // room and obstacle IDs drawn from the same counter.
                newSpaces.Last().ObjectID = -(currentObjectID + 100);
                currentObjectID++;

                newSpaces.Last().Type = ObjectType.Material;
            }

            if (splittedPolygonPoints[1].Count >= 3)
            {
                newSpaces.Add(SpaceFactory.Instance.FromWorldPolygon(new Polygon(splittedPolygonPoints[1]), test,
                                        null, null, "SubSpace", null, curSpace.Rotation));

                newSpaces.Last().ObjectID = -(currentObjectID + 100);
                currentObjectID++;

                newSpaces.Last().Type = ObjectType.Material;
            }

            return newSpaces;

        }

        /// <summary>
        /// Sums the points with Translate and scales by 1/count; an empty list returns the zero
        /// vector instead of dividing by zero. For (0,0), (2,0), (2,2) and (0,2) the sum is (4,4)
        /// and the result (1,1).
        /// </summary>
        public static Vector3 GetMidPoint(List<Vector3> points)
        {
            var pos = new Vector3();

            foreach (var point in points)
            {
                pos.Translate(point);
            }

            if (points.Any())
            {
                pos *= 1.0 / points.Count;
            }

            return pos;
        }

        /// <summary>
        /// Builds one enabled block per split space from the space's bounding rectangle. The
        /// polygon is mapped with the line's inverted coordinate system, boxed, and the box corners
        /// are mapped back with the line's coordinate system. The block takes the line's rotation
        /// and direction Top, and its size is twice the box extents in every axis: a 300 by 200 box
        /// gives 600 by 400 by 0.
        /// </summary>
        public List<SimulationBlock> GetSimulationBlocks(List<Space> splitSpace, LineObject splitLine)
        {
            var simulationBlocks = new List<SimulationBlock>();
            for (int i = 0; i < splitSpace.Count; i++)
            {

                var (min, max) = (splitSpace[i].GetWorldPolygon()
                    .GetTransformed(splitLine.GetInvertedCoordinateSystem())).GetBoundingRect();

                Vector3 A = min;
                Vector3 B = new Vector3(max.X, min.Y, min.Z);
                Vector3 C = max;
                Vector3 D = new Vector3(min.X, max.Y, max.Z);

                // The closed list A, B, C, D, A repeats A. The Distinct call before GetMidPoint
                // drops that repeat, so the centre is the mean of the four corners rather than
                // pulled toward A.
                List<Vector3> points = new List<Vector3>() { A, B, C, D, A };

                Polygon polyAligned = new Polygon(points);
                Polygon poly = polyAligned.GetTransformed(splitLine.GetCoordinateSystem());
                var pos = GetMidPoint(poly.GetPoints().Distinct().ToList());

                SimulationBlock simulationBlock = new SimulationBlock(true, pos,
                    new BelviLix.AutoDesign.Math.Models.Vector3((2.0 * System.Math.Abs((max.X - min.X))), (2.0 * System.Math.Abs((max.Y - min.Y))), (2.0 * System.Math.Abs((max.Z - min.Z)))),
                    (float)splitLine.Rotation,
                    new float[] { 0.0f, 0.0f, 0.0f, 0.0f },
                    Display.Enums.Direction.Top,
                    150.0f, 0.0f, 0.0f, 0.0f, 0.0f, 0.0f, false);

                simulationBlocks.Add(simulationBlock);
            }

            return simulationBlocks;
        }

        /// <summary>
        /// Returns one (ID, world points) pair per obstacle and then one per enabled tree node,
        /// skipping null nodes; blocks contribute their pattern's filled area. UpdateTreeStructure
        /// uses this list when testing whether a connection point is blocked.
        /// </summary>
        public List<(int, List<Vector3>)> GetObjectsFilledAreaPoints()
        {
            List<(int, List<Vector3>)> results = new List<(int, List<Vector3>)>();

            for (int i = 0; i < obstacles.Count; i++)
            {
                results.Add((obstacles[i].ObjectID, obstacles[i].GetWorldPolygon().GetPoints()));
            }

            for (int i = 0; i < simulationBlockTree.GetNodeCount(); i++)
            {
                var sb = simulationBlockTree.GetNodeFrom(i);
                if (sb != null)
                {
                    if (sb.FlagEnable)
                    {
                        results.Add((sb.ObjectID, sb.PatternFilledAreaAsWorldCoords()));
                    }
                }
            }


            return results;
        }

        /// <summary>
        /// Same shape as GetObjectsFilledAreaPoints, but blocks contribute their collision area,
        /// and every UpdatePattern call receives this list. Blocks are registered in the tree only
        /// after UpdatePattern, so a freshly built block is not part of its own collision list.
        /// </summary>
        public List<(int, List<Vector3>)> GetObjectsCollisionAreaPoints()
        {
            List<(int, List<Vector3>)> results = new List<(int, List<Vector3>)>();

            for (int i = 0; i < obstacles.Count; i++)
            {
                results.Add((obstacles[i].ObjectID, obstacles[i].GetWorldPolygon().GetPoints()));
            }

            for (int i = 0; i < simulationBlockTree.GetNodeCount(); i++)
            {
                var sb = simulationBlockTree.GetNodeFrom(i);
                if (sb != null)
                {
                    if (sb.FlagEnable)
                    {
                        results.Add((sb.ObjectID, sb.PatternCollisionAreaAsWorldCoords()));
                    }
                }
            }


            return results;
        }


        /// <summary>
        /// Returns an empty list for a negative or too-large index and a one-element list
        /// otherwise. That element can be null after a cold-wall action, because those actions
        /// store GetColdWallSubSpaces entries unchanged, including null ones.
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

            return new List<Space>() { splitSpaces[subSpaceIndex] };
        }

        // public setters/getters
        public void AddSubSpaceFrom(Space space)
        {
            // A new Space filled by CopyFrom is stored rather than the argument, then marked
            // Material and attached to the room. It gets no block and no spaceToSimulationBlock
            // entry here.
            splitSpaces.Add(new Space());
            splitSpaces.Last().CopyFrom(space);

            splitSpaces.Last().Type = ObjectType.Material;
            theRoom.AddChild(splitSpaces.Last());
        }
        /// <summary>
        /// Returns the live room, not a copy, so edits made by the caller change this environment
        /// directly. GetObstacles, GetSubSpaces, GetSimulationBlockTree and GetLineObjects likewise
        /// hand out the internal objects.
        /// </summary>
        public Space GetRoom()
        {
            return theRoom;
        }
        public List<Obstacle> GetObstacles()
        {
            return obstacles;
        }
        public List<Space> GetSubSpaces()
        {
            return splitSpaces;
        }

        // tree structure
        public OptimalTree GetSimulationBlockTree()
        {
            return simulationBlockTree;
        }

        public List<LineObject> GetLineObjects()
        {
            return splitingLines;
        }


        // functions to get visualisation components


        public List<ISimulatable> GetAllSimulationObjects()
        {
            // The room comes first, followed by whatever GetChildren(true) returns for it;
            // GetSimulationObject(int) and GetUsedIds search and list this sequence.
            var allObjects = new List<ISimulatable> { theRoom };
            allObjects.AddRange(theRoom.GetChildren<ISimulatable>(true));
            return allObjects;
        }

        /// <summary>
        /// Searches depth first from the room, forwarding skipRoot to SearchObject, and returns
        /// null when no object with that ID and type is found.
        /// </summary>
        public T GetSimulationObject<T>(int id, bool skipRoot = false) where T : class, ISimulatable
        {
            T resultObject = SearchObject<T>(theRoom, id, skipRoot);
            if (resultObject != null)
            {
                return resultObject;
            }

            return default(T);
        }


        /// <summary>
        /// A node matches only when its ObjectID equals id and it is of type T, so an object with
        /// the right ID but another type does not end the search. Children are visited in the order
        /// GetChildren returns them, and the first match found is returned.
        /// </summary>
        private T SearchObject<T>(ISimulatable currentObject, int id, bool onlyChildren = false) where T : class, ISimulatable
        {
            if (currentObject.ObjectID == id && currentObject is T foundObject)
                return foundObject;

            foreach (var child in currentObject.GetChildren<ISimulatable>(true))
            {
                var result = SearchObject<T>(child, id);
                if (result != null)
                    return result;
            }

            return default(T);
        }

        /// <summary>
        /// Scans GetAllSimulationObjects in order. The as cast yields null both when no object has
        /// the ID and when the first object with it is not a SimulationObject, even if a later
        /// object with the same ID is one.
        /// </summary>
        public SimulationObject GetSimulationObject(int objectID)
        {

            return (GetAllSimulationObjects().FirstOrDefault(o => o.ObjectID == objectID) as SimulationObject);
        }

        /// <summary>
        /// Builds a closed outline centred on the origin and then shifted by position. Two sizes
        /// give a rectangle; four sizes give an L shape with the first two as overall width and
        /// depth and the last two setting the notch; any other length falls back to the rectangle.
        /// For {400, 300, 100, 150} the points are (-200,-150), (200,-150), (200,-50), (50,-50),
        /// (50,150), (-200,150) and back to (-200,-150). wallSize needs at least two entries, since
        /// indexes 0 and 1 are read before the switch.
        /// </summary>
        public static List<BelviLix.AutoDesign.Math.Models.Vector3> GenerateRoom(BelviLix.AutoDesign.Math.Models.Vector3 position, float[] wallSize)
        {
            List<BelviLix.AutoDesign.Math.Models.Vector3> retList = new List<BelviLix.AutoDesign.Math.Models.Vector3>();
            var p1 = new BelviLix.AutoDesign.Math.Models.Vector3(-wallSize[0] / 2.0, -wallSize[1] / 2.0, 0.0);
            var p2 = new BelviLix.AutoDesign.Math.Models.Vector3((wallSize[0] / 2.0), -wallSize[1] / 2.0, 0.0);
            var p3 = new BelviLix.AutoDesign.Math.Models.Vector3((wallSize[0] / 2.0), (wallSize[1] / 2.0), 0.0);
            var p4 = new BelviLix.AutoDesign.Math.Models.Vector3(-wallSize[0] / 2.0, (wallSize[1] / 2.0), 0.0);
            switch (wallSize.Length)
            {
                case 2:
                    retList.AddRange(new List<BelviLix.AutoDesign.Math.Models.Vector3>() { p1, p2, p3, p4, p1, });
                    break;
                case 4:
                    {
                        var p7 = p2 + new BelviLix.AutoDesign.Math.Models.Vector3(0.0, wallSize[2], 0.0);
                        var p8 = p7 + new BelviLix.AutoDesign.Math.Models.Vector3(-wallSize[3], 0.0, 0.0);
                        // p9 climbs from p8 straight up to the top edge at y = wallSize[1]/2, so
                        // its rise is whatever remains above p8 rather than a fixed size.
                        var p9 = p8 + new BelviLix.AutoDesign.Math.Models.Vector3(0.0, wallSize[1] / 2.0 - p8.Y, 0.0);
                        retList.AddRange(new List<BelviLix.AutoDesign.Math.Models.Vector3>() { p1, p2, p7, p8, p9, p4, p1 });
                    }
                    break;
                default:
                    retList.AddRange(new List<BelviLix.AutoDesign.Math.Models.Vector3>() { p1, p2, p3, p4, p1, });
                    break;


            }


            return retList.Select(p => p + position).ToList();
        }

        // public setters/getters
        public void ClearEnvironment()
        {
            // Only the obstacle list is cleared; obstacles already attached to the room stay as
            // its children until the room's children are removed.
            obstacles.Clear();
        }
        /// <summary>
        /// The argument's own ObjectID is overwritten with the negated counter before it is copied,
        /// so both the caller's object and the stored copy carry that ID, and then the counter
        /// advances. With the counter at 3, the room gets -3 and the counter becomes 4. Because the
        /// counter is static, the value depends on every earlier call in the process.
        /// </summary>
        public void SetRoom(Space room)
        {
            room.ObjectID = -currentObjectID;
            theRoom = new Space();
            theRoom.CopyFrom(room);

            currentObjectID++;
        }
        /// <summary>
        /// Replaces the obstacle's geometry with a rectangle aligned to the room's axes that
        /// encloses its polygon and is grown by bboxExtensionDistance on every side. The obstacle
        /// then gets the next negative ID and is attached to the room. With the default 50, a 100
        /// by 60 obstacle in room axes becomes 200 by 160. The passed obstacle is modified in
        /// place.
        /// </summary>
        public void AddObstacle(Obstacle obstacle, double bboxExtensionDistance = 50.0)
        {

            var refSpace = theRoom;
            // Only the rotation of the inverted nested room transform is kept. The polygon is
            // turned into the room's orientation, boxed there and turned back with the inverse, so
            // both turns are about the origin and the box ends up where the obstacle was.
            RigidTransformation3 tfRoomToWorld = refSpace.GetNestedRigidTransformation();
            tfRoomToWorld.Invert();
            RotationMatrix3 roomWorldRotationOnly = tfRoomToWorld.Rotation;

            RigidTransformation3 tfRoomWorldSpace = new RigidTransformation3(new Vector3(0, 0, 0), roomWorldRotationOnly);
            RigidTransformation3 tfWorldRoomSpace = new RigidTransformation3(new Vector3(0, 0, 0), roomWorldRotationOnly);
            tfWorldRoomSpace.Invert();


            // min and max are taken in the turned frame, so the box edges follow the room's walls;
            // the four corners are given Z = 0.
            var (min, max) = obstacle.Geometry.Polygon.GetTransformed(tfRoomWorldSpace).GetBoundingRect();
            min = min + new Vector3(-bboxExtensionDistance, -bboxExtensionDistance, 0.0);
            max = max + new Vector3(bboxExtensionDistance, bboxExtensionDistance, 0.0);


            Vector3 A = min;
            Vector3 B = new Vector3(min.X, max.Y, 0.0);

            Vector3 C = max;
            Vector3 D = new Vector3(max.X, min.Y, 0.0);
            // Four corners with no repeated closing point, in the order min, (min.X, max.Y), max,
            // (max.X, min.Y).
            Polygon polyAligned = new Polygon(new List<Vector3>() { A, B, C, D });
            Polygon poly = polyAligned.GetTransformed(tfWorldRoomSpace);


            obstacle.Geometry.CopyFrom(new PolygonGeometry(poly));

            obstacle.ObjectID = -currentObjectID;
            refSpace.AddChild(obstacle);


            obstacles.Add(obstacle);
            currentObjectID++;
        }
        /// <summary>
        /// Only the polygon is swapped; sub-spaces, obstacles and blocks built from the old outline
        /// are left as they are.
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
        /// Stores sb in the tree and derives IDs from its node index: the block gets 100·|room ID|
        /// + 2·index + counter and its connection point one more. With room ID -2, index 3 and
        /// counter 7 that gives 213 and 214. The counter is not advanced here.
        /// </summary>
        public void AddSimulationBlock(int subSpaceIndex, SimulationBlock sb)
        {
            sb.SubSpaceIndex = subSpaceIndex;


            int index = simulationBlockTree.Add(sb, int.MinValue,distanceTolerance);

            sb.ObjectID = 100 * System.Math.Abs(theRoom.ObjectID) + 2 * index + currentObjectID;
            sb.ConnectionPoint.ObjectID = 100 * System.Math.Abs(theRoom.ObjectID) + 2 * index + currentObjectID + 1;

            // The ContainsKey branch and the overwrite together act like one indexer assignment,
            // so the newest block for a sub-space index replaces the earlier mapping.
            if (!spaceToSimulationBlock.ContainsKey(sb.SubSpaceIndex))
            {
                spaceToSimulationBlock.Add(sb.SubSpaceIndex, index);
            }
            else
            {
                spaceToSimulationBlock[sb.SubSpaceIndex] = index;
            }

        }

        /// <summary>
        /// Rebuilds all parent and child links from scratch. The entry point is projected onto the
        /// room outline, and every node's links are cleared. Nodes are left out if they are
        /// disabled, lack a valid boundary, have fewer than three filled-area points or report a
        /// distance of -1 or less, and the remaining node nearest the projected entry becomes the
        /// root. The others are attached greedily with GetClosestNodeFromList and Rewire, and each
        /// new link's connection point is invalidated if IsConnectionPointBlocked reports it
        /// blocked.
        /// </summary>
        public void UpdateTreeStructure(Space room, int controlledObjID = -1)
        {
            // Collected before any node is filtered, so every enabled node's filled area counts as
            // an obstruction, including nodes dropped below for an invalid boundary.
            var collisionAreaPoints = GetObjectsFilledAreaPoints();

            // find closest node to entry
            var entryPoint = room.EntryPoint.GetWorldDoubleArray();

            Vector3 E = new Vector3(entryPoint[0], entryPoint[1], entryPoint[2]);

            // Moving the entry onto the closed room outline makes every distance below start from
            // the wall point where the route enters.
            E = (new PolyLine3(room.GetWorldPoints(), true)).ClosestPoint(E);

            int minNodeIndex = -1;
            double minDist = float.MaxValue;

            var nonConnectingChildList = new List<int>();


            // handle nodes: find the closest node to the entry point whose pattern is inside the space
            for (int i = 0; i < simulationBlockTree.GetNodeCount(); i++)
            {
                var sb = simulationBlockTree.GetNodeFrom(i);
                // Parent and child links are cleared after the null check, so a null node is
                // skipped.
                if (sb != null)
                {
                    sb.ParentNodeIndex = -1;
                    sb.ChildrenNodeIndices.Clear();
                    sb.IsConnectedToTree = false;
                    // Each skipped node also has its connection point marked invalid, so a node
                    // linked in an earlier call loses both its link and its valid connection
                    // point.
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

                    // Added before the distance test and removed again if that test fails, so the
                    // list ends up holding exactly the qualifying nodes, the future root included
                    // until it is removed after SetTreeRoot.
                    nonConnectingChildList.Add(i);


                    // A distance of -1 or less clears FlagValidBoundary on the node itself, so
                    // later calls skip it at the boundary check until that flag is set again.
                    var dist = sb.PatternAreaDistanceTo(E);
                    if (dist <= -1.0)
                    {
                        nonConnectingChildList.Remove(i);
                        sb.FlagValidBoundary = false;
                        sb.ConnectionPoint.IsValid = false;
                        continue;
                    }


                    if (dist < minDist)
                    {
                        minDist = dist;
                        minNodeIndex = i;
                    }

                }
            }

            // When no node qualifies, minNodeIndex is still -1 and is passed to SetTreeRoot as is,
            // together with E, 10.0f and controlledObjID.
            simulationBlockTree.SetTreeRoot(minNodeIndex, E, 10.0f, controlledObjID);

            // Removing -1 changes nothing, so this call needs no guard for the case where no root
            // was found.
            nonConnectingChildList.Remove(minNodeIndex);


            var spaceList = new List<Space>() { room };

            if (minNodeIndex > -1)
            {
                simulationBlockTree.GetNodeFrom(minNodeIndex).ConnectionPoint.IsValid = true;
                // The root's connection point is first marked valid and then marked invalid if
                // IsConnectionPointBlocked reports it blocked when tested against E, the room and
                // the collected areas.
                if (simulationBlockTree.GetNodeFrom(minNodeIndex).IsConnectionPointBlocked(E, spaceList, collisionAreaPoints))
                    simulationBlockTree.GetNodeFrom(minNodeIndex).ConnectionPoint.IsValid = false;
            }

            // The loop gets two tries per waiting node, and a try that connects nothing still uses
            // one, so nodes that never connect stay unlinked once the budget runs out. With four
            // waiting nodes there are at most eight tries.
            int maxCounter = nonConnectingChildList.Count * 2;

            // finding closest node + connection point
            while (nonConnectingChildList.Count > 0 && maxCounter>0)
            {
                maxCounter--;

                var (minChildIndex, parentIndex, isConnecting, connectionPoint) =
                    simulationBlockTree.GetClosestNodeFromList(nonConnectingChildList);


                if (minChildIndex != -1)
                {
                    if (isConnecting)
                    {
                        // Rewire links the child to parentIndex at connectionPoint; the same
                        // blocking check as for the root then runs against the point the child
                        // connects to.
                        simulationBlockTree.Rewire(minChildIndex, parentIndex, connectionPoint, distanceTolerance,controlledObjID);

                        simulationBlockTree.GetNodeFrom(minChildIndex).ConnectionPoint.IsValid = true;
                        if (simulationBlockTree.GetNodeFrom(minChildIndex).IsConnectionPointBlocked(
                                simulationBlockTree.GetNodeFrom(minChildIndex).ConnectionPoint.ConnectToPoint, spaceList,
                                collisionAreaPoints))
                            simulationBlockTree.GetNodeFrom(minChildIndex).ConnectionPoint.IsValid = false;

                        // Only a successful connection removes the child from the waiting list and
                        // marks it as connected.
                        nonConnectingChildList.Remove(minChildIndex);
                        simulationBlockTree.GetNodeFrom(minChildIndex).IsConnectedToTree = true;
                    }
                }
            }
        }

        /// <summary>
        /// Maps the sampled a0 and a1 from [-1, 1] into [0, 1] before asking the room for a point,
        /// so a0 = -0.5 becomes 0.25 and a0 = 1 stays 1. The line through that point is 20000 long,
        /// its rotation is the sampled rotation plus the room's absolute rotation, and every
        /// sampled line is recorded in splitingLines.
        /// </summary>
        private LineObject SampleSplittingLine(float a0, float a1, float rotation)
        {
            Vector3 linePoint = theRoom.GetRandomPoint((a0 + 1.0f) / 2.0f, (a1 + 1.0f) / 2.0f);
            float roomRotation = GetAbsRoomRotation();
            var splitLine = new LineObject(linePoint, 20000.0f, rotation + roomRotation);
            AddSplitingLine(splitLine);
            return splitLine;
        }

        /// <summary>
        /// Treats the first two values of the room's nested transform as a direction and converts
        /// it to degrees with Atan2, so the result lies in (-180, 180]. Values[0] = 0 with
        /// Values[1] = 1 gives 90 degrees; Values[0] = 1 with Values[1] = 0 gives 0.
        /// </summary>
        private float GetAbsRoomRotation()
        {
            var roomTransform = theRoom.GetNestedTransform();
            return (float)(System.Math.Atan2(roomTransform.Values[1], roomTransform.Values[0]) * (180.0 / System.Math.PI));
        }

        /// <summary>
        /// The block's own simplified filled-area corners come first and its parent's follow, so
        /// index 0 is a corner of the block itself whenever it has any. Distinct is applied before
        /// simplifying, so a closing repeat of the first point is not passed twice.
        /// </summary>
        private List<Vector3> GetCornerPoints(SimulationBlock sb)
        {
            var cornerPoints = Space.GetSimplifiedPolygon(sb.PatternFilledAreaAsWorldCoords().Distinct().ToList());
            int parentIndex = sb.ParentNodeIndex;
            if (parentIndex != -1)
            {
                var parentPoints = simulationBlockTree.GetNodeFrom(parentIndex).PatternFilledAreaAsWorldCoords().Distinct().ToList();
                cornerPoints = cornerPoints.Concat(Space.GetSimplifiedPolygon(parentPoints)).ToList();
            }

            return cornerPoints;
        }

        /// <summary>
        /// Proposes connection points on this block's filled-area outline, taken opposite the edges
        /// of reference filled areas. For each reference edge longer than twice distanceFromCorner,
        /// the points that far in from both ends are projected onto the outline. A projection is
        /// kept if it lies under 301 from its source and more than 0.9·distanceFromCorner from the
        /// room outline and from every obstacle. The distinct survivors are then thinned to one per
        /// 22.5-degree sector around a centre point.
        /// </summary>
        public List<Vector3> GetDualCornerPoints(SimulationBlock sb, double distanceFromCorner, List<Vector3> roomPoints,
            List<List<Vector3>> previousFilledAreas, List<PolyLine3> nonSimulationBlockObstacles)
        {
            var filledArea = sb.PatternFilledAreaAsWorldCoords().Distinct().ToList();
            var filledAreaPolyLine = new PolyLine3(filledArea, true);
            var roomPolyLine = new PolyLine3(roomPoints, true);
            // The room outline is appended to the caller's list, so the list grows by one on every
            // call and the obstacle test below also holds candidates away from the walls.
            nonSimulationBlockObstacles.Add(roomPolyLine);

            double maxDistanceToPattern = 301.0;
            var candidates = new List<Vector3>();

            foreach (var area in previousFilledAreas)
            {
                for (int i = 0; i < area.Count; i++)
                {
                    // prev wraps to the last index, so the edge closing each area from its last
                    // point back to the first is also tried; for a four-point area, i = 0 uses the
                    // edge from point 3 to point 0.
                    int prev = i - 1;
                    if (prev < 0)
                    {
                        prev = area.Count - 1;
                    }

                    var direction = area[i] - area[prev];
                    double edgeLength = direction.Norm();
                    direction.Normalize();

                    // With distanceFromCorner 10, an edge from (0,0) to (100,0) yields the
                    // candidates (10,0) and (90,0); an edge of 20 or shorter yields none, since
                    // its two candidates would meet or cross.
                    if (edgeLength > distanceFromCorner * 2.0)
                    {
                        var startCandidate = area[prev] + direction * distanceFromCorner;
                        var endCandidate = area[i] - direction * distanceFromCorner;
                        var startOnPattern = filledAreaPolyLine.ClosestPoint(startCandidate);
                        var endOnPattern = filledAreaPolyLine.ClosestPoint(endCandidate);

                        double startDistance = (startOnPattern - startCandidate).Norm();
                        double endDistance = (endOnPattern - endCandidate).Norm();

                        if (startDistance < maxDistanceToPattern)
                        {
                            double minWallDistance = float.MaxValue;
                            double minObstacleDistance = float.MaxValue;
                            // The wall distance is measured from the projected point, while
                            // obstacle distances are measured from the unprojected candidate. Each
                            // minimum starts at float.MaxValue, so the single wall comparison
                            // simply takes the value.
                            double wallDistance = (roomPolyLine.ClosestPoint(startOnPattern) - startOnPattern).Norm();
                            if (wallDistance < minWallDistance)
                            {
                                minWallDistance = wallDistance;
                            }

                            foreach (var obstacle in nonSimulationBlockObstacles)
                            {
                                double obstacleDistance = (obstacle.ClosestPoint(startCandidate) - startCandidate).Norm();
                                if (obstacleDistance < minObstacleDistance)
                                {
                                    minObstacleDistance = obstacleDistance;
                                }
                            }

                            // Both clearances must strictly exceed 0.9·distanceFromCorner: with
                            // 10, a projected point 9 away from a wall is rejected and one 9.5
                            // away is kept.
                            if (minWallDistance > distanceFromCorner * 0.9 && minObstacleDistance > distanceFromCorner * 0.9)
                            {
                                candidates.Add(startOnPattern);
                            }
                        }

                        if (endDistance < maxDistanceToPattern)
                        {
                            double minWallDistance = float.MaxValue;
                            double minObstacleDistance = float.MaxValue;
                            double wallDistance = (roomPolyLine.ClosestPoint(endOnPattern) - endOnPattern).Norm();
                            if (wallDistance < minWallDistance)
                            {
                                minWallDistance = wallDistance;
                            }

                            foreach (var obstacle in nonSimulationBlockObstacles)
                            {
                                double obstacleDistance = (obstacle.ClosestPoint(endCandidate) - endCandidate).Norm();
                                if (obstacleDistance < minObstacleDistance)
                                {
                                    minObstacleDistance = obstacleDistance;
                                }
                            }

                            if (minWallDistance > distanceFromCorner * 0.9 && minObstacleDistance > distanceFromCorner * 0.9)
                            {
                                candidates.Add(endOnPattern);
                            }
                        }
                    }
                }
            }

            // Distinct removes only exact duplicates under Vector3 equality; points a tiny
            // distance apart remain separate candidates.
            candidates = candidates.Distinct().ToList();

            var center = new Vector3();
            // When the block has no filled-area points the sector step is skipped and all distinct
            // candidates are returned as they are.
            if (filledArea.Count > 0)
            {
                // With exactly two cold walls, the centre is halfway between the end of the first
                // cold wall and the end of that wall shifted by addedColdAreaSize, mapped to world
                // with the room's nested transformation. Otherwise the centre is the mean of the
                // filled-area points.
                if (theRoom.ColdWallList.Count == 2)
                {
                    var coldWallEnd = theRoom.ColdWallList[0].EndPoint;
                    var shiftedEnd = theRoom.GetShiftedLines(addedColdAreaSize)[0].EndPoint;
                    var localCenter = (coldWallEnd + shiftedEnd) * 0.5;
                    theRoom.GetNestedRigidTransformation().TransformPoint(ref localCenter, ref center);
                }
                else
                {
                    for (int i = 0; i < filledArea.Count; i++)
                    {
                        center += filledArea[i];
                    }

                    center *= 1.0 / filledArea.Count;
                }

                // Each of the 16 sectors takes the candidate whose angle around the centre is
                // nearest its own. With at least one candidate the result therefore has exactly 16
                // entries, repeating a candidate that is nearest to several sectors, and with none
                // it stays empty. Callers index into it with a sampled integer.
                int sectorCount = 16;
                var selectedPoints = new List<Vector3>(sectorCount);
                var candidateAngles = new List<double>(candidates.Count);

                for (int i = 0; i < candidates.Count; i++)
                {
                    var offset = candidates[i] - center;
                    double angle = System.Math.Atan2(offset.Y, offset.X);
                    // Atan2 returns values in (-π, π]; adding a full turn to negative ones puts
                    // every candidate angle in [0, 2π).
                    if (angle < 0.0)
                    {
                        angle += 2.0 * System.Math.PI;
                    }

                    candidateAngles.Add(angle);
                }

                double roomRotation = GetAbsRoomRotation() * (System.Math.PI / 180.0);

                for (int sector = 0; sector < sectorCount; sector++)
                {
                    // Sectors are 22.5 degrees apart, start at the room rotation and are wrapped
                    // back into range. With a room rotation of 30 degrees, sector 15 lands at
                    // 337.5 + 30 = 367.5 and becomes 7.5 degrees.
                    double sectorAngle = sector * 2 * System.Math.PI / sectorCount + roomRotation;
                    double fullTurn = 2.0 * System.Math.PI;
                    if (sectorAngle > fullTurn)
                    {
                        sectorAngle -= fullTurn;
                    }
                    else if (sectorAngle < 0.0)
                    {
                        sectorAngle += fullTurn;
                    }

                    double minAngleDifference = double.MaxValue;
                    int closestIndex = 0;
                    for (int j = 0; j < candidateAngles.Count; j++)
                    {
                        double difference = System.Math.Abs(candidateAngles[j] - sectorAngle);
                        // The second difference shifts the candidate angle down by a full turn,
                        // which lets a candidate just below 2π match a sector just above 0.
                        double wrappedDifference = System.Math.Abs(candidateAngles[j] - 2.0 * System.Math.PI - sectorAngle);
                        double angleDifference = System.Math.Min(difference, wrappedDifference);
                        if (angleDifference < minAngleDifference)
                        {
                            minAngleDifference = angleDifference;
                            closestIndex = j;
                        }
                    }

                    // With no candidates, closestIndex stays 0 and fails this bound, which is what
                    // keeps the result empty in that case.
                    if (candidates != null && closestIndex < candidates.Count)
                    {
                        selectedPoints.Add(candidates[closestIndex]);
                    }
                }

                candidates = selectedPoints;
            }

            return candidates;
        }

        // public methods
        public void SampleAction(IActionSampler<ActionSettingSplitLines, ActionType> sampler, int step)
        {
            // Splits one sampled sub-space with a sampled line, if the sampler chooses to split at
            // all. The sub-space and its registered block are removed from the room, the list, the
            // mapping and the tree. Each resulting piece gets a block from GetSimulationBlocks
            // with a sampled direction, fill spacing and connection point, is routed, and is
            // registered under its new index; the tree is then rebuilt. spaceToSimulationBlock
            // must already hold the sampled index, or the lookup throws.
            var curSpace = theRoom;
            if (!sampler.SampleBoolean(ActionSettingSplitLines.SplitOrNot))
            {
                return;
            }

            // select the space to split
            int subSpaceIndex = sampler.SampleInteger(ActionSettingSplitLines.Space, splitSpaces.Count);

            int curSimulationBlockIdx = spaceToSimulationBlock[subSpaceIndex];

            // sampling the straight line used for splitting

            float moveX = sampler.SampleFloat(ActionSettingSplitLines.SplitLineX);
            float moveY = sampler.SampleFloat(ActionSettingSplitLines.SplitLineY);

            int updatedSplitLineRotation = sampler.SampleInteger(ActionSettingSplitLines.SplitLineRotation);
            float splitLineRotation = sampler.GetIndexedSampleValue(ActionSettingSplitLines.SplitLineRotation, updatedSplitLineRotation);

            var splitLine = SampleSplittingLine(moveX, moveY, splitLineRotation);


            var newSplitSpaces = SplitSelectedSpaceGivenLine(splitSpaces[subSpaceIndex], splitLine);


            // remove original split space
            
            theRoom.RemoveChild(splitSpaces[subSpaceIndex]);
            // The freed index is reused for the first new piece and later pieces are appended. For
            // [S0, S1, S2] with S1 split into N0 and N1, removal leaves [S0, S2], N0 goes to index
            // 1 and N1 to index 3, giving [S0, N0, S2, N1].
            splitSpaces.RemoveAt(subSpaceIndex);

            var insertIdxSeq = new List<int>() { subSpaceIndex };

            // change the mapping of old (original) pattern to the split space
            spaceToSimulationBlock.Remove(subSpaceIndex);


            // The old block is detached from the room while its index still refers to it, before
            // the tree node is removed.
            theRoom.RemoveChild(simulationBlockTree.GetNodeFrom(curSimulationBlockIdx));
            simulationBlockTree.Remove(curSimulationBlockIdx);

            // GetSimulationBlocks builds one block per new space in the same order, so
            // newSplitSpaces[i] and curSimulationBlocks[i] stay paired in the loop.
            var curSimulationBlocks = GetSimulationBlocks(newSplitSpaces, splitLine);

            // inserting new split spaces into  correct spot
            for (int i = 0; i < curSimulationBlocks.Count; i++)
            {
                int insertIdx = splitSpaces.Count;
                if (insertIdxSeq.Count > 0)
                {
                    insertIdx = insertIdxSeq[0];
                    insertIdxSeq.RemoveAt(0);
                }

                newSplitSpaces[i].Type = ObjectType.Material;
                splitSpaces.Insert(insertIdx, newSplitSpaces[i]);
                theRoom.AddChild(newSplitSpaces[i]);


                // The sampled integer is cast through ushort to the Direction enum; C# accepts any
                // value in this cast, including ones that name no member.
                curSimulationBlocks[i].PatternOptions.PatternDirection =
                    (Display.Enums.Direction)(ushort)sampler.SampleInteger(ActionSettingSplitLines.PatternDirection);


                // A true sample picks the room's TargetFillSpacing and a false one its
                // TargetDenserFillSpacing.
                curSimulationBlocks[i].PatternOptions.FillSpacing = sampler.SampleBoolean(ActionSettingSplitLines.FillSpacing) ? 
                    theRoom.TargetFillSpacing : theRoom.TargetDenserFillSpacing;


                // The sampler receives the new piece's GetRandomPoint as a delegate, so the
                // sampled X and Y become a point produced by that piece rather than by the whole
                // room.
                curSimulationBlocks[i].ConnectionPointPosition = sampler.SampleCustom2(ActionSettingSplitLines.ConnectionPointX,
                                                                                ActionSettingSplitLines.ConnectionPointY,
                                                                                newSplitSpaces[i].GetRandomPoint);
                theRoom.AddChild(curSimulationBlocks[i]);


                // The pattern is routed before AddSimulationBlock, so the collision list holds the
                // blocks already in the tree, including a piece registered earlier in this loop,
                // but not this block.
                _patternRouter.UpdatePattern(curSimulationBlocks[i], new List<Space>() { newSplitSpaces[i] }, GetObjectsCollisionAreaPoints(), theRoom.GetWorldPoints());

                AddSimulationBlock(insertIdx, curSimulationBlocks[i]);
            }


            UpdateTreeStructure(curSpace, -1);
        }

        /// <summary>
        /// Builds or updates one block per call for the cold-wall layout. For the dynamic action
        /// type, step 0 samples addedColdAreaSize and rounds it; the sub-spaces are then rebuilt,
        /// using index 1 at step 0 when it exists and index 0 otherwise. In the cold sub-space with
        /// more than two cold-wall corners the block is placed from those corners; otherwise it
        /// starts at a bounding-box corner chosen by the sampled rotation index. Tree node step is
        /// reused when present.
        /// </summary>
        public void SampleAction(IActionSampler<ActionSettingSimulationBlocks, ActionType> sampler, int step)
        {
            var curSpace = theRoom;
            if (curSpace == null)
            {
                return;
            }

            if (sampler.ActionType == ActionType.SampleSimulationBlockDynamic)
            {
                if (step == 0)
                {
                    // The sample scales twice the denser spacing, and the next steps trim the
                    // total cold width to an odd number of denser spacings plus 2. With spacing
                    // 100, ColdAreaSize 250 and sample 0.3: added 60, total 310, three steps,
                    // adjuster 10, so added becomes 52 and the total 302. With sample 1.0: added
                    // 200, total 450, four steps, adjuster 50 + 100, and added is 52 again.
                    addedColdAreaSize = sampler.SampleFloat(ActionSettingSimulationBlocks.ColdAreaAddedSpace) * theRoom.TargetDenserFillSpacing * 2.0f;

                    var roundedStepNumber = (int)((theRoom.ColdAreaSize + addedColdAreaSize) / (theRoom.TargetDenserFillSpacing));

                    var adjuster = theRoom.ColdAreaSize + addedColdAreaSize - ((roundedStepNumber) * theRoom.TargetDenserFillSpacing);
                    // An even step count adds one spacing to the adjuster, which drops the total
                    // to the odd count just below.
                    if (roundedStepNumber % 2 == 0)
                    {
                        adjuster += theRoom.TargetDenserFillSpacing;
                    }

                    addedColdAreaSize -= (adjuster - 2.0f);
                }
            }


            // The whole list is replaced by the cold-wall split for the current added width, and
            // its entries can be null.
            splitSpaces = curSpace.GetColdWallSubSpaces(addedColdAreaSize);
            for (int i = 0; i < splitSpaces.Count; i++)
            {
                if (splitSpaces[i] != null)
                {
                    splitSpaces[i].Type = ObjectType.Material;
                    // Only parentless spaces are attached, so a space that already has a parent is
                    // not added to the room again.
                    if (splitSpaces[i].Parent == null)
                    {

                        theRoom.AddChild(splitSpaces[i]);
                    }
                }
            }

            // Index 1 is taken only at step 0 when a non-null second sub-space exists. Every other
            // call works in index 0, whose entry must then be non-null, because its geometry is
            // read below.
            int subSpaceIndex = 1;
            if (step == 0 && splitSpaces.Count > 1 && splitSpaces[1] != null)
            {
                subSpaceIndex = 1;
            }
            else
            {
                subSpaceIndex = 0;
            }
            bool checkClosedPolylineFlag = false;
            float fillSpacing = theRoom.TargetFillSpacing;


            List<Vector3> cornerPoints = new List<Vector3>();
            bool dynamicFillSpacingFlag = true;
            // Sub-space 1 uses the denser spacing with dynamic fill spacing turned off, and
            // switches to corner-based placement when the room reports more than two cold-wall
            // corners.
            if (subSpaceIndex == 1)
            {
                dynamicFillSpacingFlag = false;
                cornerPoints = theRoom.GetWorldColdWallCornersList();
                if (cornerPoints.Count > 2)
                {
                    checkClosedPolylineFlag = true;
                }

                fillSpacing = theRoom.TargetDenserFillSpacing;
            }


            Space curSubSpace = splitSpaces[subSpaceIndex];

            bool flagEnable = true;


            int updatedSimulationBlockRotation = sampler.SampleInteger(ActionSettingSimulationBlocks.Rotation);

            float angDegree = sampler.GetIndexedSampleValue(ActionSettingSimulationBlocks.Rotation, updatedSimulationBlockRotation);

            var boundingRect = splitSpaces[subSpaceIndex].Geometry.Polygon.GetBoundingRect();
            var pointMin = boundingRect.min;
            var pointMax = boundingRect.max;

            // P is the top-left and Q the bottom-right corner of the sub-space polygon's bounding
            // box in its own coordinates; with pointMin and pointMax they give the four corners
            // used below.
            var P = new Vector3(pointMin.X, pointMax.Y, 0.0);
            var Q = new Vector3(pointMax.X, pointMin.Y, 0.0);

            double firstBase = pointMax.X - pointMin.X; //ssba
            double secondBase = pointMax.Y - pointMin.Y; //ssbb

            Vector3 position = new Vector3();

            float angDegree90 = 0.0f;
            if (checkClosedPolylineFlag)
            {
                angDegree90 = 0.0f;
            }
            else
            {
                angDegree90 = 90;
            }

            var isReversedFill = sampler.SampleBoolean(ActionSettingSimulationBlocks.ReverseFillDirection);


            float fillSpacingH = 0.0f;
            float fillSpacingV = 0.0f;


            // Matches each cold-wall corner to the nearest sub-space vertex in world coordinates,
            // and the matches for the first three corners become A, B and C.
            // checkClosedPolylineFlag is only set when more than two corners exist, so all three
            // are available.
            if (checkClosedPolylineFlag)
            {
                var distances = new List<double>(Enumerable.Repeat(double.MaxValue, cornerPoints.Count));
                var idxes = new List<int>(Enumerable.Repeat(0, cornerPoints.Count));

                var originalPoints = (splitSpaces[subSpaceIndex].GetWorldPoints());

                for (int idxOriginalPoints = 0; idxOriginalPoints < originalPoints.Count; idxOriginalPoints++)
                {

                    for (int i = 0; i < distances.Count; i++)
                    {
                        var cornerPoint = cornerPoints[i];
                        var distance = cornerPoint.DistanceTo(originalPoints[idxOriginalPoints]);
                        if (distance < distances[i])
                        {
                            idxes[i] = idxOriginalPoints;
                            distances[i] = distance;
                        }
                    }
                }

                var A = originalPoints[idxes[0]];
                var B = originalPoints[idxes[1]];
                var C = originalPoints[idxes[2]];

                // The flip test compares B's distance to the centroid of the room's vertices with
                // that of the nearest other vertex. A vertex within 0.01 of B sets envADist, and
                // the rest feed envMinDist. With spacing 100, other vertices at least 500 away and
                // B at 250, 500 - 250 ≥ 200, so the corners are flipped. If no vertex lies within
                // 0.01 of B, envADist stays at MaxValue and no flip happens.
                var envPoints = (theRoom.GetWorldPoints()).Distinct().ToList();
                var envCentroid = new Vector3(0, 0, 0);
                foreach (var p in envPoints)
                {
                    envCentroid += p;
                }
                envCentroid *= 1.0 / envPoints.Count;


                var envDistances = new List<double>();
                var envADist = double.MaxValue;

                foreach (var p in envPoints)
                {
                    var dist = p.DistanceTo(envCentroid);
                    if (p.DistanceTo(B) < 0.01)
                    {
                        envADist = dist;
                        continue;
                    }

                    envDistances.Add(dist);
                }

                var envMinDist = envDistances.Min();

                bool needToFlip = false;
                if (envMinDist - envADist >= fillSpacing * 2.0f)
                {
                    needToFlip = true;
                }

                var v0 = B - A;
                v0.Normalize();
                var v1 = C - B;
                v1.Normalize();

                // For unit vectors, the Z of the cross product is the sine of the turn from AB to
                // BC. Above 0.9 means a positive turn of roughly 64 to 116 degrees, and then A and
                // C are swapped so the corners run the other way.
                if (v0.CrossProduct(v1).Z > 0.9)
                {

                    var temp = C;
                    C = A;
                    A = temp;
                    v0 = B - A;
                    v0.Normalize();
                    v1 = C - B;
                    v1.Normalize();
                }



                // From here on firstBase is the cold area's full width, ColdAreaSize plus the
                // added size, instead of the bounding-box width.
                firstBase = ((theRoom).ColdAreaSize + addedColdAreaSize);

                // Flipping shifts all three corners back along BC by that width.
                if (needToFlip)
                {
                    A = A - v1 * firstBase;
                    B = B - v1 * firstBase;
                    C = C - v1 * firstBase;

                }

                // GenerationAngleDegrees becomes 90 minus the angle between AB and BC, so
                // perpendicular directions give 0 and directions 100 degrees apart give -10.
                angDegree90 = (float)(90.0 - v0.AngleTo(v1) * (180 / System.Math.PI));

                // A is already in world coordinates, and Position.SetByWorldValue below takes it
                // directly.
                position = A;

                // After a flip the legs are the full corner distances; otherwise the cold width is
                // subtracted from each. With AB 1000, BC 600 and width 302, the unflipped legs are
                // 698 and 298.
                if (needToFlip)
                {
                    fillSpacingH = (float)B.DistanceTo(A);
                    fillSpacingV = (float)C.DistanceTo(B);
                }
                else
                {
                    fillSpacingH = (float)(B.DistanceTo(A) - firstBase);
                    fillSpacingV = (float)(C.DistanceTo(B) - firstBase);
                }
            }
            else
            {
                // The sampled position may move up to four spacings, or one spacing in sub-space
                // 1; with spacing 150 that is 600 or 150.
                double hOffsetLimit = 4.0f * fillSpacing;
                if (subSpaceIndex == 1)
                {
                    hOffsetLimit = fillSpacing;
                }

                Vector3 worldPosition = new Vector3();

                // Each rotation index projects the opposite corner onto one side of the box, which
                // lands on a corner: 0 gives pointMin (bottom-left), 1 gives Q (bottom-right), 2
                // gives pointMax (top-right) and 3 gives P (top-left). Any other index leaves the
                // zero vector. Samples in [0, 1] map to offsets in [-limit, limit], so a sample of
                // 0.75 moves the corner by half the limit.
                if (updatedSimulationBlockRotation == 0)
                {
                    worldPosition = new LineSegment3(pointMin, Q).ClosestPointTo(P, true);
                    worldPosition.X += (sampler.SampleFloat(ActionSettingSimulationBlocks.PositionX) * 2.0f - 1.0f) * hOffsetLimit;
                    worldPosition.Y += (sampler.SampleFloat(ActionSettingSimulationBlocks.PositionY) * 2.0f - 1.0f) * hOffsetLimit;
                }
                else if (updatedSimulationBlockRotation == 1)
                {
                    worldPosition = new LineSegment3(Q, pointMax).ClosestPointTo(pointMin, true);
                    worldPosition.Y += (sampler.SampleFloat(ActionSettingSimulationBlocks.PositionX) * 2.0f - 1.0f) * hOffsetLimit;
                    worldPosition.X += (sampler.SampleFloat(ActionSettingSimulationBlocks.PositionY) * 2.0f - 1.0f) * hOffsetLimit;

                    // For rotations 1 and 3, width and depth trade roles to match the
                    // quarter-turned block, and the X and Y samples are also applied to the other
                    // axis.
                    var temp = secondBase;
                    secondBase = firstBase;
                    firstBase = temp;
                }
                else if (updatedSimulationBlockRotation == 2)
                {
                    worldPosition = new LineSegment3(pointMax, P).ClosestPointTo(Q, true);
                    worldPosition.X += (sampler.SampleFloat(ActionSettingSimulationBlocks.PositionX) * 2.0f - 1.0f) * hOffsetLimit;
                    worldPosition.Y += (sampler.SampleFloat(ActionSettingSimulationBlocks.PositionY) * 2.0f - 1.0f) * hOffsetLimit;
                }
                else if (updatedSimulationBlockRotation == 3)
                {
                    worldPosition = new LineSegment3(P, pointMin).ClosestPointTo(pointMax, true);
                    worldPosition.Y += (sampler.SampleFloat(ActionSettingSimulationBlocks.PositionX) * 2.0f - 1.0f) * hOffsetLimit;
                    worldPosition.X += (sampler.SampleFloat(ActionSettingSimulationBlocks.PositionY) * 2.0f - 1.0f) * hOffsetLimit;

                    var temp = secondBase;
                    secondBase = firstBase;
                    firstBase = temp;
                }

                // The point was built in the sub-space polygon's own coordinates; this
                // transformation maps it into position, which the block then stores as its world
                // value.
                RigidTransformation3 worldToRoom = splitSpaces[subSpaceIndex].GetNestedRigidTransformation();
                worldToRoom.TransformPoint(ref worldPosition, ref position);

                // Both sides grow by the offset limit, the largest distance the position can move
                // in either axis.
                firstBase += hOffsetLimit;
                secondBase += hOffsetLimit;

                // 2s - 1 is folded back into [0, 1) when negative, so samples 0.3 and 0.8 both
                // give 0.6. The first leg is that fraction of the grown secondBase and the second
                // leg takes the rest.
                var firstLengthRatio = sampler.SampleFloat(ActionSettingSimulationBlocks.FirstLength) * 2.0f - 1.0f;
                if (firstLengthRatio < 0.0f)
                {
                    firstLengthRatio++;
                }

                float firstLength = firstLengthRatio * (float)secondBase;
                fillSpacingH = firstLength;
                fillSpacingV = (float)secondBase - firstLength;
            }


            // Tree node step is reused when it exists and is not null. In that case only its
            // SubSpaceIndex is updated further down; it is not re-registered, so its ID and
            // mapping stay as they were.
            SimulationBlock newSimulationBlock = null;
            bool isNewSimulationBlock = false;
            if (step < simulationBlockTree.GetNodeCount())
            {
                newSimulationBlock = simulationBlockTree.GetNodeFrom(step);
            }

            if (newSimulationBlock == null)
            {
                newSimulationBlock = new SimulationBlock();
                isNewSimulationBlock = true;
            }

            newSimulationBlock.FlagEnable = flagEnable;
            newSimulationBlock.Position.SetByWorldValue(position);
            // The block's extent along its second axis is the two legs together, FirstLength plus
            // SecondLength.
            newSimulationBlock.Size = new Double3(firstBase, fillSpacingH + fillSpacingV, 0.0);
            newSimulationBlock.Rotation = (angDegree) + GetAbsRoomRotation();
            newSimulationBlock.PatternOptions.FirstLength = fillSpacingH;
            newSimulationBlock.PatternOptions.SecondLength = fillSpacingV;
            newSimulationBlock.PatternOptions.Width = (float)firstBase;
            newSimulationBlock.PatternOptions.FillSpacing = fillSpacing;
            newSimulationBlock.PatternOptions.CollisionDistance = theRoom.TargetFillSpacing;
            newSimulationBlock.PatternOptions.GenerationAngleDegrees = angDegree90;
            newSimulationBlock.PatternOptions.ReverseFillDirection = isReversedFill;
            newSimulationBlock.PatternOptions.DynamicFillSpacing = dynamicFillSpacingFlag;

            // disable, if the filled area can not cover the space


            if (!newSimulationBlock.FlagEnable)
            {
                newSimulationBlock.FlagValidBoundary = true;
            }

            _patternRouter.UpdatePattern(newSimulationBlock, new List<Space>(){curSubSpace}, GetObjectsCollisionAreaPoints(), theRoom.GetWorldPoints());

            // Connection points are set up only when routing left the block enabled with a valid
            // boundary; the point is sized as a cube of the block's fill spacing.
            if (newSimulationBlock.FlagEnable && newSimulationBlock.FlagValidBoundary)
            {
                newSimulationBlock.ConnectionPoint.IsValid = true;

                newSimulationBlock.ConnectionPoint.Size = new Double3(newSimulationBlock.PatternOptions.FillSpacing,
                    newSimulationBlock.PatternOptions.FillSpacing,
                    newSimulationBlock.PatternOptions.FillSpacing);

                var localConnectPoints = new List<List<Vector3>>();

                // Reference areas are the filled areas of tree nodes 0 to step - 1 that are
                // enabled, have a valid boundary and have more than two distinct points. Those
                // nodes must exist and be non-null, since they are read without a null check.
                if (step > 0)
                {
                    for (int i = 0; i < step; i++)
                    {
                        var sb = simulationBlockTree.GetNodeFrom(i);
                        if (sb.FlagEnable && sb.FlagValidBoundary)
                        {

                            var localPoints = sb.PatternFilledAreaAsWorldCoords().Distinct().ToList();
                            if (localPoints.Count > 2)
                            {
                                localConnectPoints.Add(localPoints);
                            }
                        }
                    }
                }



                // At step 0, or when no earlier node qualifies, the block's own filled area
                // becomes the reference, so candidates come from its own edges.
                if (localConnectPoints.Count == 0)
                {
                    localConnectPoints.Add(newSimulationBlock.PatternFilledAreaAsWorldCoords().Distinct().ToList());
                }



                var nonSimulationBlockObstacles = new List<PolyLine3>();
                foreach (var o in obstacles)
                {
                    PolyLine3 pl = new PolyLine3(o.GetWorldPolygon().GetPoints(), true);
                    nonSimulationBlockObstacles.Add(pl);
                }


                bool CanCreateConnectionPoint = false;
                if (localConnectPoints.Count > 0)
                {
                    // After the fallback the reference list always has an entry. The sampled index
                    // is used directly into the 16 sector picks that a non-empty result holds.
                    var dualCornerPoints = GetDualCornerPoints(newSimulationBlock, _moveConnectionDistanceFromWall,
                        theRoom.GetWorldPoints(), localConnectPoints, nonSimulationBlockObstacles);


                    if (dualCornerPoints.Count > 0)
                    {
                        var cornerPointsIndex = sampler.SampleInteger(ActionSettingSimulationBlocks.ConnectionPointIdx);

                        var connectionPoint = dualCornerPoints[cornerPointsIndex];
                        newSimulationBlock.ConnectionPointPosition = connectionPoint;
                        CanCreateConnectionPoint = true;
                    }
                }

                
                // Without a candidate the position is reset to the zero vector and the point is
                // marked invalid; UpdateTreeStructure marks it valid again if the block becomes
                // the root or gets connected.
                if (!CanCreateConnectionPoint)
                {

                    newSimulationBlock.ConnectionPointPosition = new Vector3();
                    newSimulationBlock.ConnectionPoint.IsValid = false;
                }
            }

            newSimulationBlock.AddChild(newSimulationBlock.ConnectionPoint);

            if (isNewSimulationBlock)
            {
                theRoom.AddChild(newSimulationBlock);

                AddSimulationBlock(subSpaceIndex, newSimulationBlock);
            }
            else
            {
                newSimulationBlock.SubSpaceIndex = subSpaceIndex;
            }

            // The tree is rebuilt once step reaches MaxControlSteps - 1; earlier steps leave the
            // links from the previous rebuild in place.
            if (step >= MaxControlSteps - 1)
            {
                UpdateTreeStructure(curSpace, -1);
            }
        }

        /// <summary>
        /// Puts one block on a sampled sub-space, centred on its bounding box and 1.5 times the box
        /// size, with the room's rotation and direction Left. It gets the normal spacing for index
        /// 0 and the denser one otherwise. At step 0 the added cold width is sampled as a fraction
        /// of twice the normal spacing, without the odd-step rounding the other actions apply. The
        /// connection point is a sampled corner from GetCornerPoints, and the block is always
        /// registered as new.
        /// </summary>
        public void ApplySelectionSpace(IActionSampler<ActionSettingSimulationBlocks, ActionType> sampler,
            int step)
        {
            var curSpace = theRoom;
            if (curSpace == null)
            {
                return;
            }

            if (step == 0)
            {
                addedColdAreaSize = sampler.SampleFloat(ActionSettingSimulationBlocks.ColdAreaAddedSpace) * theRoom.TargetFillSpacing * 2.0f;
            }

            splitSpaces = curSpace.GetColdWallSubSpaces(addedColdAreaSize);
            for (int i = 0; i < splitSpaces.Count; i++)
            {
                if (splitSpaces[i] == null)
                {
                    continue;
                }
                splitSpaces[i].Type = ObjectType.Material;
                if (splitSpaces[i].Parent == null)
                {

                    theRoom.AddChild(splitSpaces[i]);
                }
            }

            // The sampled index is bounded by the list's count, and the chosen entry must be
            // non-null because its geometry is read next.
            int subSpaceIndex = sampler.SampleInteger(ActionSettingSimulationBlocks.SpaceIndex, splitSpaces.Count);

            Space curSubSpace = splitSpaces[subSpaceIndex];

            bool flagEnable = true;

            var boundingRect = splitSpaces[subSpaceIndex].Geometry.Polygon.GetBoundingRect();
            var pointMin = boundingRect.min;
            var pointMax = boundingRect.max;

            Vector3 position = new Vector3((pointMin.X + pointMax.X) / 2.0, (pointMin.Y + pointMax.Y) / 2.0, (pointMin.Z + pointMax.Z) / 2.0);

            var newSimulationBlock = new SimulationBlock(flagEnable,
                position,
                (pointMax - pointMin) * 1.5,
                (float)theRoom.Rotation,
                new float[4] { 0.0f, 0.0f, 0.0f, 0.0f },
                Display.Enums.Direction.Left,
                (subSpaceIndex == 0) ? theRoom.TargetFillSpacing : theRoom.TargetDenserFillSpacing,
                0.0f, 0.0f, 0.0f, 0.0f, 0.0f, false);

            if (!newSimulationBlock.FlagEnable) { newSimulationBlock.FlagValidBoundary = true; }
            _patternRouter.UpdatePattern(newSimulationBlock, new List<Space>() { curSubSpace }, GetObjectsCollisionAreaPoints(), theRoom.GetWorldPoints());

            if (newSimulationBlock.FlagEnable  && newSimulationBlock.FlagValidBoundary)
            {
                newSimulationBlock.ConnectionPoint.IsValid = true;

                newSimulationBlock.ConnectionPoint.Size = new Double3(newSimulationBlock.PatternOptions.FillSpacing,
                    newSimulationBlock.PatternOptions.FillSpacing,
                    newSimulationBlock.PatternOptions.FillSpacing);

                var cornerPoints = GetCornerPoints(newSimulationBlock);

                if (cornerPoints.Count > 0)
                {
                    // Here the index is sampled within the corner list's count, and the chosen
                    // corner becomes the connection point.
                    var connectionPoint = cornerPoints[sampler.SampleInteger(ActionSettingSimulationBlocks.ConnectionPointIdx, cornerPoints.Count)];
                    newSimulationBlock.ConnectionPointPosition = connectionPoint;
                    
                }
            }

            theRoom.AddChild(newSimulationBlock);

            AddSimulationBlock(subSpaceIndex, newSimulationBlock);

            if (step >= MaxControlSteps - 1)
            {
                UpdateTreeStructure(curSpace, -1);
            }
        }

        /// <summary>
        /// Places a single block in sub-space 0, or in sub-space 1 when entry 0 is null, using the
        /// current addedColdAreaSize without sampling it. The position starts at a bounding-box
        /// corner chosen by the rotation index and moves along one axis by up to two spacings. The
        /// block's first corner becomes its connection point, limited with the sub-space, and the
        /// tree is rebuilt on every call.
        /// </summary>
        public void ApplySampleOneSimulationBlock(IActionSampler<ActionSettingSampleOneSimulationBlock, ActionType> sampler, int step)
        {

            var curSpace = theRoom;
            if (curSpace == null)
            {
                return;
            }

            splitSpaces = curSpace.GetColdWallSubSpaces(addedColdAreaSize);
            for (int i = 0; i < splitSpaces.Count; i++)
            {
                if (splitSpaces[i] != null)
                {
                    splitSpaces[i].Type = ObjectType.Material;
                    if (splitSpaces[i].Parent == null)
                    {

                        theRoom.AddChild(splitSpaces[i]);
                    }
                }
            }

            int subSpaceIndex = splitSpaces[0] == null ? 1 : 0;

            Space curSubSpace = splitSpaces[subSpaceIndex];
            bool dynamicFillSpacingFlag = true;
            if (subSpaceIndex == 1)
            {
                dynamicFillSpacingFlag = false;
            }

            float fillSpacing = subSpaceIndex == 0 ? theRoom.TargetFillSpacing : theRoom.TargetDenserFillSpacing;
            int updatedSimulationBlockRotation = sampler.SampleInteger(ActionSettingSampleOneSimulationBlock.Rotation1);

            float angDegree = sampler.GetIndexedSampleValue(ActionSettingSampleOneSimulationBlock.Rotation1, updatedSimulationBlockRotation);

            var boundingRect = splitSpaces[subSpaceIndex].Geometry.Polygon.GetBoundingRect();
            var pointMin = boundingRect.min;
            var pointMax = boundingRect.max;

            var P = new Vector3(pointMin.X, pointMax.Y, 0.0);
            var Q = new Vector3(pointMax.X, pointMin.Y, 0.0);

            double firstBase = pointMax.X - pointMin.X; //ssba
            double secondBase = pointMax.Y - pointMin.Y; //ssbb

            // With spacing 150 the limit is 300, and a sample of 0.25 moves the corner by (0.5 -
            // 1)·300 = -150.
            double hOffsetLimit = 2.0f * fillSpacing;
            double offset = (sampler.SampleFloat(ActionSettingSampleOneSimulationBlock.HorizontalMove1) * 2.0f - 1.0f) * hOffsetLimit;

            Vector3 position = new Vector3();

            // Rotations 0 and 2 move the corner along X, and rotations 1 and 3 move it along Y.
            if (updatedSimulationBlockRotation == 0)
            {
                position = new LineSegment3(pointMin, Q).ClosestPointTo(P, true);
                position.X += offset;
            }
            else if (updatedSimulationBlockRotation == 1)
            {
                position = new LineSegment3(Q, pointMax).ClosestPointTo(pointMin, true);
                position.Y += offset;

                var temp = secondBase;
                secondBase = firstBase;
                firstBase = temp;
            }
            else if (updatedSimulationBlockRotation == 2)
            {
                position = new LineSegment3(pointMax, P).ClosestPointTo(Q, true);
                position.X += offset;
            }
            else if (updatedSimulationBlockRotation == 3)
            {
                position = new LineSegment3(P, pointMin).ClosestPointTo(pointMax, true);

                var temp = secondBase;
                secondBase = firstBase;
                firstBase = temp;
                position.Y += offset;
            }


            Vector3 localPosition = new Vector3();
            RigidTransformation3 worldToRoom = splitSpaces[subSpaceIndex].GetNestedRigidTransformation();
            worldToRoom.TransformPoint(ref position, ref localPosition);

            var newSimulationBlock = new SimulationBlock();

            firstBase += hOffsetLimit;
            secondBase += hOffsetLimit;

            // The same folding as elsewhere, so samples 0.3 and 0.8 both put the bend at 0.6 of
            // the grown secondBase.
            var bendPointRatio = sampler.SampleFloat(ActionSettingSampleOneSimulationBlock.BendPoint1) * 2.0f - 1.0f;
            if (bendPointRatio < 0.0f)
            {
                bendPointRatio++;
            }

            float firstLength = bendPointRatio * (float)secondBase;

            newSimulationBlock.FlagEnable = true;
            newSimulationBlock.Position.SetByWorldValue(localPosition);
            // Size uses the grown sides, and the two legs together equal the grown secondBase.
            newSimulationBlock.Size = new Double3(firstBase, secondBase, 0.0);
            newSimulationBlock.Rotation = angDegree + GetAbsRoomRotation();
            newSimulationBlock.PatternOptions.FirstLength = firstLength;
            newSimulationBlock.PatternOptions.SecondLength = (float)secondBase - firstLength;
            newSimulationBlock.PatternOptions.Width = (float)firstBase;
            newSimulationBlock.PatternOptions.FillSpacing = fillSpacing;
            newSimulationBlock.PatternOptions.CollisionDistance = theRoom.TargetFillSpacing;
            newSimulationBlock.PatternOptions.GenerationAngleDegrees = 90.0f;
            newSimulationBlock.PatternOptions.ReverseFillDirection = false;
            newSimulationBlock.PatternOptions.DynamicFillSpacing = dynamicFillSpacingFlag;

            // disable, if the filled area can not cover the space


            if (!newSimulationBlock.FlagEnable)
            {
                newSimulationBlock.FlagValidBoundary = true;
            }

            _patternRouter.UpdatePattern(newSimulationBlock, new List<Space>() { curSubSpace }, GetObjectsCollisionAreaPoints(), theRoom.GetWorldPoints());


            if (newSimulationBlock.FlagEnable && newSimulationBlock.FlagValidBoundary)
            {
                newSimulationBlock.ConnectionPoint.IsValid = true;

                newSimulationBlock.ConnectionPoint.Size = new Double3(newSimulationBlock.PatternOptions.FillSpacing,
                    newSimulationBlock.PatternOptions.FillSpacing,
                    newSimulationBlock.PatternOptions.FillSpacing);

                var cornerPoints = GetCornerPoints(newSimulationBlock);

                if (cornerPoints.Count > 0)
                {
                    // Index 0 is a corner of the block's own filled area whenever it has one,
                    // since GetCornerPoints lists those first.
                    var connectionPoint = cornerPoints[0];
                    newSimulationBlock.ConnectionPointPosition = connectionPoint;
                }


                // The chosen point is passed through LimitConnectionPointToRoomBoundary with the
                // sub-space before it is attached as the block's child.
                newSimulationBlock.LimitConnectionPointToRoomBoundary(new List<Space>() { curSubSpace });

                newSimulationBlock.AddChild(newSimulationBlock.ConnectionPoint);
            }

            theRoom.AddChild(newSimulationBlock);

            AddSimulationBlock(subSpaceIndex, newSimulationBlock);

            UpdateTreeStructure(curSpace, -1);
        }


        /// <summary>
        /// Builds one block for every non-null cold-wall sub-space in a single call. The added cold
        /// width is sampled on every call and rounded to an odd number of denser spacings plus 2.
        /// Sub-spaces are handled from the last index down, so the cold sub-space 1 is routed and
        /// registered before sub-space 0, and its collision area is in place when sub-space 0 is
        /// routed. The tree is rebuilt once after all blocks are added.
        /// </summary>
        public void ApplySampleTwoSimulationBlockOneColdWall(IActionSampler<ActionSettingSampleTwoSimulationBlockOneColdWall, ActionType> sampler, int step)
        {
            var curSpace = theRoom;

            if (curSpace == null)
            {
                return;
            }
            // Positive samples scale by twice the denser spacing and negative ones by one spacing.
            // With spacing 100, a sample of 0.8 gives 0.6·200 = 120 and a sample of 0.2 gives
            // -0.6·100 = -60, before rounding.
            float colAreaAddable = 2.0f * theRoom.TargetDenserFillSpacing;
            var updatedAddedSpace = 2.0f * sampler.SampleFloat(ActionSettingSampleTwoSimulationBlockOneColdWall.ColdAreaAddedSpace) - 1;
            if (updatedAddedSpace < 0.0f)
            {
                colAreaAddable = theRoom.TargetDenserFillSpacing;
            }

            addedColdAreaSize = updatedAddedSpace * colAreaAddable;
            // The same rounding applies: with ColdAreaSize 250 and 120 added, the total 370 has
            // three steps and adjuster 70, so added becomes 52 and the total 302.
            var roundedStepNumber = (int)((theRoom.ColdAreaSize + addedColdAreaSize) / (theRoom.TargetDenserFillSpacing));

            var adjuster = theRoom.ColdAreaSize + addedColdAreaSize - ((roundedStepNumber) * theRoom.TargetDenserFillSpacing);
            if (roundedStepNumber % 2 == 0)
            {
                adjuster += theRoom.TargetDenserFillSpacing;
            }

            addedColdAreaSize -= (adjuster - 2.0f);

            splitSpaces = curSpace.GetColdWallSubSpaces(addedColdAreaSize);
            for (int subSpaceIndex = splitSpaces.Count - 1; subSpaceIndex >= 0; subSpaceIndex--)
            {
                if (splitSpaces[subSpaceIndex] != null)
                {
                    splitSpaces[subSpaceIndex].Type = ObjectType.Material;
                    if (splitSpaces[subSpaceIndex].Parent == null)
                    {

                        theRoom.AddChild(splitSpaces[subSpaceIndex]);
                    }


                    // PatternType of new simulation block

                    var boundingRect = splitSpaces[subSpaceIndex].Geometry.Polygon.GetBoundingRect();
                    var pointMin = boundingRect.min;
                    var pointMax = boundingRect.max;
                    var P = new Vector3(pointMin.X, pointMax.Y, 0.0);
                    var Q = new Vector3(pointMax.X, pointMin.Y, 0.0);

                    double firstBase = pointMax.X - pointMin.X; //ssba
                    double secondBase = pointMax.Y - pointMin.Y; //ssbb

                    // Sub-space 1 gets the denser spacing, fixed fill spacing, its own rotation
                    // setting and a zero offset limit, so its block neither moves nor grows.
                    bool checkClosedPolylineFlag = (subSpaceIndex == 1);
                    double angDegree90 = 90.0f;
                    Vector3 position;
                    position = new Vector3();
                    float fillSpacing = subSpaceIndex == 0 ? theRoom.TargetFillSpacing : theRoom.TargetDenserFillSpacing;
                    bool dynamicFillSpacingFlag = true;
                    if (checkClosedPolylineFlag)
                    {
                        dynamicFillSpacingFlag = false;
                    }

                    var isReversedFill = false;

                    double offset = 0.0;
                    double hOffsetLimit = 2.0f * fillSpacing;
                    

                    int updatedSimulationBlockRotation;
                    ActionSettingSampleTwoSimulationBlockOneColdWall rotationActionType;
                    // Both sub-spaces read the same horizontal-move setting; for sub-space 1 the
                    // zero limit cancels whatever is sampled.
                    var colActionType = ActionSettingSampleTwoSimulationBlockOneColdWall.HorizontalMove1;

                    if (!checkClosedPolylineFlag)
                    {
                        updatedSimulationBlockRotation = sampler.SampleInteger(ActionSettingSampleTwoSimulationBlockOneColdWall.Rotation1);
                        rotationActionType = ActionSettingSampleTwoSimulationBlockOneColdWall.Rotation1;
                    }
                    else
                    {
                        updatedSimulationBlockRotation = sampler.SampleInteger(ActionSettingSampleTwoSimulationBlockOneColdWall.Rotation2);
                        rotationActionType = ActionSettingSampleTwoSimulationBlockOneColdWall.Rotation2;
                        hOffsetLimit = 0.0;
                    }



                    float angDegree;
                    if (updatedSimulationBlockRotation == 0)
                    {
                        position = new LineSegment3(pointMin, Q).ClosestPointTo(P, true);
                        var specificHorizontalMove = (sampler.SampleFloat(colActionType) * 2.0f - 1.0f);
                        offset += specificHorizontalMove * hOffsetLimit;
                        position.X += offset;
                    }
                    else if (updatedSimulationBlockRotation == 1)
                    {
                        position = new LineSegment3(Q, pointMax).ClosestPointTo(pointMin, true);
                        var specificHorizontalMove = (sampler.SampleFloat(colActionType) * 2.0f - 1.0f);
                        offset += specificHorizontalMove * hOffsetLimit;
                        position.Y += offset;

                        double temp = secondBase;
                        secondBase = firstBase;
                        firstBase = temp;

                    }
                    else if (updatedSimulationBlockRotation == 2)
                    {
                        position = new LineSegment3(pointMax, P).ClosestPointTo(Q, true);
                        var specificHorizontalMove = (sampler.SampleFloat(colActionType) * 2.0f - 1.0f);
                        offset += specificHorizontalMove * hOffsetLimit;
                        position.X += offset;
                    }
                    else if (updatedSimulationBlockRotation == 3)
                    {
                        position = new LineSegment3(P, pointMin).ClosestPointTo(pointMax, true);
                        var specificHorizontalMove = (sampler.SampleFloat(colActionType) * 2.0f - 1.0f);
                        offset += specificHorizontalMove * hOffsetLimit;
                        position.Y += offset;

                        double temp = secondBase;
                        secondBase = firstBase;
                        firstBase = temp;
                    }

                    float firstLength;
                    if (subSpaceIndex == 0)
                    {

                        // Only the fractional part of ten times the sample is used, so samples a
                        // tenth apart give the same bend. With spacing 150 and secondBase 1000, a
                        // sample of 0.37 gives 3.7, fraction 0.7, folded 0.4, which lies inside
                        // the band [0.15, 0.85], so the first leg is 400. The band keeps each leg
                        // at least one spacing long, measured before secondBase grows.
                        var updatedFirstLengthRadio = sampler.SampleFloat(ActionSettingSampleTwoSimulationBlockOneColdWall.BendPoint1) * 10.0f;

                        var firstRotioRadio = (updatedFirstLengthRadio - (int)updatedFirstLengthRadio) * 2.0f - 1.0f;
                        if (firstRotioRadio < 0)
                        {
                            firstRotioRadio++;
                        }

                        float firstRatio = (float)(fillSpacing / secondBase);
                        float secondRatio = (1.0f - firstRatio);

                        if (firstRotioRadio > secondRatio)
                        {
                            firstRotioRadio = secondRatio;
                        }

                        if (firstRotioRadio < firstRatio)
                        {
                            firstRotioRadio = firstRatio;
                        }

                        firstLength = firstRotioRadio * (float)secondBase;

                    }
                    else
                    {
                        // Sub-space 1 uses its own bend setting with the plain folding and no
                        // band.
                        var firstRotioRadio = sampler.SampleFloat(ActionSettingSampleTwoSimulationBlockOneColdWall.BendPoint2) * 2.0f - 1.0f;
                        if (firstRotioRadio < 0)
                        {
                            firstRotioRadio++;
                        }

                        firstLength = firstRotioRadio * (float)secondBase;
                    }

                    firstBase += hOffsetLimit;
                    secondBase += hOffsetLimit;

                    float fillSpacingH = firstLength;
                    float fillSpacingV = (float)secondBase - firstLength;

                    Vector3 localPosition = new Vector3();
                    RigidTransformation3 worldToRoom = splitSpaces[subSpaceIndex].GetNestedRigidTransformation();
                    worldToRoom.TransformPoint(ref position, ref localPosition);

                    // The rotation value is looked up with the setting that matched this
                    // sub-space, after the position has been fixed.
                    angDegree = sampler.GetIndexedSampleValue(rotationActionType, updatedSimulationBlockRotation);


                    var newSimulationBlock = new SimulationBlock();

                    newSimulationBlock.FlagEnable = true;
                    newSimulationBlock.Position.SetByWorldValue(localPosition);
                    newSimulationBlock.Size = new Double3(firstBase, secondBase, 0.0);
                    newSimulationBlock.Rotation = angDegree + GetAbsRoomRotation();
                    newSimulationBlock.PatternOptions.FirstLength = fillSpacingH;
                    newSimulationBlock.PatternOptions.SecondLength = fillSpacingV;
                    newSimulationBlock.PatternOptions.Width = (float)firstBase;
                    newSimulationBlock.PatternOptions.FillSpacing = fillSpacing;
                    newSimulationBlock.PatternOptions.CollisionDistance = theRoom.TargetFillSpacing;
                    newSimulationBlock.PatternOptions.GenerationAngleDegrees = (float)angDegree90;
                    newSimulationBlock.PatternOptions.ReverseFillDirection = isReversedFill;
                    newSimulationBlock.PatternOptions.DynamicFillSpacing = dynamicFillSpacingFlag;


                    // disable, if the filled area can not cover the space


                    if (!newSimulationBlock.FlagEnable)
                    {
                        newSimulationBlock.FlagValidBoundary = true;
                    }

                    _patternRouter.UpdatePattern(newSimulationBlock, new List<Space>() { splitSpaces[subSpaceIndex] }, GetObjectsCollisionAreaPoints(), theRoom.GetWorldPoints());

                    if (newSimulationBlock.FlagEnable && newSimulationBlock.FlagValidBoundary)
                    {
                        newSimulationBlock.ConnectionPoint.IsValid = true;

                        newSimulationBlock.ConnectionPoint.Size = new Double3(newSimulationBlock.PatternOptions.FillSpacing,
                            newSimulationBlock.PatternOptions.FillSpacing,
                            newSimulationBlock.PatternOptions.FillSpacing);

                        // The only reference area is the block's own, so GetDualCornerPoints
                        // offers points taken from its own edges.
                        var localConnectPoints = new List<List<Vector3>>() { newSimulationBlock.PatternFilledAreaAsWorldCoords().Distinct().ToList() };

                        var nonSimulationBlockObstacles = new List<PolyLine3>();
                        foreach (var o in obstacles)
                        {
                            PolyLine3 pl = new PolyLine3(o.GetWorldPolygon().GetPoints(), true);
                            nonSimulationBlockObstacles.Add(pl);
                        }


                        var creatableConnectionPoint = false;
                        if (localConnectPoints.Count > 0)
                        {
                            var cornerPoints = GetCornerPoints(newSimulationBlock);
                            // When the room yields a single sub-space, the block's first corner is
                            // used directly; otherwise a sampled pick from the dual corner points
                            // is used.
                            if (splitSpaces.Count == 1 && cornerPoints.Count > 0)
                            {
                                newSimulationBlock.ConnectionPointPosition = cornerPoints[0];
                                creatableConnectionPoint = true;
                            }
                            else
                            {
                                var dualCornerPoints = GetDualCornerPoints(newSimulationBlock, _moveConnectionDistanceFromWall,
                                    theRoom.GetWorldPoints(), localConnectPoints, nonSimulationBlockObstacles);


                                if (dualCornerPoints.Count > 0)
                                {
                                    var cornerPointsIndex = sampler.SampleInteger(ActionSettingSampleTwoSimulationBlockOneColdWall.ConnectionPointIdx);

                                    var connectionPoint = dualCornerPoints[cornerPointsIndex];
                                    newSimulationBlock.ConnectionPointPosition = connectionPoint;
                                    creatableConnectionPoint = true;
                                }
                            }


                        }


                        if (!creatableConnectionPoint)
                        {
                            newSimulationBlock.ConnectionPointPosition = new Vector3();
                            newSimulationBlock.ConnectionPoint.IsValid = false;
                        }

                        newSimulationBlock.AddChild(newSimulationBlock.ConnectionPoint);
                    }
                    theRoom.AddChild(newSimulationBlock);

                    AddSimulationBlock(subSpaceIndex, newSimulationBlock);


                }
            }
            UpdateTreeStructure(curSpace, -1);
        }




        /// <summary>
        /// Works like the one-cold-wall action, except for a cold sub-space 1 when the room has
        /// more than two cold-wall corners. That block is placed from the corners as in the
        /// closed-polyline case of the block sampler, with a sampled reverse fill. Its rotation is
        /// reduced by the corner angle when the first leg is not longer than the second. Sub-space
        /// 0, and a cold sub-space with fewer corners, use the bounding-box placement.
        /// </summary>
        public void ApplySampleTwoSimulationBlockTwoColdWalls(IActionSampler<ActionSettingSampleTwoSimulationBlockTwoColdWalls, ActionType> sampler, int step)
        {
            var curSpace = theRoom;

            if (curSpace == null)
            {
                return;
            }

            // Sample colArea addedSpace value

            float colAreaAddable = 2.0f * theRoom.TargetDenserFillSpacing;
            var updatedAddedSpace = 2.0f * sampler.SampleFloat(ActionSettingSampleTwoSimulationBlockTwoColdWalls.ColdAreaAddedSpace) - 1;
            if (updatedAddedSpace < 0.0f)
            {
                colAreaAddable = theRoom.TargetDenserFillSpacing;
            }

            addedColdAreaSize = updatedAddedSpace * colAreaAddable;
            var roundedStepNumber = (int)((theRoom.ColdAreaSize + addedColdAreaSize) / (theRoom.TargetDenserFillSpacing));

            var adjuster = theRoom.ColdAreaSize + addedColdAreaSize - ((roundedStepNumber) * theRoom.TargetDenserFillSpacing);
            if (roundedStepNumber % 2 == 0)
            {
                adjuster += theRoom.TargetDenserFillSpacing;
            }

            addedColdAreaSize -= (adjuster - 2.0f);

            // Fetched once before the loop, since both sub-spaces read the same list.
            var coldWallCorners = theRoom.GetWorldColdWallCornersList();


            splitSpaces = curSpace.GetColdWallSubSpaces(addedColdAreaSize);
            for (int subSpaceIndex = splitSpaces.Count - 1; subSpaceIndex >= 0; subSpaceIndex--)
            {
                if (splitSpaces[subSpaceIndex] != null)
                {
                    splitSpaces[subSpaceIndex].Type = ObjectType.Material;
                    if (splitSpaces[subSpaceIndex].Parent == null)
                    {

                        theRoom.AddChild(splitSpaces[subSpaceIndex]);
                    }



                    // PatternType of new simulation block

                    var boundingRect = splitSpaces[subSpaceIndex].Geometry.Polygon.GetBoundingRect();
                    var pointMin = boundingRect.min;
                    var pointMax = boundingRect.max;
                    var P = new Vector3(pointMin.X, pointMax.Y, 0.0);
                    var Q = new Vector3(pointMax.X, pointMin.Y, 0.0);

                    double firstBase = pointMax.X - pointMin.X;
                    double secondBase = pointMax.Y - pointMin.Y;

                    bool checkClosedPolylineFlag = (subSpaceIndex == 1);
                    float fillSpacingH;
                    float fillSpacingV;
                    int updatedSimulationBlockRotation;
                    ActionSettingSampleTwoSimulationBlockTwoColdWalls rotationActionType;
                    double angDegree90 = 90.0f;
                    Vector3 position;
                    position = new Vector3();
                    float fillSpacing = subSpaceIndex == 0 ? theRoom.TargetFillSpacing : theRoom.TargetDenserFillSpacing;
                    bool dynamicFillSpacingFlag = true;
                    if (checkClosedPolylineFlag)
                    {
                        dynamicFillSpacingFlag = false;
                    }

                    var isReversedFill = false;
                    float angDegree = 0.0f;


                    if (coldWallCorners.Count > 2 && checkClosedPolylineFlag)
                    {
                        updatedSimulationBlockRotation = sampler.SampleInteger(ActionSettingSampleTwoSimulationBlockTwoColdWalls.Rotation2);
                        rotationActionType = ActionSettingSampleTwoSimulationBlockTwoColdWalls.Rotation2;

                        var distances = new List<double>(Enumerable.Repeat(double.MaxValue, coldWallCorners.Count));
                        var idxes = new List<int>(Enumerable.Repeat(0, coldWallCorners.Count));

                        var originalPoints = (splitSpaces[subSpaceIndex].GetWorldPoints());

                        for (int idxOriginalPoints = 0; idxOriginalPoints < originalPoints.Count; idxOriginalPoints++)
                        {

                            for (int i = 0; i < distances.Count; i++)
                            {
                                var cornerPoint = coldWallCorners[i];
                                var distance = cornerPoint.DistanceTo(originalPoints[idxOriginalPoints]);
                                if (distance < distances[i])
                                {
                                    idxes[i] = idxOriginalPoints;
                                    distances[i] = distance;
                                }
                            }
                        }

                        var A = originalPoints[idxes[0]];
                        var B = originalPoints[idxes[1]];
                        var C = originalPoints[idxes[2]];

                        var envPoints = (theRoom.GetWorldPoints()).Distinct().ToList();
                        var envCentroid = new Vector3(0, 0, 0);
                        foreach (var p in envPoints)
                        {
                            envCentroid += p;
                        }
                        envCentroid *= 1.0 / envPoints.Count;


                        var envDistances = new List<double>();
                        var envADist = double.MaxValue;

                        foreach (var p in envPoints)
                        {
                            var dist = p.DistanceTo(envCentroid);
                            if (p.DistanceTo(B) < 0.01)
                            {
                                envADist = dist;
                                continue;
                            }

                            envDistances.Add(dist);
                        }

                        var envMinDist = envDistances.Min();

                        bool needToFlip = false;
                        if (envMinDist - envADist >= fillSpacing * 2.0f)
                        {
                            needToFlip = true;
                        }

                        var v0 = B - A;
                        v0.Normalize();
                        var v1 = C - B;
                        v1.Normalize();

                        if (v0.CrossProduct(v1).Z > 0.9)
                        {
                            var temp = C;
                            C = A;
                            A = temp;
                            v0 = B - A;
                            v0.Normalize();
                            v1 = C - B;
                            v1.Normalize();
                        }

                        isReversedFill = sampler.SampleBoolean(ActionSettingSampleTwoSimulationBlockTwoColdWalls.ReverseDirectionInColdArea);

                        firstBase = ((theRoom).ColdAreaSize + addedColdAreaSize);

                        if (needToFlip)
                        {
                            A = A - v1 * firstBase;
                            B = B - v1 * firstBase;
                            C = C - v1 * firstBase;

                        }

                        angDegree90 = 90.0 - v0.AngleTo(v1) * (180 / System.Math.PI);


                        // The inverted nested transformation is applied here and the forward one
                        // after the branch, so for this case the two mappings cancel and the block
                        // is positioned at A.
                        var roomWorldTransform = splitSpaces[subSpaceIndex].GetNestedRigidTransformation();
                        roomWorldTransform.Invert();
                        roomWorldTransform.TransformPoint(ref A, ref position);

                        if (needToFlip)
                        {
                            fillSpacingH = (float)B.DistanceTo(A);
                            fillSpacingV = (float)C.DistanceTo(B);
                        }
                        else
                        {
                            fillSpacingH = (float)(B.DistanceTo(A) - firstBase);
                            fillSpacingV = (float)(C.DistanceTo(B) - firstBase);
                        }


                        // With a longer first leg the sampled rotation is used as is; otherwise
                        // the corner correction is subtracted, so a sampled 90 with angDegree90 of
                        // 10 gives 80.
                        if (fillSpacingH > fillSpacingV)
                        {
                            angDegree = sampler.GetIndexedSampleValue(rotationActionType, updatedSimulationBlockRotation);
                        }
                        else
                        {
                            angDegree = (float)(sampler.GetIndexedSampleValue(rotationActionType, updatedSimulationBlockRotation) - angDegree90);
                        }
                    }
                    else
                    {
                        double offset = 0.0;
                        double hOffsetLimit = 2.0f * fillSpacing;

                        var colActionType = ActionSettingSampleTwoSimulationBlockTwoColdWalls.HorizontalMove1;

                        updatedSimulationBlockRotation = sampler.SampleInteger(ActionSettingSampleTwoSimulationBlockTwoColdWalls.Rotation1);
                        rotationActionType = ActionSettingSampleTwoSimulationBlockTwoColdWalls.Rotation1;

                        if (updatedSimulationBlockRotation == 0)
                        {
                            position = new LineSegment3(pointMin, Q).ClosestPointTo(P, true);
                            var specificHorizontalMove = (sampler.SampleFloat(colActionType) * 2.0f - 1.0f);
                            offset += specificHorizontalMove * hOffsetLimit;
                            position.X += offset;
                        }
                        else if (updatedSimulationBlockRotation == 1)
                        {
                            position = new LineSegment3(Q, pointMax).ClosestPointTo(pointMin, true);
                            var specificHorizontalMove = (sampler.SampleFloat(colActionType) * 2.0f - 1.0f);
                            offset += specificHorizontalMove * hOffsetLimit;
                            position.Y += offset;

                            double temp = secondBase;
                            secondBase = firstBase;
                            firstBase = temp;

                        }
                        else if (updatedSimulationBlockRotation == 2)
                        {
                            position = new LineSegment3(pointMax, P).ClosestPointTo(Q, true);
                            var specificHorizontalMove = (sampler.SampleFloat(colActionType) * 2.0f - 1.0f);
                            offset += specificHorizontalMove * hOffsetLimit;
                            position.X += offset;
                        }
                        else if (updatedSimulationBlockRotation == 3)
                        {
                            position = new LineSegment3(P, pointMin).ClosestPointTo(pointMax, true);
                            var specificHorizontalMove = (sampler.SampleFloat(colActionType) * 2.0f - 1.0f);
                            offset += specificHorizontalMove * hOffsetLimit;
                            position.Y += offset;

                            double temp = secondBase;
                            secondBase = firstBase;
                            firstBase = temp;
                        }

                        var firstRotioRadio = sampler.SampleFloat(ActionSettingSampleTwoSimulationBlockTwoColdWalls.BendPoint1) * 2.0f - 1.0f;
                        if (firstRotioRadio < 0)
                        {
                            firstRotioRadio++;
                        }

                        float firstLength = firstRotioRadio * (float)secondBase;

                        firstBase += hOffsetLimit;
                        secondBase += hOffsetLimit;

                        fillSpacingH = firstLength;
                        fillSpacingV = (float)secondBase - firstLength;

                        angDegree = sampler.GetIndexedSampleValue(rotationActionType, updatedSimulationBlockRotation);
                    }

                    Vector3 localPosition = new Vector3();
                    RigidTransformation3 worldToRoom = splitSpaces[subSpaceIndex].GetNestedRigidTransformation();
                    worldToRoom.TransformPoint(ref position, ref localPosition);
                    var newSimulationBlock = new SimulationBlock();

                    newSimulationBlock.FlagEnable = true;
                    newSimulationBlock.Position.SetByWorldValue(localPosition);
                    newSimulationBlock.Size = new Double3(firstBase, secondBase, 0.0);
                    newSimulationBlock.Rotation = angDegree + GetAbsRoomRotation();
                    newSimulationBlock.PatternOptions.FirstLength = fillSpacingH;
                    newSimulationBlock.PatternOptions.SecondLength = fillSpacingV;
                    newSimulationBlock.PatternOptions.Width = (float)firstBase;
                    newSimulationBlock.PatternOptions.FillSpacing = fillSpacing;
                    newSimulationBlock.PatternOptions.CollisionDistance = theRoom.TargetFillSpacing;
                    newSimulationBlock.PatternOptions.GenerationAngleDegrees = (float)angDegree90;
                    newSimulationBlock.PatternOptions.ReverseFillDirection = isReversedFill;
                    newSimulationBlock.PatternOptions.DynamicFillSpacing = dynamicFillSpacingFlag;

                    // disable, if the filled area can not cover the space


                    if (!newSimulationBlock.FlagEnable)
                    {
                        newSimulationBlock.FlagValidBoundary = true;
                    }
                    
                    _patternRouter.UpdatePattern(newSimulationBlock, new List<Space>() { splitSpaces[subSpaceIndex] }, GetObjectsCollisionAreaPoints(), theRoom.GetWorldPoints());

                    if (newSimulationBlock.FlagEnable && newSimulationBlock.FlagValidBoundary)
                    {
                        newSimulationBlock.ConnectionPoint.IsValid = true;

                        newSimulationBlock.ConnectionPoint.Size = new Double3(newSimulationBlock.PatternOptions.FillSpacing,
                            newSimulationBlock.PatternOptions.FillSpacing,
                            newSimulationBlock.PatternOptions.FillSpacing);


                        var localConnectPoints = new List<List<Vector3>>() { newSimulationBlock.PatternFilledAreaAsWorldCoords().Distinct().ToList() };

                        var nonSimulationBlockObstacles = new List<PolyLine3>();
                        foreach (var o in obstacles)
                        {
                            PolyLine3 pl = new PolyLine3(o.GetWorldPolygon().GetPoints(), true);
                            nonSimulationBlockObstacles.Add(pl);
                        }

                        var creatableConnectionPoint = false;
                        if (localConnectPoints.Count > 0)
                        {
                            var cornerPoints = GetCornerPoints(newSimulationBlock);
                            if (splitSpaces.Count == 1 && cornerPoints.Count > 0)
                            {
                                newSimulationBlock.ConnectionPointPosition = cornerPoints[0];
                                creatableConnectionPoint = true;
                            }
                            else
                            {
                                var dualCornerPoints = GetDualCornerPoints(newSimulationBlock, _moveConnectionDistanceFromWall,
                                    theRoom.GetWorldPoints(), localConnectPoints, nonSimulationBlockObstacles);


                                if (dualCornerPoints.Count > 0)
                                {
                                    var cornerPointsIndex = sampler.SampleInteger(ActionSettingSampleTwoSimulationBlockTwoColdWalls.ConnectionPointIdx);

                                    var connectionPoint = dualCornerPoints[cornerPointsIndex];
                                    newSimulationBlock.ConnectionPointPosition = connectionPoint;
                                    creatableConnectionPoint = true;
                                }
                            }


                        }


                        if (!creatableConnectionPoint)
                        {
                            newSimulationBlock.ConnectionPointPosition = new Vector3();
                            newSimulationBlock.ConnectionPoint.IsValid = false;
                        }

                        newSimulationBlock.AddChild(newSimulationBlock.ConnectionPoint);
                    }

                    theRoom.AddChild(newSimulationBlock);

                    AddSimulationBlock(subSpaceIndex, newSimulationBlock);
                }
            }
            UpdateTreeStructure(curSpace, -1);
        }

        /// <summary>
        /// Rebuilds the split layout from scratch. Existing sub-spaces and their blocks are
        /// detached, and lines, tree, list and mapping are cleared. One room-wide space is set up
        /// with a block 1.5 times its box, and one sampled line may split a sampled space, with the
        /// pieces and their blocks replacing it at the end of the lists. Each space then gets a
        /// block with a sampled direction, fill spacing and connection point, which is routed and
        /// registered under its list index before the tree is rebuilt.
        /// </summary>
        public void SampleAction(IActionSampler<ActionSettingCompleteSplitLines, ActionType> sampler, int step)
        {


            var simulationBlocks = new List<SimulationBlock>();
            for (int i = 0; i < splitSpaces.Count; i++)
            {
                theRoom.RemoveChild(splitSpaces[i]);

                // Every index from 0 to Count - 1 needs an entry in spaceToSimulationBlock, or the
                // indexer throws KeyNotFoundException.
                var simBlock = simulationBlockTree.GetNodeFrom(spaceToSimulationBlock[i]);
                if (simBlock != null)
                {
                    theRoom.RemoveChild(simBlock);
                }
            }


            splitingLines.Clear();
            simulationBlockTree.Clear();


            splitSpaces.Clear();
            spaceToSimulationBlock.Clear();
            splitSpaces.Add(new Space());
            splitSpaces.Last().CopyFrom(theRoom);
            splitSpaces.Last().Type = ObjectType.Material;


            var (min, max) = splitSpaces.Last().GetWorldPolygon().GetBoundingRect();
            simulationBlocks.Add(new SimulationBlock(true,
                new Vector3((min.X + max.X) / 2.0, (min.Y + max.Y) / 2.0, (min.Z + max.Z) / 2.0),
                (max - min) * 1.5,
                (float)theRoom.Rotation,
                new float[4] { 0.0f, 0.0f, 0.0f, 0.0f },
                Display.Enums.Direction.Top,
                theRoom.TargetFillSpacing,
                0.0f, 0.0f, 0.0f, 0.0f, 0.0f, false));

            // splitCnt fixes the loop at one split per call.
            int splitCnt = 1;
            for (int i = 0; i < splitCnt; i++)
            {
                var moveX = sampler.SampleFloat(ActionSettingCompleteSplitLines.LinePointX);
                var moveY = sampler.SampleFloat(ActionSettingCompleteSplitLines.LinePointY);


                var updatedSingleSplitLineRotation = sampler.SampleInteger(ActionSettingCompleteSplitLines.LineRotation);
                var singleSplitLineRotation = sampler.GetIndexedSampleValue(ActionSettingCompleteSplitLines.LineRotation, updatedSingleSplitLineRotation);

                var splitLine = SampleSplittingLine(moveX, moveY, singleSplitLineRotation);

                int subSpaceIndex = sampler.SampleInteger(ActionSettingCompleteSplitLines.SelectedSpace, splitSpaces.Count);

                // A sampled index of -1, or a line whose rotation minus the room's absolute
                // rotation is negative, leaves the single room-wide space and its block unsplit.
                if (subSpaceIndex != -1 && splitLine.Rotation - GetAbsRoomRotation() >= 0)
                {

                    var newSplitSpaces = SplitSelectedSpaceGivenLine(splitSpaces[subSpaceIndex], splitLine);

                    var curSimulationBlocks = GetSimulationBlocks(newSplitSpaces, splitLine);

                    // The two lists are kept parallel: the chosen entry is removed from both, and
                    // the new pieces and their blocks are appended to both in the same order.
                    if (subSpaceIndex < simulationBlocks.Count)
                    {
                        simulationBlocks.RemoveAt(subSpaceIndex);
                    }

                    if (subSpaceIndex < splitSpaces.Count)
                    {
                        splitSpaces.RemoveAt(subSpaceIndex);
                    }

                    splitSpaces.AddRange(newSplitSpaces);
                    simulationBlocks.AddRange(curSimulationBlocks);
                }
            }


            // For each space, fresh values are sampled for its block and the block is routed with
            // the blocks registered so far as collision areas. It is then registered under index
            // i.
            for (int i = 0; i < splitSpaces.Count; i++)
            {
                theRoom.AddChild(splitSpaces[i]);

                var curSimulationBlockDirection = (Display.Enums.Direction)(ushort)sampler.SampleInteger(ActionSettingCompleteSplitLines.PatternDirection);

                var curSimulationBlockFillSpacing = sampler.SampleBoolean(ActionSettingCompleteSplitLines.FillSpacing) ?
                    theRoom.TargetFillSpacing : theRoom.TargetDenserFillSpacing;


                simulationBlocks[i].PatternOptions.PatternDirection = curSimulationBlockDirection;
                simulationBlocks[i].PatternOptions.FillSpacing = curSimulationBlockFillSpacing;

                simulationBlocks[i].ConnectionPointPosition = sampler.SampleCustom2(ActionSettingCompleteSplitLines.ConnectionPointX, 
                                                                            ActionSettingCompleteSplitLines.ConnectionPointY, 
                                                                            splitSpaces[i].GetRandomPoint);
                theRoom.AddChild(simulationBlocks[i]);

                _patternRouter.UpdatePattern(simulationBlocks[i], new List<Space>(){splitSpaces[i]}, GetObjectsCollisionAreaPoints(), theRoom.GetWorldPoints());

                AddSimulationBlock(i, simulationBlocks[i]);
            }

            UpdateTreeStructure(theRoom, -1);
        }

        /// <summary>
        /// Makes this environment a copy of other, which must be an Environment or the cast throws
        /// InvalidCastException. Settings, room and cloned controls are copied, and obstacles are
        /// reused or created by position and filled. Then either Reset clears all design results,
        /// when flagFillFrozedOnes is true, or lines, tree, sub-spaces, mapping, validity flag,
        /// route and added cold width are copied too.
        /// </summary>
        public void CopyFrom(IEnvironment other, bool flagFillFrozedOnes)
        {
            var otherEnv = (Environment)other;
            // first copy control (may be different from MCTSTreeNode's control!!)
            // necessary, since mutations are applied to control and not the environment
            Id = otherEnv.Id;
            // distanceTolerance is copied because the tree's Add and Rewire calls receive it.
            distanceTolerance = otherEnv.distanceTolerance;
            MaxControlSteps = otherEnv.MaxControlSteps;
            MaxSimulationBlocks = otherEnv.MaxSimulationBlocks;

            // then fill environment

            theRoom.RemoveChildren();
            // The room's children are removed before the copy; obstacles, sub-spaces and tree
            // nodes are attached again below.
            theRoom.CopyFrom(otherEnv.theRoom);

            // Null controls stay null; present ones are replaced by their Clone results cast back
            // to the interface, and the as cast yields null if Clone returns another type.
            CurrentControl = otherEnv.CurrentControl?.Clone() as IEnvironmentControl;
            CurrentControlNormalized = otherEnv.CurrentControlNormalized?.Clone() as IEnvironmentControl;
            CurrentSamples = otherEnv.CurrentSamples?.Clone() as IEnvironmentSamples;
            CurrentControlCost = otherEnv.CurrentControlCost?.Clone() as IEnvironmentControlCost;

            //obstacles
            if (obstacles.Count > otherEnv.obstacles.Count)
            {
                // Surplus obstacles are dropped from the end. Existing instances are reused by
                // position and missing ones are created with a null argument, and each is attached
                // to the room before being filled from the other's obstacle.
                obstacles = obstacles.Take(otherEnv.obstacles.Count).ToList();
            }

            for (int i = 0; i < otherEnv.obstacles.Count; i++)
            {
                if (i >= obstacles.Count)
                {
                    obstacles.Add(new Obstacle(null));
                }

                theRoom.AddChild(obstacles[i]);
                obstacles[i].CopyFrom(otherEnv.obstacles[i]);
            }

            // With the flag set, Reset keeps the room and obstacles but drops lines, tree,
            // sub-spaces, mapping and route, so the copy has no design. Otherwise those are
            // copied, with the lines going into a new list, so later additions or removals in one
            // environment do not show in the other's list.
            if (flagFillFrozedOnes)
            {
                Reset();
            }
            else
            {
                // splitingLines
                splitingLines = otherEnv.splitingLines.ToList();

                // simulationBlockTree
                simulationBlockTree.Copy(theRoom, otherEnv.simulationBlockTree);


                // splitSpaces
                if (splitSpaces.Count > otherEnv.splitSpaces.Count)
                {
                    splitSpaces = splitSpaces.Take(otherEnv.splitSpaces.Count).ToList();
                }

                for (int i = 0; i < otherEnv.splitSpaces.Count; i++)
                {
                    // A null entry in the other list stays null here, and the list grows if
                    // needed, so indexes keep matching the copied mapping.
                    if (otherEnv.splitSpaces[i] == null)
                    {
                        if (i >= splitSpaces.Count)
                        {
                            splitSpaces.Add(null);
                        }

                        splitSpaces[i] = null;
                        continue;
                    }

                    if (i >= splitSpaces.Count)
                    {
                        splitSpaces.Add(new Space());
                    }

                    // Each non-null entry gets a Space, even where a previous null sat, and each
                    // is attached before being filled.
                    if (splitSpaces[i] == null)
                    {
                        splitSpaces[i] = new Space();
                    }


                    if (splitSpaces[i] != null)
                    {
                        theRoom.AddChild(splitSpaces[i]);
                        splitSpaces[i].CopyFrom(otherEnv.splitSpaces[i]);
                    }



                }

                // Rebuilt from the other's pairs, so the two dictionaries are separate objects.
                spaceToSimulationBlock.Clear();
                foreach (var pair in otherEnv.spaceToSimulationBlock)
                {
                    spaceToSimulationBlock.Add(pair.Key, pair.Value);
                }


                IsSolutionValid = otherEnv.IsSolutionValid;

                // A new list of the other's points, so replacing entries in one route does not
                // change the other.
                FinalUFHRoute = otherEnv.FinalUFHRoute.ToList();

                addedColdAreaSize = otherEnv.addedColdAreaSize;
            }
        }

        /// reset all result components
        public void Reset()
        {
            // Clears all design results but keeps the room and the obstacles. Each obstacle is
            // snapshotted, attached to the room and then restored from the snapshot, so it ends up
            // attached with the values it had before, as far as CopyFrom copies them. Id, settings
            // and control objects are not touched.
            theRoom.RemoveChildren();

            // adding back zero control obstacles

            for (int i = 0; i < obstacles.Count; i++)
            {
                Obstacle o1 = new Obstacle(null); //prev env
                o1.CopyFrom(obstacles[i]);
                theRoom.AddChild(obstacles[i]);
                obstacles[i].CopyFrom(o1);

            }


            splitingLines.Clear();
            simulationBlockTree.Clear();

            splitSpaces.Clear();
            spaceToSimulationBlock.Clear();

            IsSolutionValid = true;
            FinalUFHRoute = new List<BelviLix.AutoDesign.Math.Models.Vector3>();

            addedColdAreaSize = 0.0f;
        }

        /// <summary>
        /// Compares settings, room, obstacles, lines, tree, sub-spaces, mapping, validity flag and
        /// route in that order, returning false at the first difference. Lists are compared
        /// pairwise by position, so the same items in another order count as unequal. Id, controls,
        /// distanceTolerance and addedColdAreaSize are not compared, and other must be an
        /// Environment or the cast throws.
        /// </summary>
        public bool IsEqual(IEnvironment other)
        {
            var otherEnv = (Environment)other;

            if (MaxControlSteps != otherEnv.MaxControlSteps)
            {
                return false;
            }

            if (MaxSimulationBlocks != otherEnv.MaxSimulationBlocks)
            {
                return false;
            }

            // theRoom
            if (!theRoom.Equals(otherEnv.theRoom))
            {
                return false;
            }


            // obstacles
            if (obstacles.Count != otherEnv.obstacles.Count)
            {
                return false;
            }

            for (int i = 0; i < otherEnv.obstacles.Count; i++)
            {
                if (!obstacles[i].Equals(otherEnv.obstacles[i]))
                {
                    return false;
                }
            }

            // splittingLines
            if (splitingLines.Count != otherEnv.splitingLines.Count)
            {
                return false;
            }

            for (int i = 0; i < otherEnv.splitingLines.Count; i++)
            {
                if (!splitingLines[i].Equals(otherEnv.splitingLines[i]))
                {
                    return false;
                }
            }

            // simulationBlockTree
            if (!simulationBlockTree.Equals(otherEnv.simulationBlockTree))
            {
                return false;
            }

            // splitSpaces
            if (splitSpaces.Count != otherEnv.splitSpaces.Count)
            {
                return false;
            }

            for (int i = 0; i < otherEnv.splitSpaces.Count; i++)
            {
                // A null split space is equal only to another null entry.
                if (!object.Equals(splitSpaces[i], otherEnv.splitSpaces[i]))
                {
                    return false;
                }
            }

            // spaceToSimulationBlock
            if (spaceToSimulationBlock.Count != otherEnv.spaceToSimulationBlock.Count)
            {
                return false;
            }

            // After the counts match, every key of the other dictionary must exist here with the
            // same value, which makes the two maps equal.
            foreach (var pair in otherEnv.spaceToSimulationBlock)
            {
                if (!spaceToSimulationBlock.ContainsKey(pair.Key))
                {
                    return false;
                }

                if (spaceToSimulationBlock[pair.Key] != pair.Value)
                {
                    return false;
                }
            }

            if (IsSolutionValid != otherEnv.IsSolutionValid)
            {
                return false;
            }

            // SequenceEqual compares the points in order using Vector3's equality.
            if (!FinalUFHRoute.SequenceEqual(otherEnv.FinalUFHRoute))
            {
                return false;
            }


            return true;
        }

        /// <summary>
        /// The clone shares this environment's Id and gets its own pattern router from the
        /// constructor; everything else comes from CopyFrom with the given flag.
        /// </summary>
        public IEnvironment Clone(bool flagFillFrozedOnes)
        {
            var clone = new Environment(Id);

            clone.CopyFrom(this, flagFillFrozedOnes);

            return clone;
        }

        /// <summary>
        /// Starts a design with a single sub-space copied from room and one block centred on its
        /// bounding box at 1.5 times its size, routed against all sub-spaces. A routed block that
        /// is valid gets its connection point at the room's entry in local coordinates. The block
        /// is registered under sub-space 0 and the tree is rebuilt. Rotation and attachment use
        /// theRoom, while spacing and entry come from the room argument.
        /// </summary>
        private void InitialSimulationBlockTreeFrom(Space room)
        {
            splitSpaces.Add(new Space());
            splitSpaces.Last().CopyFrom(room);
            splitSpaces.Last().Type = ObjectType.Material;
            theRoom.AddChild(splitSpaces.Last());


            var (min, max) = splitSpaces.Last().GetWorldPolygon().GetBoundingRect();

            var simBlock = new SimulationBlock(true,
                new Vector3((min.X + max.X) / 2.0, (min.Y + max.Y) / 2.0, (min.Z + max.Z) / 2.0),
                (max - min) * 1.5,
                (float)theRoom.Rotation,
                new float[4] { 0.0f, 0.0f, 0.0f, 0.0f },
                Display.Enums.Direction.Top,
                room.TargetFillSpacing,
                0.0f, 0.0f, 0.0f, 0.0f, 0.0f, false
                );

            theRoom.AddChild(simBlock);
            _patternRouter.UpdatePattern(simBlock, splitSpaces, GetObjectsCollisionAreaPoints(), theRoom.GetWorldPoints());


            if (simBlock.FlagEnable && simBlock.FlagValidBoundary)
            {

                simBlock.ConnectionPoint.IsValid = true;

                simBlock.ConnectionPoint.Size = new Double3(simBlock.PatternOptions.FillSpacing,
                    simBlock.PatternOptions.FillSpacing,
                    simBlock.PatternOptions.FillSpacing);

                var connectionPointPosition =
                    new Vector3(room.EntryPoint.LocalValue.X, room.EntryPoint.LocalValue.Y, room.EntryPoint.LocalValue.Z);

                simBlock.ConnectionPointPosition = connectionPointPosition;
            }

            AddSimulationBlock(0, simBlock);
            UpdateTreeStructure(room, -1);

        }
        
        public float[] GetFeature()
        {
            return _featureExtractionService.GetRoomFeatures(theRoom, obstacles);
        }

        /// <summary>
        /// Blends linearly from p0 at t0 = 0 to p1 at t0 = 1; p0 (0,0,0), p1 (10,20,0) and t0 0.25
        /// give (2.5,5,0).
        /// </summary>
        private static Vector3 GetInterPolatedPoint(Vector3 p0, Vector3 p1, double t0)
        {
            return new Vector3(p0.X * (1.0 - t0) + p1.X * t0,
                                p0.Y * (1.0 - t0) + p1.Y * t0,
                                p0.Z * (1.0 - t0) + p1.Z * t0);
        }

        /// <summary>
        /// For each outline, the edge nearest the connection point replaces that outline's fill
        /// spacing when its length lies strictly between the spacing and three times it, and the
        /// larger of the two results is returned. Spacing 100 with a 250 edge gives 250; spacing
        /// 150 with a 500 edge stays 150, since 500 is not under 450; the result is 250.
        /// </summary>
        private static double getSpacingFromTwoDynamicPolylines(PolyLine3 a, PolyLine3 b, Vector3 connectionPointPosition,
                                                                double fillSpacingA, double fillSpacingB)
        {
            double spacingA = fillSpacingA;
            double spacingB = fillSpacingB;

            var edgeIndexA = a.ClosestPointAndEdge(connectionPointPosition).Item2;
            var edgeIndexB = b.ClosestPointAndEdge(connectionPointPosition).Item2;

            var edgeSpacingA = a.Edges[edgeIndexA].Length();
            var edgeSpacingB = b.Edges[edgeIndexB].Length();

            if (edgeSpacingA > fillSpacingA && edgeSpacingA < fillSpacingA * 3)
            {
                spacingA = edgeSpacingA;
            }

            if (edgeSpacingB > fillSpacingB && edgeSpacingB < fillSpacingB * 3)
            {
                spacingB = edgeSpacingB;
            }

            return System.Math.Max(spacingA, spacingB);
        }

        /// <summary>
        /// Folds the routes of all tree nodes into one closed outline. No nodes give an empty list,
        /// and one node gives its route in world coordinates. With more nodes, each route becomes a
        /// closed polyline, and a node whose children are all merged is merged into its parent at
        /// its connection point, one node per outer pass. The result is the edge start points of
        /// the polyline of a parentless node that has edges.
        /// </summary>
        private List<Vector3> SimplifiedPolygonMerge(OptimalTree tree, double spacing)
        {
            var finalPolygon = new List<Vector3>();

            var N = tree.GetNodeCount();

            if (N == 0)
            {
                return finalPolygon;
            }

            if (N == 1)
            {
                var node = tree.GetNodeFrom(0);
                var localPath = node.Pattern.Route.Distinct().ToList();
                var globalPath = new List<Vector3>();

                node.TransformToWorldCoords(localPath, globalPath);

                return globalPath;
            }

            if (N > 1)
            {
                var polyline3Paths = new List<PolyLine3>();

                for (int i = 0; i < N; i++)
                {
                    var node = tree.GetNodeFrom(i);
                    var localPath = node.Pattern.Route.Distinct().ToList();
                    var globalPath = new List<Vector3>();
                    node.TransformToWorldCoords(localPath, globalPath);

                    var polyLine3 = new PolyLine3(globalPath, true);

                    polyline3Paths.Add(polyLine3);
                }

                var mergedNodeIndexList = new Dictionary<int, bool>();


                for (int i = 0; i < N; i++)
                {
                    mergedNodeIndexList.Add(i, true);
                }


                // Each outer pass merges at most one node, because the inner loop stops after the
                // first merge, so N passes allow up to N merges.
                for (int i = 0; i < N; i++)
                {
                    for (int j = 0; j < N; j++)
                    {
                        var idx = j;

                        if (mergedNodeIndexList.ContainsKey(idx))
                        {
                            var sb = tree.GetNodeFrom(idx);
                            var childrenIdxList = sb.ChildrenNodeIndices;
                            var isLeaf = true;
                            // A node with any unmerged child is skipped in this pass; only nodes
                            // whose children are all merged are treated as leaves.
                            foreach (var childIdx in childrenIdxList)
                            {
                                if (mergedNodeIndexList.ContainsKey(childIdx))
                                {
                                    idx = childIdx;
                                    isLeaf = false;
                                    break;
                                }
                            }

                            if (isLeaf)
                            {
                                var parentIdx = sb.ParentNodeIndex;
                                var parentSb = tree.GetNodeFrom(parentIdx);
                                if (parentSb != null)
                                {
                                    // A node whose route has three or fewer edges is neither
                                    // merged nor marked, so it stays in the set and the inner loop
                                    // moves on.
                                    if (polyline3Paths[idx].Edges.Count > 3)
                                    {
                                        // A leaf with an invalid connection point is still marked
                                        // as merged, so its route is left out of the parent's
                                        // polyline.
                                        if (sb.ConnectionPoint.IsValid)
                                        {

                                            var connectPoint = sb.ConnectionPointPosition;

                                            var sbFillSpacing = tree.GetNodeFrom(idx).PatternOptions.FillSpacing;
                                            var parentFillSpacing = tree.GetNodeFrom(parentIdx).PatternOptions.FillSpacing;

                                            var spacing = getSpacingFromTwoDynamicPolylines(polyline3Paths[idx],
                                                                                            polyline3Paths[parentIdx],
                                                                                            connectPoint,
                                                                                            sbFillSpacing,
                                                                                            parentFillSpacing);

                                            var mergedPoly = polyline3Paths[idx].MergeTwoClosedPolylines(polyline3Paths[parentIdx],
                                                                                                            connectPoint,
                                                                                                            spacing,
                                                                                                            33);

                                            // The merge result replaces the parent's polyline only
                                            // if it has more than three edges; otherwise the
                                            // parent keeps its polyline and the child's route is
                                            // dropped.
                                            if (mergedPoly.Edges.Count > 3)
                                            {
                                                polyline3Paths[parentIdx] = mergedPoly;
                                            }
                                        }


                                        mergedNodeIndexList.Remove(idx);

                                        break;
                                    }
                                }
                            }
                        }
                    }
                }



                // If several nodes have no parent, the last one with edges supplies the result.
                // Only edge start points are returned, so the closing point is not repeated.
                var originallyMergedList = new List<Vector3>();
                for (int i = 0; i < N; i++)
                {
                    var node = tree.GetNodeFrom(i);

                    if (node.ParentNodeIndex == -1 && polyline3Paths[i].Edges.Count > 0)
                    {
                        originallyMergedList = polyline3Paths[i].Edges.Select(e => e.StartPoint).ToList();
                    }
                }

                return originallyMergedList;
            }


            return finalPolygon;
        }

        /// <summary>
        /// Projects the entry point onto the room outline and compares it with the cold-wall split
        /// taken with no added width. A null first sub-space counts as in the cold area. With both
        /// sub-spaces present, the entry is in it when it lies closer to sub-space 1 than to
        /// sub-space 0, and a null second sub-space gives false. The split must return at least two
        /// entries when the first is non-null.
        /// </summary>
        public bool entryPointIsInColdArea()
        {
            var entryPoint = theRoom.EntryPoint.GetWorldDoubleArray();

            BelviLix.AutoDesign.Math.Models.Vector3 P = new BelviLix.AutoDesign.Math.Models.Vector3(entryPoint[0], entryPoint[1], entryPoint[2]);


            P = (new PolyLine3(theRoom.GetWorldPoints().Distinct().ToList(), true)).ClosestPoint(P);


            var coldSubSpaces = theRoom.GetColdWallSubSpaces(0.0f);


            bool isInColdArea = false;

            if (coldSubSpaces[0] == null)
            {
                isInColdArea = true;
            }
            else if (coldSubSpaces[0] != null && coldSubSpaces[1] != null)
            {
                var coldPoly3D = coldSubSpaces[0].GetWorldPolygon().ToPolygon3D();

                var closestPoint = coldPoly3D.ClosestPoint(P);

                var dist0 = closestPoint.DistanceTo(P);

                var convPoly3D = coldSubSpaces[1].GetWorldPolygon().ToPolygon3D();

                var convClosestPoint = convPoly3D.ClosestPoint(P);

                var dist1 = convClosestPoint.DistanceTo(P);


                if (dist1 < dist0)
                {
                    isInColdArea = true;
                }
            }


            return isInColdArea;
        }

        /// <summary>
        /// Measures how far the entry lies from the nearest given corner along the room outline,
        /// and how far along finalRoute that corner lies. The entry and corners are projected onto
        /// the outline, and the first corner is the one with the shortest way round. The second
        /// corner is picked from the ends of the first returned segment. The route without its
        /// first and last point is split at the entry, walked to both corners, and checked for
        /// whether walking backwards is closer.
        /// </summary>
        public (bool, double, double, double, double, double) getDistanceToColdWallCorner(
            List<BelviLix.AutoDesign.Math.Models.Vector3> finalRoute,
            bool alsoCalculateReverseDirection, List<BelviLix.AutoDesign.Math.Models.Vector3> corners)
        {
            var entryPoint = theRoom.EntryPoint.GetWorldDoubleArray();

            BelviLix.AutoDesign.Math.Models.Vector3 P = new BelviLix.AutoDesign.Math.Models.Vector3(entryPoint[0], entryPoint[1], entryPoint[2]);


            var polyLine3 = (new PolyLine3(theRoom.GetWorldPoints().Distinct().ToList(), true));
            P = polyLine3.ClosestPoint(P);

            
            for (int i = 0; i < corners.Count; i++)
            {
                var cornerClosePoint = polyLine3.ClosestPoint(corners[i]);
                // The caller's list is changed: each corner is replaced by its projection onto the
                // outline, and the entry is inserted at the front.
                corners[i] = cornerClosePoint;
            }
            
            corners.Insert(0, P);

            var (closePoints, correspondingToDistances, totalDistance, lineSegments) = polyLine3.ClosestPointsAndDistancesAlongEdges(corners);

            BelviLix.AutoDesign.Math.Models.Vector3 firstClosestPoint = new Vector3();
            double firstMin = double.MaxValue;

            BelviLix.AutoDesign.Math.Models.Vector3 secondClosestPoint = new Vector3();

            for (int i = 1; i < correspondingToDistances.Count; i++)
            {
                double tmpVal = correspondingToDistances[i];
                // An arc position of 0 counts as the full length, so a corner at the outline's
                // start is measured as its end. The shorter way round is used: with length 2000,
                // entry at 300 and a corner at 1900, the gap is min(1600, 400) = 400.
                if (tmpVal == 0) tmpVal = totalDistance;
                var dist1 = System.Math.Abs(tmpVal - correspondingToDistances[0]);
                var dist2 = (totalDistance - dist1);
                var minDist = System.Math.Min(dist1, dist2);

                if (minDist < firstMin)
                {
                    firstMin = minDist;
                    firstClosestPoint = closePoints[i];
                }
            }

            var folowingCorners = new List<BelviLix.AutoDesign.Math.Models.Vector3>()
            {
                firstClosestPoint,
                lineSegments[0].StartPoint,
                lineSegments[0].EndPoint,
            };

            double secondMin = double.MaxValue;

            var folowingCorrespondingDists = polyLine3.ClosestPointsAndDistancesAlongEdges(folowingCorners).Item2;

            for (int i = 1; i < folowingCorrespondingDists.Count; i++)
            {
                var val = folowingCorrespondingDists[i];
                if (val == 0) val = totalDistance;
                var dist1 = System.Math.Abs(val - folowingCorrespondingDists[0]);
                var dist2 = (totalDistance - dist1);
                var minDist = System.Math.Min(dist1, dist2);

                if (minDist < secondMin)
                {
                    secondMin = minDist;
                    secondClosestPoint = folowingCorners[i];
                }
            }

            var dist = firstMin;

            // finalRoute needs at least two points; its first and last points are left out of the
            // closed polyline.
            var localPath = new PolyLine3(finalRoute.GetRange(1, finalRoute.Count - 2), true);

            var result = localPath.ClosestPointAndEdge(P);
            var startPoint = result.Item1;
            var closetIndex = result.Item2;


            // When the nearest edge is the first or last one, it is split in two at the entry's
            // closest point. For the last edge, the piece starting at that point is then moved to
            // the front, so the walk begins at the entry.
            var isStart = closetIndex == 0;
            var isEnd = closetIndex == localPath.Edges.Count() - 1;
            if( isStart || isEnd)
            {
                var edge = localPath.Edges[closetIndex];
                var start = edge.StartPoint;
                var end = edge.EndPoint;
                localPath.Edges.Insert(closetIndex, new LineSegment3( start, startPoint));
                if (isStart)
                {
                    localPath.Edges[1] = new LineSegment3(startPoint, end);
                }
                else if (isEnd)
                {
                    localPath.Edges[localPath.Edges.Count-1] = new LineSegment3(startPoint, end);
                }
            }
            if (isEnd)
            {
                var back = localPath.Edges[localPath.Edges.Count-1];
                localPath.Edges.RemoveAt(localPath.Edges.Count()-1);
                localPath.Edges.Insert(0,back);
            }

            var (distanceToFirstPoint, separation) = CalculatePathDistance(firstClosestPoint,localPath,0);

            var distance = distanceToFirstPoint;
            bool reverseDirBool = false;
            

            if (alsoCalculateReverseDirection)
            {
                double wholeLengthOfPath = 0.0;

                for (int i = 0; i < localPath.Edges.Count; i++)
                {
                    wholeLengthOfPath += localPath.Edges[i].Length();
                }

                // The reverse direction is chosen when the distance from the route's end comes
                // closer to the outline distance than the forward one. With a route of 5000,
                // forward distance 4200 and outline gap 700, forward is off by 3500 and backward
                // 800 is off by 100, so 800 is returned with reverse set.
                var fromStart = System.Math.Abs(distanceToFirstPoint - firstMin);
                var fromEnd = (wholeLengthOfPath - distanceToFirstPoint);

                if (System.Math.Abs(fromEnd - firstMin) < fromStart)
                {
                    distance = fromEnd;
                    reverseDirBool = true;
                }
            }


            // Both second-corner values are measured from the walk's start in the forward
            // direction, whatever the reverse choice.
            var secondCornerStraightDist = P.DistanceTo(secondClosestPoint);
            var secondCornerDist = CalculatePathDistance(secondClosestPoint, localPath, 0).Item1;
            



            return (reverseDirBool, distance, firstMin, separation, secondCornerDist, secondCornerStraightDist);
        }

        /// <summary>
        /// Checks the order in which the route crosses the extrusion of the first cold wall, the
        /// segment from that wall's midpoint to the midpoint of its copy shifted by
        /// addedColdAreaSize, in world coordinates. Each crossing records its distance along the
        /// route and its distance from the wall. Sorted by the second value, the route distances
        /// must strictly increase: crossings at (100, 50), (300, 150) and (250, 250) fail, since
        /// 250 ≤ 300. Fewer than two crossings give true, and the room needs at least one cold wall
        /// and one shifted line.
        /// </summary>
        public bool IsGradIncrease(List<Vector3> finalRoute, Space space, bool isMultipleColdWall)
        {
            var localPath = new PolyLine3(finalRoute, false);

            var edges = localPath.Edges;

            var lengths = edges.Select(edge => edge.Length()).ToList();

            RigidTransformation3 nestedRigidTransformation = theRoom.GetNestedRigidTransformation();

            Vector3 newColWall1Start = new Vector3();
            Vector3 coldWallMidPoint = theRoom.ColdWallList.First().GetMidPoint();
            nestedRigidTransformation.TransformPoint(ref coldWallMidPoint, ref newColWall1Start);

            Vector3 newColWall2Start = new Vector3();
            coldWallMidPoint = theRoom.GetShiftedLines(addedColdAreaSize).First().GetMidPoint();
            nestedRigidTransformation.TransformPoint(ref coldWallMidPoint, ref newColWall2Start);

            LineSegment3 extrudedColdWall = new LineSegment3(newColWall1Start, newColWall2Start); //first cold wall


            var intersectionPoints = new List<(double, double)>();

            Vector3 tempIntersection = new Vector3();
            double seenDistance = 0.0;
            for (int i = 0; i < edges.Count; i++)
            {
                var edge = edges[i];

                if (edge.Intersects(ref extrudedColdWall, ref tempIntersection, 1e-07))
                {
                    // seenDistance holds the route length before this edge, so a crossing's route
                    // distance is that sum plus its distance from the edge's start.
                    var dist = edge.StartPoint.DistanceTo(tempIntersection) + seenDistance;
                    intersectionPoints.Add((dist, tempIntersection.DistanceTo(extrudedColdWall.StartPoint)));
                }

                seenDistance += lengths[i];
            }

            intersectionPoints.Sort((a, b) => a.Item2.CompareTo(b.Item2));

            bool increase = true;

            for (int i = 1; i < intersectionPoints.Count; i++)
            {
                if (intersectionPoints[i].Item1 <= intersectionPoints[i - 1].Item1)
                {
                    increase = false;
                    break;
                }
            }


            return increase;
        }
        
        /// <summary>
        /// Finds the edge nearest targetCorner and sums the lengths of edges from startIndex up to
        /// it, plus the distance from that edge's start to the closest point. With edges of 100,
        /// 200 and 300 and the closest point 50 into edge 2, the result from index 0 is 350. A
        /// startIndex past the nearest edge adds no whole edges, and the second value is the gap
        /// between the corner and the route.
        /// </summary>
        public (double, double) CalculatePathDistance(BelviLix.AutoDesign.Math.Models.Vector3 targetCorner,
                                                        BelviLix.AutoDesign.Math.Models.PolyLine3 patternPolygon, 
                                                        int startIndex)
        {
            var (closestPoint, index) = patternPolygon.ClosestPointAndEdge(targetCorner);

            double seperation = closestPoint.DistanceTo(targetCorner);

            double pathSum = 0.0;

            for (int edgeIndex = startIndex; edgeIndex < index; edgeIndex++)
            {
                pathSum += patternPolygon.Edges[edgeIndex].Length();
            }

            pathSum += patternPolygon.Edges[index].StartPoint.DistanceTo(closestPoint);

            return (pathSum, seperation);
        }

        /// <summary>
        /// Reverses mergedPath in place when some room corner is reached sooner walking from the
        /// end than the soonest corner walking from the start. Each corner is matched to its
        /// nearest path point, taking the first on ties, and the path length before and after that
        /// point is summed per corner. The two minima are then compared: a 1000-long path meeting
        /// corners at 300 and 800 gives 300 forward and 200 backward, so it flips. The same list is
        /// returned, an empty path stays as is, and roomCorners must not be empty.
        /// </summary>
        private List<BelviLix.AutoDesign.Math.Models.Vector3> flipDirectionIfNeeded(List<BelviLix.AutoDesign.Math.Models.Vector3> mergedPath)
        {
            bool needsFlipping = false;

            var roomCorners = theRoom.GetWorldCornersList();

            var entryPoint = theRoom.EntryPoint.GetWorldDoubleArray();
            var entryPointVec = new Vector3(entryPoint[0], entryPoint[1], entryPoint[2]);

            var minDistanceToEntryPoint = roomCorners.Select(c => c.DistanceTo(entryPointVec)).Min();


            if (mergedPath.Count > 0)
            {

                var distancesToCorners = new List<double>();
                var indicesOnPath = new List<int>();

                for (int j = 0; j < mergedPath.Count; j++)
                {
                    var tmpVec = mergedPath[j];

                    for (int i = 0; i < roomCorners.Count; i++)
                    {
                        var dist = tmpVec.DistanceTo(roomCorners[i]);
                        if (i < distancesToCorners.Count)
                        {
                            if (dist < distancesToCorners[i])
                            {
                                distancesToCorners[i] = dist;
                                indicesOnPath[i] = j;
                            }
                        }
                        else
                        {
                            distancesToCorners.Add(dist);
                            indicesOnPath.Add(j);
                        }
                    }
                }


                float pathLength = 0.0f;

                var cornerSeenLength = Enumerable.Repeat(0.0, roomCorners.Count).ToList();


                var cornerSeenBeforeIndex = Enumerable.Repeat(true, roomCorners.Count).ToList();

                for (int i = 0; i < mergedPath.Count - 1; i++)
                {
                    var pathStart = mergedPath[i];
                    var pathEnd = mergedPath[i + 1];
                    var dist = pathStart.DistanceTo(pathEnd);
                    pathLength += (float)dist;
                    for (int j = 0; j < roomCorners.Count; j++)
                    {
                        // The flag is cleared before the segment is added, so the sum for each
                        // corner covers the path from the start up to the corner's matched point.
                        if (indicesOnPath[j] == i)
                        {
                            cornerSeenBeforeIndex[j] = false;
                        }

                        if (cornerSeenBeforeIndex[j])
                        {
                            cornerSeenLength[j] += dist;
                        }
                    }
                }


                var otherCornerSeenLength = Enumerable.Repeat(0.0, roomCorners.Count).ToList();
                cornerSeenBeforeIndex = Enumerable.Repeat(true, roomCorners.Count).ToList();
                for (int i = mergedPath.Count - 1; i > 0; i--)
                {
                    var pathStart = mergedPath[i];
                    var pathEnd = mergedPath[i - 1];
                    var dist = pathStart.DistanceTo(pathEnd);
                    for (int j = 0; j < roomCorners.Count; j++)
                    {
                        // Walking backwards, the flag clears at the matched point, so this sum
                        // covers the path from the end back to that point.
                        if (indicesOnPath[j] == i)
                        {
                            cornerSeenBeforeIndex[j] = false;
                        }

                        if (cornerSeenBeforeIndex[j])
                        {
                            otherCornerSeenLength[j] += dist;
                        }
                    }
                }

                var otherTotalLength = otherCornerSeenLength.Min();

                if (cornerSeenLength.Min() > otherTotalLength)
                {
                    needsFlipping = true;
                }
            }
            if (needsFlipping)
            {
                mergedPath.Reverse();
            }

            return mergedPath;
        }

        


        /// <summary>
        /// Builds FinalUFHRoute from the merged tree outline. An outline of more than three points
        /// is closed, and its edge nearest the entry gets a gap cut around the entry's projection.
        /// The gap width is the smallest of the room's target spacing and the nodes' fill spacings.
        /// The gap's two ends are pulled outward toward the entry by TargetFillSpacing, and the
        /// outline is rewritten to start and end at them. The result is reversed when
        /// getDistanceToColdWallCorner reports the reverse direction.
        /// </summary>
        public void MergeAllSimulationBlocks()
        {
            var roomShapePoints = new List<BelviLix.AutoDesign.Math.Models.Vector3>();

            OptimalTree tree = GetSimulationBlockTree();

            roomShapePoints = SimplifiedPolygonMerge(tree, theRoom.TargetFillSpacing);

            if (roomShapePoints.Count > 3)
            {
                double spacing = theRoom.TargetFillSpacing;

                for (int i = 0; i < tree.GetNodeCount(); i++)
                {
                    var curSpacing = tree.GetNodeFrom(i).PatternOptions.FillSpacing;

                    if (curSpacing < spacing)
                    {
                        spacing = curSpacing;
                    }
                }


                // The closing point is appended only when the first and last points differ by more
                // than 1e-07, so the ring is never closed twice.
                if (!roomShapePoints[0].ApproximatelyEquals(roomShapePoints[roomShapePoints.Count - 1], 1e-07))
                {
                    roomShapePoints.Add(roomShapePoints[0]);
                }


                var entryPoint = theRoom.EntryPoint.GetWorldValue();

                Vector3 P = new Vector3(entryPoint.X, entryPoint.Y, entryPoint.Z);

                LineSegment3 initialSegment = new LineSegment3(roomShapePoints[0], roomShapePoints[1]);

                double minDist = System.Double.MaxValue;

                int nearestCornerIndex = 0;
                // The last index is excluded because each segment pairs a point with the next, and
                // the closing repeat ends the final segment.
                for (int i = 0; i < roomShapePoints.Count - 1; i++)
                {
                    initialSegment.StartPoint = roomShapePoints[i];
                    initialSegment.EndPoint = roomShapePoints[i + 1];

                    var dist = initialSegment.DistanceTo(P);

                    if (dist < minDist)
                    {
                        minDist = dist;
                        nearestCornerIndex = i;
                    }
                }

                initialSegment.StartPoint = roomShapePoints[nearestCornerIndex];
                initialSegment.EndPoint = roomShapePoints[nearestCornerIndex + 1];

                var nearestSegment = initialSegment;

                var nearestSegmentLength = nearestSegment.Length();

                var nearestPoint = nearestSegment.ClosestPoint(P);

                var distToEnd = nearestPoint.DistanceTo(nearestSegment.EndPoint);
                var distToStart = nearestPoint.DistanceTo(nearestSegment.StartPoint);

                var thresholdDist = 50.0;
                // An entry projection within 50 plus half a spacing of a segment end is pushed to
                // half a spacing from that end, and P moves by the same amount, keeping its offset
                // from the segment. With spacing 100 on (0,0)-(1000,0) and a projection at
                // (980,0), the end is 20 away, so the point moves to (950,0) and P shifts by -30
                // in X.
                if (distToEnd < (thresholdDist + 0.5 * spacing) || distToStart < (thresholdDist + 0.5 * spacing))
                {
                    // push entrypoint
                    if (distToEnd < distToStart)
                    {
                        var prev = nearestPoint;
                        nearestPoint = nearestSegment.EndPoint - nearestSegment.Direction() * (0.5 * spacing);
                        var diff = nearestPoint - prev;

                        P += diff;
                    }
                    else
                    {
                        var prev = nearestPoint;
                        nearestPoint = nearestSegment.StartPoint + nearestSegment.Direction() * (0.5 * spacing);
                        var diff = nearestPoint - prev;

                        P += diff;
                    }
                }


                // t is the projection's position along the segment from 0 to 1, and t0 is half the
                // gap in the same units. Length 1000, spacing 100 and a point at 950 give t = 0.95
                // and t0 = 0.05, so the gap is [0.9, 1.0]. A gap running past an end is shifted
                // back inside at full width, so t = 0.98 also gives [0.9, 1.0].
                var fillingEntryPointsT = ((nearestPoint - nearestSegment.StartPoint).Norm() / nearestSegmentLength);

                double t0 = 0.5 * (spacing / nearestSegmentLength);

                double leftBoundary = fillingEntryPointsT - t0;

                double rightBoundary = fillingEntryPointsT + t0;

                if (leftBoundary < 0.0)
                {
                    leftBoundary = 0.0;
                    rightBoundary = t0 * 2.0;
                }
                else if (rightBoundary > 1.0)
                {
                    rightBoundary = 1.0;
                    leftBoundary = 1.0 - t0 * 2.0;
                }

                var vector3 = nearestSegment.EndPoint - nearestSegment.StartPoint;
                var firstBendingPoint = nearestSegment.StartPoint + vector3 * leftBoundary;
                var secondBendingPoint = nearestSegment.StartPoint + vector3 * rightBoundary;
                var entryPointInitialDirection = vector3;
                entryPointInitialDirection.Normalize();

                var initialPoint = new Vector3();

                // When P lies on the segment, the outward direction is the segment direction
                // crossed with +Z, negated if the test point falls inside the room; otherwise it
                // is the unit vector from the segment toward P.
                if (nearestPoint.DistanceTo(P) < 0.0000001)
                {
                    initialPoint = entryPointInitialDirection.CrossProduct(new Vector3(0, 0, 1));
                    var closeCaseTestPoint = P + initialPoint;

                    var roomAsPoly3 = new PolyLine3(theRoom.GetWorldPoints().Distinct().ToList(), true);

                    var bIsInside = roomAsPoly3.IsInsidePolygon(closeCaseTestPoint, true);
                    if (bIsInside)
                    {
                        initialPoint.Negate();
                    }
                }
                else
                {
                    initialPoint = P - nearestPoint;
                    initialPoint.Normalize();
                }

                // The connection ends stand one TargetFillSpacing outward from the gap, even when
                // a smaller spacing set the gap width.
                var firstConnectionPoint = secondBendingPoint + initialPoint * theRoom.TargetFillSpacing;
                var secondConnectionPoint = firstBendingPoint + initialPoint * theRoom.TargetFillSpacing;


                // The new ring starts at the first connection end and goes to the gap edge nearer
                // the segment's end. From there it runs round every outline vertex to the
                // segment's start, then back to the other gap edge and connection end, leaving out
                // the part of the segment inside the gap. Distinct drops a gap edge that coincides
                // with a vertex when the gap touches a segment end.
                var newPolygon = new List<BelviLix.AutoDesign.Math.Models.Vector3>();
                newPolygon.Capacity = roomShapePoints.Count + 4;

                newPolygon.Add(firstConnectionPoint);
                newPolygon.Add(secondBendingPoint);

                // The last outline point is the closing repeat of the first, so it is skipped here
                // and the first point is reached by the second loop.
                for (int i = nearestCornerIndex + 1; i < roomShapePoints.Count - 1; i++)
                {
                    newPolygon.Add(roomShapePoints[i]);
                }

                for (int i = 0; i < nearestCornerIndex + 1; i++)
                {
                    newPolygon.Add(roomShapePoints[i]);
                }

                newPolygon.Add(firstBendingPoint);
                newPolygon.Add(secondConnectionPoint);

                roomShapePoints = newPolygon.Distinct().ToList();
            }


            // Merge should be ended in the corner of the room
            if (roomShapePoints.Count > 3)
            {
                // roomCorners is a fresh list, because getDistanceToColdWallCorner rewrites the
                // list it is given.
                var roomCorners = theRoom.GetWorldCornersList();

                var (reverseDirBool, _, _, _, _, _) = getDistanceToColdWallCorner(roomShapePoints,
                    true, roomCorners);

                if (reverseDirBool)
                {
                    roomShapePoints.Reverse();
                }

            }



            FinalUFHRoute = roomShapePoints.ToList();
        }


        /// <summary>
        /// Removes interior points where the path goes straight on or doubles back. A point is kept
        /// only when the absolute dot product of the direction since the last kept point and the
        /// next direction differs from 1 by more than 0.001. The first and last points are always
        /// kept, and a last point equal to the first within 1e-07 is dropped afterwards. (0,0),
        /// (5,0), (10,0), (10,10) becomes (0,0), (10,0), (10,10), and lists of three or fewer
        /// points are left unchanged.
        /// </summary>
        public void SimplyfyShape(ref List<BelviLix.AutoDesign.Math.Models.Vector3> targetList)
        {
            if (targetList.Count > 3)
            {
                List<BelviLix.AutoDesign.Math.Models.Vector3> tmp = new List<BelviLix.AutoDesign.Math.Models.Vector3>();
                tmp.Add(targetList[0]);
                BelviLix.AutoDesign.Math.Models.Vector3 firstCorner = targetList[0];
                BelviLix.AutoDesign.Math.Models.Vector3 secondCorner = targetList[1];
                var firstDir = secondCorner - firstCorner;
                firstDir.Normalize();
                BelviLix.AutoDesign.Math.Models.Vector3 secondDir = new BelviLix.AutoDesign.Math.Models.Vector3();
                // When a point is dropped firstDir stays as it was, so every point in a collinear
                // run is compared with the direction in which that run started.
                for (int i = 2; i < targetList.Count; i++)
                {
                    var thirdCorner = targetList[i];
                    secondDir = thirdCorner - secondCorner;
                    secondDir.Normalize();

                    if (System.Math.Abs(System.Math.Abs(secondDir.DotProduct(firstDir)) - 1.0) > 0.001)
                    {
                        tmp.Add(secondCorner);
                        firstDir = secondDir;
                    }
                    secondCorner = thirdCorner;
                }

                tmp.Add(targetList[targetList.Count - 1]);
                targetList.Clear();
                for (int i = 0; i < tmp.Count(); i++)
                {
                    targetList.Add(tmp[i]);
                }

                if (targetList[0].ApproximatelyEquals(targetList[targetList.Count - 1], 1e-07))
                {
                    targetList.RemoveAt(targetList.Count - 1);
                }
            }
        }
        /// <summary>
        /// Collects the IDs of the room and its children as GetAllSimulationObjects lists them,
        /// removes duplicates and sorts them ascending, so the negative room and obstacle IDs come
        /// first.
        /// </summary>
        public List<int> GetUsedIds()
        {
            var IdList = GetAllSimulationObjects().Select(r => r.ObjectID).Distinct().ToList();
            IdList.Sort();
            return IdList;
        }
    }
}
