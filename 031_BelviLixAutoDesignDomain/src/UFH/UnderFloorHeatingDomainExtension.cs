/*
 * Builds underfloor heating routing environments for a planning engine and describes the search
 * tasks run over them. InitializeParameter accepts either a single-room parameter or a multi-room
 * environment. Each room becomes an EnvironmentObjectCollection with a smoothed outline, cold
 * walls, inward directions, an entry point and the obstacles inside it, and these collections are
 * handed to the shared SimulationMediator along with spacing values. The environment path also
 * caches one MADParameter per room in roomDict, which GetActiveParameter looks up by the active
 * environment id. GetTasks reads the simulator's state dimension, so it gives -1 until an
 * environment has been set.
 */
using BelviLix.AutoDesign.AppInterfaces.Attributes;
using BelviLix.AutoDesign.AppInterfaces.Enums;
using BelviLix.AutoDesign.Domain.Models;
using BelviLix.AutoDesign.Domain.UFH.Actions;
using BelviLix.AutoDesign.Domain.UFH.Enums;
using BelviLix.AutoDesign.Domain.UFH.Extensions;
using BelviLix.AutoDesign.Domain.UFH.Factories;
using BelviLix.AutoDesign.Domain.UFH.Services;
using BelviLix.AutoDesign.Engine.Interfaces;
using BelviLix.AutoDesign.Engine.Interfaces.Enums;
using BelviLix.AutoDesign.Engine.Interfaces.MPC;
using BelviLix.AutoDesign.Engine.Shared.Extensions;
using BelviLix.AutoDesign.Math.Extensions;
using BelviLix.AutoDesign.Math.Interfaces.Geometry;
using BelviLix.AutoDesign.Models;
using BelviLix.AutoDesign.Models.Data;
using BelviLix.AutoDesign.Models.Data.Numerics;
using BelviLix.AutoDesign.Models.Data.Parameter;
using BelviLix.AutoDesign.Models.Data.Result;
using BelviLix.AutoDesign.Models.Enums;
using BelviLix.AutoDesign.Models.Extensions.Data.Numerics;
using BelviLix.AutoDesign.Models.Extensions.Data.Parameter;
using BelviLix.AutoDesign.Models.Interfaces;
using BelviLix.AutoDesign.Models.Interfaces.Data.Parameter;
using MathNet.Spatial.Euclidean;
using System;
using System.Collections.Generic;
using System.Linq;
using ParameterObstacle = BelviLix.AutoDesign.Models.Data.Parameter.Obstacle;
using ParameterSpace = BelviLix.AutoDesign.Models.Data.Parameter.Space;

namespace BelviLix.AutoDesign.Domain.UFH
{
    [DomainExtensionsClass("08a7428e-241d-441e-a624-9e34cac27a6f", DomainFeature.MainPipeThermalFlow)]
    public class UnderFloorHeatingDomainExtension : BelviLix.AutoDesign.Engine.Interfaces.MPC.IDomainExtensionMPC
    {
        /// <summary>
        /// Set only by the single-room path. RouteOptions casts it to MADParameter, so that
        /// property needs InitializeParameter to have received that concrete type first.
        /// </summary>
        private IMADParameter _madParam;
        private IMADEnvironment _madEnv;
        private IActionMediatorFactory _actionMediatorFactory;
        private ISamplerFactory _samplerFactory;
        private ISampleMapperFactory _sampleMapperFactory;

        public Version EngineVersion => this.GetEngineVersion();

        /// <summary>
        /// Iteration limit for the three fixed sampling modes in GetTasks; the dynamic mode uses
        /// 100 instead.
        /// </summary>
        public static int MaxRoutingIterations => 1000;

        public static int MaxFixCostIterations => 20;

        public static float FixThreshold => 100;

        /// <summary>
        /// Keyed by room Id, each value wraps one room with its own obstacles and entry point.
        /// InitializeTDSEnvironment clears it before refilling, so it reflects only the latest
        /// environment.
        /// </summary>
        private Dictionary<string, MADParameter> roomDict = new Dictionary<string, MADParameter>();

        /// <summary>
        /// The id argument becomes the parameter's Id, while the dictionary key is the room's own
        /// Id. The room object is changed in place: its EntryPoint is set at height 0 from stPoint.
        /// </summary>
        private void AddRoomToDict(string id, Room room, List<IObstacle> obstacles, List<ParameterObstacle> coldWalls, Point2D stPoint)
        {

            var madParam = new MADParameter();
            var space = new ParameterSpace();
            RoutePoint entry = new RoutePoint(); 
            entry.Position = new Vector3(stPoint.X , stPoint.Y , 0);
            room.EntryPoint = entry;
            space.Rooms = new List<Room>() { room };
            // OfType drops any obstacle that is not a concrete ParameterObstacle. The walls passed
            // in as coldWalls are then appended after the room's obstacles.
            space.Obstacles = obstacles.OfType<ParameterObstacle>().Concat(coldWalls).ToList();
            madParam.Space = space;
            madParam.Id = id;
            // Throws ArgumentException if a room with the same Id is already stored, so each room
            // Id may be added only once per environment initialization.
            roomDict.Add(room.Id, madParam);

        }

        /// <summary>
        /// The action mediator factory is given the same sampler factory instance that
        /// SamplerFactory exposes. Simulation is created here once and cannot be replaced later.
        /// </summary>
        public UnderFloorHeatingDomainExtension()
        {

            _samplerFactory = new SamplerFactory();
            _actionMediatorFactory = new ActionMediatorFactory(_samplerFactory);
            _sampleMapperFactory = new SampleMapperFactory();
            Simulation = new SimulationMediator();
        }


        public RouteOptions RouteOptions => ((MADParameter)_madParam).Options.RouteOptions;

        public SearchMethod SearchMethod => SearchMethod.Pareto;

        public bool ContinuousOptimization { get; set; }

        /// <summary>
        /// The two type checks are independent. An object implementing both interfaces runs the
        /// single-room setup first, then the environment setup, whose environments and spacing
        /// replace the first ones.
        /// </summary>
        public void InitializeParameter(object parameter)
        {
            if (parameter is IMADParameter madParam)
            {
                InitializeParameter(madParam);
            }

            if (parameter is IMADEnvironment madEnv)
            {
                InitializeMADEnv(madEnv);
            }
        }

        /// <summary>
        /// When no room is cached under the active environment id, this returns _madParam. That
        /// field is still null if only the environment path has run.
        /// </summary>
        public object GetActiveParameter()
        {
            var activeEnvironmentId = this.Simulation?.GetActiveEnvironmentId() ?? string.Empty;
            IMADParameter jsonData = GetRoomJsonById(activeEnvironmentId);
            return jsonData ?? _madParam;
        }

        /// <summary>
        /// The environment must be built before the spacing is applied, because the spacing is set
        /// on the environments the simulation already holds.
        /// </summary>
        private void InitializeParameter(IMADParameter parameter)
        {
            _madParam = parameter;
            InitializeEnvironment();
            Simulation.SetSpacingForEnvironments(
                _madParam.Options.RouteOptions.SegmentSpacing, 
                _madParam.Space.ColdAreaWidth, 
                _madParam.Options.RouteOptions.DenserPatternSegmentSpacing, 
                _madParam.Options.RouteOptions.WallClearance);
        }

        private void InitializeMADEnv(IMADEnvironment env)
        {
            _madEnv = env;
            InitializeTDSEnvironment();
            // Fixed values in the same argument order as the single-room path: segment spacing,
            // cold area width, denser pattern spacing, wall clearance.
            Simulation.SetSpacingForEnvironments(150, 500, 100, 50); 
        }

        ISimulationMediator IDomainExtensionMPC.Simulation => Simulation;

        public SimulationMediator Simulation { get; }

        public IControlsValueProvider ControlsValueProvider { get; set; }

        public IActionMediatorFactory ActionMediatorFactory => _actionMediatorFactory;

        public ISamplerFactory SamplerFactory => _samplerFactory;

        public ISampleMapperFactory SampleMapperFactory => _sampleMapperFactory;

        public IMPCResultFilter ResultFilter => new CostComponentResultFilter();

        public IResultComparer<IMPCSolverResult> ResultComparer => new MPCResultComparare();

        /// <summary>
        /// Produces 4 pattern goals × 4 sampling modes = 16 tasks. For example, x = 1, y = 3 gives
        /// the dynamic action type with 128 trajectories, 100 iterations, two control steps, goal
        /// group 1 and RunIfLowConfidence true. Only the two tasks with x of 0 or 1 and y = 3 run
        /// on low confidence. When ContinuousOptimization is set, every task gets
        /// RoutingObjectiveService.Disabled.
        /// </summary>
        public IList<ITask> GetTasks()
        {
            // -1 signals that no simulator environment exists yet.
            int stateDimension = -1;

            if (Simulation.Simulator.Environment != null)
            {
                stateDimension = Simulation.Simulator.Environment.StateDimension; 
            }

            var tasks = new List<ITask>();
            
            for (int x = 0; x < 4; x++)    // 4 pattern types
            {
                // The goal is the enum member name for 0–3. For a value the enum does not define,
                // ToString yields the digits.
                var pattrenGoal = ((PatternType)x).ToString();

                for (int y = 0; y < 4; y++)    // 4 sampling mode types 
                {
                    int trajectoryCount;
                    int iterations;

                    var actionType = y switch
                    {
                        0 => ActionType.SampleOneSimulationBlock,
                        1 => ActionType.SampleTwoSimulationBlockOneColdWall,
                        2 => ActionType.SampleTwoSimulationBlockTwoColdWalls,
                        _ => ActionType.SampleSimulationBlockDynamic,
                    };

                    // The sample count doubles with each mode: 16, 32, 64, 128.
                    trajectoryCount = y switch
                    {
                        0 => 16,
                        1 => 32,
                        2 => 64,
                        _ => 128
                    };

                    iterations = y switch
                    {
                        0 => MaxRoutingIterations,
                        1 => MaxRoutingIterations,
                        2 => MaxRoutingIterations,
                        _ => 100
                    };

                    tasks.Add(new UFHTask
                    {
                        GoalGroupID = (x == 0 || x == 2) ? 0 : 1,
                        Goal = pattrenGoal,
                        FeatureString = "UFH / " + pattrenGoal + " / " + actionType,
                        Options = new UFHTaskOptions(addExtraSafetyToolRow : true),
                        RunIfLowConfidence = ((x == 0 || x == 1) && y == 3),
                        SearchMethod = new UFHSearchMethod
                        {
                            EnvironmentOptions = new EnvironmentOptions
                            {
                                StateDimension = stateDimension
                            },
                            ControlDefinition = new ControlDefinition(actionType: actionType)
                            {
                                TrajectoryCount = trajectoryCount, // Sampling count for each step
                                ControlSteps = y == 3 ? 2: 1
                            },
                            RoutingObjectiveService = ContinuousOptimization ? RoutingObjectiveService.Disabled : 
                                                            new RoutingObjectiveService(maxIterations: iterations, maxFixCostIteration: MaxFixCostIterations, fixThreshold : 1)
                        }
                    });
                }
            }
            return tasks;
        }

        /// <summary>
        /// Uses the first room's entry point, or the first route start when the room has none. It
        /// then chooses, among all rooms, the one whose outline edge passes nearest that point. For
        /// example, a room with an edge 20 away is picked over one whose nearest edge is 300 away.
        /// </summary>
        private void InitializeEnvironment()
        {
            const double segmentSpacing = 100;
            // entry point
            var entryPoint = _madParam.Space.Rooms.First().EntryPoint ?? _madParam.Options.RouteOptions.StartList.First();
            Point2D stPt2D = new Point2D(entryPoint.Position.X, entryPoint.Position.Y);

            var roomId = _madParam.Space.Rooms.OrderBy((r) => (r.Geometry.Data as ExtrusionGeometryData).Outline.ToPolygon2D().Edges.Min((edge) =>
            {
                var closestPoint = edge.ClosestPointTo(stPt2D);
                return closestPoint.DistanceTo(stPt2D);
            })).First();

            Polygon2D rPolygon = (roomId.Geometry.Data as ExtrusionGeometryData).Outline.ToPolygon2D();

            // Keeps non-wall obstacles that overlap the chosen room in either direction: an
            // obstacle vertex lies inside the room, or a room vertex lies inside the obstacle. The
            // second test catches obstacles that cover a room corner. This runs on the outline
            // before smoothing.
            var spaceObstacles = _madParam.Space.Obstacles.Where((o) => !o.IsWall()).Where((o) =>
            {
                var extrusionData = o.Geometry.Data as ExtrusionGeometryData;
                bool condition1 = extrusionData.Outline.Vertices.Any((v) => rPolygon.EnclosesPoint(v.ToPoint2D()));
                Polygon2D obstaclePolygon = extrusionData.Outline.ToPolygon2D();
                bool condition2 = rPolygon.Vertices.Any((v) => obstaclePolygon.EnclosesPoint(v));
                return (condition1 || condition2);
            }).ToList();

            var warmWalls = _madParam.Space.Obstacles.Where((o) => (o.Type == ObstacleType.WarmWall)).Select((o) => (ParameterObstacle)o).ToList();

            // Smooths with half the segment spacing (50) and writes the result back into the room.
            // GetColdWalls then works on the smoothed outline.
            var loadedRoomSmooth = ((Room)roomId).Geometry.ExtrusionData.Outline.GetSmoothLineSegments(segmentSpacing / 2);
            ((Room)roomId).Geometry.ExtrusionData.Outline = loadedRoomSmooth.ToPolygon();

            List<ParameterObstacle> loadedWarms;
            List<Vector2> inwardDirections;
            // Cold walls are derived from the space's warm walls at the 100 segment spacing, along
            // with one inward direction list used by the environment.
            var coldWalls = ((Room)roomId).GetColdWalls(warmWalls, segmentSpacing, out loadedWarms, out inwardDirections);

            var environment = CreateEnvObjectCollection(roomId, spaceObstacles, stPt2D, coldWalls, inwardDirections);

            CheckIfEnvironmentLoadedProperly(environment);

            // Wall clearance is applied after the load check, so it is set whether or not the room
            // is flagged.
            environment.Room.DistanceFromWall = (float)_madParam.Options.RouteOptions.WallClearance;

            Simulation.SetEnvironmentObjects(new List<EnvironmentObjectCollection>() { environment });
        }

        /// <summary>
        /// Compares the room's cold wall count with the number of warm walls in the whole space. On
        /// a mismatch it only clears IsLoadedProperly; it never sets the flag back to true.
        /// </summary>
        private void CheckIfEnvironmentLoadedProperly(EnvironmentObjectCollection eoc)
        {
            var warmWalls = _madParam.Space.Obstacles.Where((o) => (o.Type == ObstacleType.WarmWall)).Select((o) => (ParameterObstacle)o).ToList();
            if (eoc.Room.ColdWallList.Count != warmWalls.Count)
            {
                eoc.Room.IsLoadedProperly = false;
            }
        }

        /// <summary>
        /// Processes every room of the environment, collecting per-room results first and building
        /// all collections at the end. Each room's outline is replaced by its smoothed version,
        /// which is then used for the cold walls and the entry point.
        /// </summary>
        private void InitializeTDSEnvironment()
        {
            const double baseDelta = 100; // The starting distance offset between coldwall and warmwall.
            roomDict.Clear();
            var environments = new List<EnvironmentObjectCollection>();
            var rooms = _madEnv.Space.Rooms;
            // These lists are filled in the same foreach order as rooms. The final Select relies
            // on index i to match each room with its entry point, obstacles, cold walls and
            // directions.
            var entryPoints = new List<Point2D>();
            var coldWallList = new List<List<LineSegment2>>();
            const bool useEntries = true; /// Determines whether to use prior routing results or not.
            const bool useNewLogic = true; // Determines whether to use the new EntryPoint/InwardDirection logic.
            const bool useOBBapproach = false;

            var filterObstacleType = new List<string> { "column", "railing", "wall", "door", "window" };
            // Obstacles whose type is in this list are left out of the per-room obstacle sets.
            // Cold wall detection below still uses every ParameterObstacle in the space.
            var loadedObstaclesGlobal = _madEnv.Space.Obstacles.Where((o) => !o.IsObstacleFiltered(filterObstacleType)).ToList();

            var roomObs = new List<List<IObstacle>>();
            var inWardDirections = new List<List<Vector2>>();
            var warmWalls = new List<List<ParameterObstacle>>();
            foreach (var room in rooms)
            {
                // Determine the cold walls based on the size of the distance offset between the cold and warmwalls.
                var roomR = (Room)room;
                // Captured before the outline is replaced, so the obstacle test below uses the
                // unsmoothed room outline.
                var outlines = roomR.Geometry.ExtrusionData.Outline;
                var loadedRoomSmooth = roomR.Geometry.ExtrusionData.Outline.GetSmoothLineSegments(baseDelta / 2);
                roomR.Geometry.ExtrusionData.Outline = loadedRoomSmooth.ToPolygon();
                var coldWalls = roomR.GetColdWalls(_madEnv.Space.Obstacles.OfType<ParameterObstacle>().ToList(), baseDelta, out var loadedWarmsTemp, out var inwardDirectionsTemp);

                // loadedRoomSmooth is passed by ref, so the entry point search may replace the
                // smoothed segments it was given.
                var entry = roomR.GetEntryPoint(_madEnv.Space, baseDelta, ref loadedRoomSmooth, useEntries, useNewLogic, useOBBapproach, null, coldWalls);
                var stPoint = new Point2D(entry.Position.X, entry.Position.Y);
                entryPoints.Add(stPoint);
                coldWallList.Add(coldWalls);
                inWardDirections.Add(inwardDirectionsTemp);
                warmWalls.Add(loadedWarmsTemp);
                var obsInRoom = loadedObstaclesGlobal.Where((o) =>
                {
                    var vector2s = o.Geometry.Data as ExtrusionGeometryData;
                    // Only obstacle vertices inside the room are tested. An obstacle with no
                    // vertex inside the room is not assigned to it.
                    var condition1 = vector2s.Outline.Vertices.Any((v) => outlines.ToPolygon2D().EnclosesPoint(v.ToPoint2D()));

                    return condition1;
                }).ToList();

                roomObs.Add(obsInRoom);
                
                // Store the environment and the obstacles in a dictionary.
                AddRoomToDict(_madEnv.Id, roomR, obsInRoom, loadedWarmsTemp, stPoint);
            }

            // Loop through the rooms again to create the environments.
            var spaceObstacles = rooms.Select((r, i) => CreateEnvObjectCollection(r, roomObs[i], entryPoints[i], coldWallList[i], inWardDirections[i]))
                                      .ToList();

            // All rooms are set in one call, one collection per room.
            Simulation.SetEnvironmentObjects(spaceObstacles);
        }

        /// <summary>
        /// Environment ids come from the room Id. An empty or null Id gets a fresh GUID, so such an
        /// environment never matches a roomDict entry. A null obstacle list yields an empty one.
        /// </summary>
        private EnvironmentObjectCollection CreateEnvObjectCollection(IRoom room, List<IObstacle> obstacles, Point2D entryPoint, List<LineSegment2> coldWalls, List<Vector2> inWardDirections)
        {
            var space = room.ToSpace(entryPoint, coldWalls, inWardDirections, room.Description);
            var environmentObjects = new EnvironmentObjectCollection
            {
                EnvironmentId = String.IsNullOrEmpty(room.Id) ? Guid.NewGuid().ToString() : room.Id,
                Room = space,
                Obstacles = obstacles?.Select((o) => o.ToObstacle())?.ToList() ?? new List<Obstacle>()
            };
            return environmentObjects;
        }

        /// <summary>
        /// Returns null when the id is not cached. Callers pass a non-null id, since ContainsKey
        /// rejects null.
        /// </summary>
        private MADParameter GetRoomJsonById(string id)
        {
            return !(roomDict.ContainsKey(id)) ? null : roomDict[id];
        }

    }
}
