/*
 * Connects underfloor-heating routing to the MPC engine. It turns either one parameter set or a
 * multi-room environment into environment object collections for its Simulator, then builds search
 * tasks for whichever environment is current. Both initialize paths rebuild roomDict, hand the
 * collections to the environment mediator, fill in default route options for each environment
 * found in roomDict, and then set spacing. roomDict maps a room id to the parameter set for that
 * room. GetActiveParameter, GetPatternType and GetTasks all read it through the current
 * environment's id, and GetTasks returns an empty list while the mediator has no current
 * environment.
 */
using BelviLix.AutoDesign.AppInterfaces.Attributes;
using BelviLix.AutoDesign.AppInterfaces.Enums;
using BelviLix.AutoDesign.Engine.Interact.Interfaces;
using BelviLix.AutoDesign.Engine.Interfaces.Domain.Enums;
using BelviLix.AutoDesign.Engine.Interfaces.Domain.MPC;
using BelviLix.AutoDesign.Engine.Shared.Extensions;
using BelviLix.AutoDesign.Engine.Shared.Interfaces;
using BelviLix.AutoDesign.Models;
using BelviLix.AutoDesign.Models.Data.Numerics;
using BelviLix.AutoDesign.Models.Data.Parameter;
using BelviLix.AutoDesign.Models.Data.Result;
using BelviLix.AutoDesign.Models.Enums;
using BelviLix.AutoDesign.Models.Extensions.Data.Parameter;
using BelviLix.AutoDesign.Models.Interfaces;
using BelviLix.AutoDesign.Models.Interfaces.Data.Parameter;
using BelviLix.AutoDesign.Domain.UFH.Actions;
using BelviLix.AutoDesign.Domain.UFH.Enums;
using BelviLix.AutoDesign.Domain.UFH.Factories;
using BelviLix.AutoDesign.Domain.UFH.Models;
using BelviLix.AutoDesign.Domain.UFH.Services;
using System;
using System.Collections.Generic;
using System.Linq;
using BelviLix.AutoDesign.Domain.Common.Services;
using BelviLix.AutoDesign.Engine.Interfaces.Domain.MPC;
using MathNet.Spatial.Euclidean;
using BelviLix.AutoDesign.Domain.UFH.Extensions;
using BelviLix.AutoDesign.Math.Extensions;
using MathNet.Spatial.Units;
using BelviLix.AutoDesign.Models.Extensions.Data.Numerics;
using Obstacle = BelviLix.AutoDesign.Models.Data.Parameter.Obstacle;
using Room = BelviLix.AutoDesign.Models.Data.Parameter.Room;
using Space = BelviLix.AutoDesign.Models.Data.Parameter.Space;

namespace BelviLix.AutoDesign.Domain.UFH;

/// <summary>
/// The class serves three engine roles at once: MPC domain extension, engine domain extension and
/// provider of display-info services.
/// </summary>
[DomainExtensionsClass("08a7428e-241d-441e-a624-9e34cac27a6f", DomainFeature.UnderfloorHeating)]
public class UnderFloorHeatingDomainExtension : IDomainExtensionMPC, IEngineDomainExtension, IDisplayObjectInfoServiceProvider
{
    //TDS parameters
    private IMADParameter _madParam;

    //TDS environment
    private IMADEnvironment _madEnv;

    /// <summary>
    /// Created once in the constructor and exposed through the matching read-only properties; the
    /// action mediator factory is built on this same sampler factory instance.
    /// </summary>
    private IActionMediatorFactory _actionMediatorFactory;
    private ISamplerFactory _samplerFactory;
    private ISampleMapperFactory _sampleMapperFactory;

    public System.Version EngineVersion => this.GetEngineVersion();

    /// <summary>
    /// Routing iteration cap for the row and L-row task configurations (ids 0 to 2) in GetTasks;
    /// spiral tasks use 2 instead.
    /// </summary>
    public static int MaxRoutingIterations => 1000;
    /// <summary>
    /// Passed to every RoutingObjectiveService that GetTasks creates while continuous optimization
    /// is off.
    /// </summary>
    public static int MaxFixCostIterations => 20;
    public static float FixThreshold => 100f;

    /// <summary>
    /// Keyed by room id. Both initialize paths replace it, and lookups use the environment id, so
    /// they match only when that id is the room id.
    /// </summary>
    private Dictionary<string, MADParameter> roomDict = new Dictionary<string, MADParameter>();

    private void AddRoomToDict(string id, Room room, List<IObstacle> obstacles, List<Obstacle> coldWalls, Point2D stPoint)
    {
        // The wrapper's Space holds just this room plus the given obstacles that are concrete
        // Obstacle instances and the room's cold walls; Options is not assigned here, so
        // SetDefaultRouteType supplies route options if it is still null.
        var miniMadParam = new MADParameter();
        var roomSpace = new Space();
        var entryPoint = new RoutePoint();
        // The entry point is flat (Z = 0) and is written onto the passed room object itself, not
        // onto a copy made here.
        entryPoint.Position = new Vector3(stPoint.X, stPoint.Y, 0);
        room.EntryPoint = entryPoint;
        roomSpace.Rooms = new List<Room>() { room };
        roomSpace.Obstacles = obstacles.OfType<Obstacle>().Concat(coldWalls).ToList();
        miniMadParam.Space = roomSpace;
        // The parameter Id is the caller's id, while the dictionary key below is the room id;
        // Dictionary.Add throws if two rooms share an id.
        miniMadParam.Id = id;
        
        roomDict.Add(room.Id, miniMadParam);
    }

    public UnderFloorHeatingDomainExtension()
    {
        _samplerFactory = new SamplerFactory();
        _actionMediatorFactory = new ActionMediatorFactory(_samplerFactory);
        _sampleMapperFactory = new SampleMapperFactory();

        // Simulator is set only here, so every later environment setup works on this one instance.
        this.Simulator = new Simulator();
    }

    public MPCSimulationMode SimulationMode => MPCSimulationMode.SimulationBlock;
    public SearchMethod SearchMethod => SearchMethod.MPC;

    /// <summary>
    /// When true, GetTasks gives each task RoutingObjectiveService.Disabled instead of an
    /// iteration-bounded service.
    /// </summary>
    public bool ContinuousOptimization { get; set; }

    public void InitializeParameter(object parameter)
    {
        // The two checks are independent: an argument implementing both interfaces runs both
        // initializations, and the second one rebuilds roomDict and the environment objects.
        if (parameter is IMADParameter madParam)
        {
            InitializeParameter(madParam);
        }

        if (parameter is IMADEnvironment madEnv)
        {
            InitializeMADEnv(madEnv);
        }
    }

    public object GetActiveParameter()
    {
        // With no current environment the empty string is looked up; any miss falls back to the
        // whole parameter set, which is null if InitializeParameter never received one.
        IMADParameter miniRoomParam = GetRoomJsonById(Simulator?.EnvironmentMediator?.CurrentEnvironment?.Id ?? string.Empty);
        return miniRoomParam ?? _madParam;
    }

    public string GetPatternType()
    {
        var miniRoomParam = GetActiveParameter();

        // The active parameter is cast to MADParameter, and the configuration name read here is
        // what GetTasks tests for "spiral".
        return (miniRoomParam as MADParameter).Options.RouteOptions.RouteConfigurationTypeStr;
    }


    private void InitializeParameter(IMADParameter parameter)
    {
        _madParam = parameter;
        // Must run first: it rebuilds roomDict and the mediator's environments that the
        // default-route pass below iterates.
        InitializeEnvironment();
        Simulator.EnvironmentMediator.GetListOfEnvironments()
            .ForEach(env => { SetDefaultRouteType(env); }
            );

        // Spacing for all environments comes from this parameter set's route options and the
        // space's cold-area width.
        Simulator.EnvironmentMediator.SetSpacingForEnvironments(_madParam.Options.RouteOptions.SegmentSpacing, _madParam.Space.ColdAreaWidth, 
            _madParam.Options.RouteOptions.DenserPatternSegmentSpacing, 
            _madParam.Options.RouteOptions.WallClearance, 
            _madParam.Options.RouteOptions.MinimumSegmentLength, 
            _madParam.Options.RouteOptions.EnableSafeAngleMode);
    }

    private void SetDefaultRouteType(IEnvironment env)
    {
        // The local name shadows the field. In the single-parameter path the roomDict entry is
        // that same object, so the defaults below change the caller's parameter set.
        MADParameter _madParam = GetRoomJsonById(env.Id);
        if (_madParam == null)
            return;
        // set default route type
        if (_madParam.Options == null)
        {
            // Missing options or route options become a row pattern with a 75 minimum segment
            // length; existing route options keep their configuration type.
            _madParam.Options = new Options()
            {
                RouteOptions = new RouteOptions
                {
                    RouteConfigurationType = RouteConfigurationType.RowPattern,
                    MinimumSegmentLength = 75,

                }
            };
        }
        else
        {
            if (_madParam.Options.RouteOptions == null)
            {
                _madParam.Options.RouteOptions = new RouteOptions
                {
                    RouteConfigurationType = RouteConfigurationType.RowPattern,
                    MinimumSegmentLength = 75,
                };
            }
        }

        // Existing route options whose minimum segment length is 0 also get 75.
        if (_madParam.Options.RouteOptions.MinimumSegmentLength == 0)
        {
            _madParam.Options.RouteOptions.MinimumSegmentLength = 75;
        }
    }

    private void InitializeMADEnv(IMADEnvironment env)
    {
        _madEnv = env;
        InitializeTDSEnvironment();
        Simulator.EnvironmentMediator.GetListOfEnvironments()
            .ForEach(a => { SetDefaultRouteType(a); }
            );

        // There are no route options on this path, so fixed values go in the same argument order
        // as InitializeParameter: segment spacing 150, cold-area width 500, denser spacing 100,
        // wall clearance 50, minimum segment length 75, safe-angle mode off.
        Simulator.EnvironmentMediator.SetSpacingForEnvironments(150, 500, 100, 50, 75, false);
    }

    ISimulator IDomainExtensionMPC.Simulator => Simulator;
    
    public Simulator Simulator { get; }

    public IControlsValueProvider ControlsValueProvider { get; set; }
    public IActionMediatorFactory ActionMediatorFactory => _actionMediatorFactory;
    public ISamplerFactory SamplerFactory => _samplerFactory;
    public ISampleMapperFactory SampleMapperFactory => _sampleMapperFactory;
    /// <summary>
    /// Reading this property always throws NotSupportedException.
    /// </summary>
    public ISimulationSerializerFactory EnvironmentSerializerFactory => throw new System.NotSupportedException();

    /// <summary>
    /// Each read of this property or the comparer below creates a new instance.
    /// </summary>
    public IMPCResultFilter ResultFilter => new CostComponentResultFilter(null);
    public IResultComparer<IMPCSolverResult> ResultComparer => new MPCResultComparare(5);

    /// <summary>
    /// One task is added per entry of a two-element pattern list, so the result holds two tasks, or
    /// none when there is no current environment.
    /// </summary>
    public IList<ITask> GetTasks()
    {
        var tasks = new List<ITask>();

        int stateDim = -1;
        var env = Simulator.EnvironmentMediator.CurrentEnvironment;
        if (env != null)
        {
            stateDim = env.StateDimension;
        }
        else
        {
            return tasks;
        }

        var coldwallSegments = env.GetRoom().GetWorldColdWallCornersList();
        
        // The count of the current room's world cold-wall corner entries drives both the pattern
        // family and the sampler configuration.
        var actionDimensions = coldwallSegments.Count;

        var defaultType = ActionType.SampleOneSimulationBlock;

        if (actionDimensions == 2)
        {
            defaultType = ActionType.SampleTwoSimulationBlockOneColdWall;
        }
        else if (actionDimensions > 2)
        {
            defaultType = ActionType.SampleTwoSimulationBlockTwoColdWalls;
        }

        var patternTypes = new List<PatternType>();
        // A configuration name containing "spiral" in any case selects both spiral directions
        // whatever the cold walls are. Otherwise more than two corner entries select L-shaped
        // rows, and fewer select plain rows.
        if (GetPatternType().ToLower().Contains("spiral"))
        {
            patternTypes = new List<PatternType>() { PatternType.SpiralCW, PatternType.SpiralCounterCW };
        }
        else
        {
            if (actionDimensions > 2)
            {
                patternTypes = new List<PatternType>() { PatternType.LRowUD, PatternType.LRowLR };
            }
            else
            {
                patternTypes = new List<PatternType>() { PatternType.RowUD, PatternType.RowLR };
            }
        }

        foreach (var patternType in patternTypes)
        {
            var goalString = patternType.ToString();
            int actionConfigIDnumber = 0;
            // Config id: spirals 3, L-rows 2, rows 1 when there is at least one corner entry and 0
            // when there is none. Example: a non-spiral room with 2 entries gives RowUD and RowLR,
            // both id 1, so each samples SampleTwoSimulationBlockOneColdWall with 32 trajectories
            // and 1000 iterations.
            switch (patternType)
            {
                case PatternType.SpiralCounterCW:
                   actionConfigIDnumber = 3;
                    break;
                case PatternType.SpiralCW:
                    actionConfigIDnumber = 3;
                    break;
                case PatternType.LRowUD:
                    actionConfigIDnumber = 2;
                    break;
                case PatternType.LRowLR:
                    actionConfigIDnumber = 2;
                    break;
                case PatternType.RowUD:
                    if (actionDimensions>0)
                    {
                        actionConfigIDnumber = 1;
                    }
                    else{
                      actionConfigIDnumber = 0;  
                    }
                    break;
                case PatternType.RowLR:
                    if (actionDimensions>0)
                    {
                        actionConfigIDnumber = 1;
                    }
                    else{
                      actionConfigIDnumber = 0;  
                    }
                    break;

            }

            ActionType actionType;

            switch (actionConfigIDnumber)
            {
                case 0:
                    actionType = ActionType.SampleOneSimulationBlock;
                break;

                 case 1:
                    actionType = ActionType.SampleTwoSimulationBlockOneColdWall;
                break;
                
                case 2:
                    actionType = ActionType.SampleTwoSimulationBlockTwoColdWalls;
                break;
                
                case 3:
                    actionType = ActionType.SampleSimulationBlockSpiral;
                break;
                default:
                    actionType = defaultType;
                break;
            }

            


            // Trajectory counts grow with the config id: 16, 32, 128, and a single trajectory for
            // spirals.
            int trajectories;
            switch (actionConfigIDnumber)
            {
                case 0:
                    trajectories = 16;
                break;

                 case 1:
                    trajectories = 32;
                break;
                
                case 2:
                    trajectories = 128;
                break;
                
                case 3:
                    trajectories = 1;
                break;
                default:
                    trajectories = 64;
                break;
            }
            // Spirals get 2 routing iterations; the row configs get MaxRoutingIterations.
            int iterations;
            switch (actionConfigIDnumber)
            {
                case 0:
                    iterations =  MaxRoutingIterations;
                break;

                 case 1:
                    iterations =  MaxRoutingIterations;
                break;
                
                case 2:
                    iterations =  MaxRoutingIterations;
                break;
                
                case 3:
                    iterations =  2;
                break;
                default:
                    iterations =  100;
                break;
            }
            // With one control step, the search state dimension is twice the environment's: for
            // example, 12 becomes 24.
            int controlSteps = 1;

            // GoalGroupID puts RowUD, LRowUD and SpiralCW in group 0 and their partners in group
            // 1, so each pair of tasks spans both groups.
            tasks.Add(new UFHTask()
            {
                RunIfLowConfidence = true,
                GoalGroupID = patternType == PatternType.RowUD || patternType == PatternType.LRowUD || patternType == PatternType.SpiralCW ? 0 : 1,
                Goal = goalString,
                FeatureString = $"UFH / {goalString} / {actionType}",
                Options = new UFHTaskOptions(true),
                SearchMethod = new UFHSearchMethod
                {
                    EnvironmentOptions = new EnvironmentOptions
                    {
                        // Environment parameters
                        StateDimension = stateDim * (controlSteps * 2),
                    },
                    ControlDefinition = new ControlDefinition(actionType)
                    {
                        // Trajectory parameters
                        TrajectoryCount = trajectories,

                        ControlSteps = controlSteps,
                    },
                    RoutingObjectiveService = ContinuousOptimization ? RoutingObjectiveService.Disabled : new RoutingObjectiveService(iterations, MaxFixCostIterations, 1f)
                }
            });
        }

        return tasks;
    }

    private void InitializeEnvironment()
    {
        // Builds one environment from the whole parameter set, using the room nearest the entry
        // point, which need not be the first room whose id is registered below.
        roomDict = new Dictionary<string, MADParameter>();

        Simulator.EnvironmentMediator.SetEnvironmentObjects(new List<EnvironmentObjectCollection> { GetEnvironmentObjectCollection(_madParam) });

        var rooms = _madParam.Space.Rooms.ToList();

        if (rooms.Count > 0 && !roomDict.ContainsKey(rooms.FirstOrDefault()?.Id))
        {
           // The stored value is the shared parameter set itself; the as-cast gives null if it is
           // some other IMADParameter type.
           roomDict.Add(rooms.FirstOrDefault()?.Id, _madParam as MADParameter);
        }
    }

    public EnvironmentObjectCollection GetEnvironmentObjectCollection(IMADParameter madParam)
    {
        // Half this width (50) is used to smooth the outline, and the full width to split cold
        // walls.
        double coldWallSegmentWidth = 100; // hardcoded, can be changed to user

        // The first room's entry point is preferred; without one, the first start point in the
        // route options is used.
        var entryPointNullSafety = madParam.Space.Rooms.First().EntryPoint;
        if (entryPointNullSafety == null)
        {
            entryPointNullSafety = madParam.Options.RouteOptions.StartList.First();
        }

        var stPt2D = new Point2D(entryPointNullSafety.Position.X, entryPointNullSafety.Position.Y);

        // Each room is scored by the smallest distance from the start point to any outline edge,
        // and the lowest score wins. Example: a start point on one room's boundary scores 0 there,
        // so that room beats any room it is merely close to.
        IRoom room = madParam.Space.Rooms.OrderBy(r => r.Geometry.Data.As<ExtrusionGeometryData>().Outline.ToPolygon2D().Edges.Min(edge => edge.ClosestPointTo(stPt2D).DistanceTo(stPt2D))).First();

        // Taken before the outline is replaced below, so the overlap test uses the unsmoothed
        // outline.
        var rPolygon = room.Geometry.Data.As<ExtrusionGeometryData>().Outline.ToPolygon2D();

        // A non-wall obstacle is kept when one of its vertices lies inside the room or a room
        // vertex lies inside it; two shapes that cross with no vertex inside the other are not
        // kept.
        var obstacles = madParam.Space.Obstacles.Where(o => !o.IsWall()).Where(o =>
        {
            var outline = o.Geometry.Data.As<ExtrusionGeometryData>();
            var overlap1 = outline.Outline.Vertices.Any(v => rPolygon.EnclosesPoint(v.ToPoint2D()));

            var obstaclePolygon= outline.Outline.ToPolygon2D();
            var overlap2 = rPolygon.Vertices.Any(v => obstaclePolygon.EnclosesPoint(v));
            return overlap1 || overlap2;
        }).ToList();

        // Collected from all ColdWall obstacles in the space, not only those overlapping the
        // chosen room.
        var oColdWalls = madParam.Space.Obstacles.Where(o => o.Type==ObstacleType.ColdWall).Select(o => (Obstacle)o).ToList();// cold walls in obstacles

        // The smoothed outline overwrites the room's own geometry, so the input parameter is
        // changed and later reads see the smoothed shape.
        var outlines = ((Room)room).Geometry.ExtrusionData.Outline.GetSmoothLineSegments(
            coldWallSegmentWidth / 2, false).ToPolygon();

        ((Room)room).Geometry.ExtrusionData.Outline = outlines;

        // Besides the segments, GetColdWalls yields inward directions, and both go into the room
        // space below.
        var coldWalls = ((Room) room).GetColdWalls(oColdWalls, coldWallSegmentWidth,
            out var noInsideClosedPolygon, out var ongInWardDirections);

        //coldWalls:list<LineSegment2>
        var envObjectCollection = CreateEnvObjectCollection(room, obstacles, stPt2D, coldWalls, ongInWardDirections);
        // Check if environment is loaded properly
        CheckIfEnvironmentLoadedProperly(envObjectCollection, madParam);
        // make distance from wall a user input 
        envObjectCollection.Room.DistanceFromWall = (float) madParam.Options.RouteOptions.WallClearance;

        return envObjectCollection;
    }

    /// <summary>
    /// A method to check if there are all cold walls, if user changed floor parameters for example,
    /// location of pipes path and tube itself are lost. Because in envObjectCollection method outlines is shrunk.
    /// That is why i check if there are the same number of cold walls, in another case
    /// area will not be colored because algorithm cannot compute cold walls properly
    /// </summary>
    /// <param name="eoc">environment object collection</param>
    /// <param name="madParam">mad parameter</param>
    private void CheckIfEnvironmentLoadedProperly(EnvironmentObjectCollection eoc, IMADParameter madParam)
    {
        var oColdWalls = madParam.Space.Obstacles.Where(o => o.Type==ObstacleType.ColdWall).Select(o => (Obstacle)o).ToList();// cold walls in obstacles
        // Only a count mismatch is recorded; matching counts leave IsLoadedProperly unchanged.
        if (eoc.Room.ColdWallList.Count != oColdWalls.Count)
        {
            eoc.Room.IsLoadedProperly = false;
        }
    }

    private void InitializeTDSEnvironment()
    {
        double coldWallSegmentWidth = 100; // hardcoded, can be changed to user
        roomDict = new Dictionary<string, MADParameter>();
        // Builds one environment per room. Entry points, cold walls, inward directions and
        // obstacles go into lists aligned by index, and the final Select pairs them with rooms by
        // position.
        var rooms = _madEnv.Space.Rooms;

        var entryPoints = new List<Point2D>();
        var coldWallList = new List<List<LineSegment2>>();
        bool useManualEntryPoint = true;
        bool autoCreateColdWallFromDirection = true;
        bool processCoveringEveryWall = false;
        bool highChar = true;
        // Obstacles whose type matches one of these names are dropped before the per-room overlap
        // test, while cold walls are computed from the unfiltered obstacle list.
        List <string> filterObstacleType = new List<string> { "column", "railing", "wall", "door", "window" };
        var allObs = _madEnv.Space.Obstacles
            .Where(o => !o.IsObstacleFiltered(filterObstacleType)).ToList();

        var roomObs = new List<List<IObstacle>>();
        var inWardDirections = new List<List<Vector2>>();

        // create cold walls to save in Room
        var oColdWalls = new List<List<Obstacle>>();

        foreach (var r in rooms)
        {
            var room = (Room) r;
            #region MAD mimics

            // Keeps the unsmoothed outline: the room geometry is replaced with the smoothed one,
            // but the obstacle test below still uses this original.
            var outlines = ((Room) r).Geometry.ExtrusionData.Outline;
            var outlineEdges = outlines.GetSmoothLineSegments(
                coldWallSegmentWidth / 2, false);
            ((Room) r).Geometry.ExtrusionData.Outline = outlineEdges.ToPolygon();

            // ongInWardDirections: should be stored
            var coldWalls = room.GetColdWalls(_madEnv.Space.Obstacles.OfType<Obstacle>().ToList(), coldWallSegmentWidth,
                out var roomColdWalls, out var ongInWardDirections);

            // coldWalls is passed both as out and as the last argument, so GetEntryPoint may
            // replace the list the caller keeps in coldWallList.
            var entryPoint = room.GetEntryPoint(_madEnv.Space, coldWallSegmentWidth, out coldWalls,
                useManualEntryPoint, autoCreateColdWallFromDirection, processCoveringEveryWall,
                highChar, coldWalls);

            // The same 2D entry point feeds both the environment and the per-room parameter set.
            var stPoint = new Point2D(entryPoint.Position.X, entryPoint.Position.Y);
            entryPoints.Add(stPoint);
            coldWallList.Add(coldWalls);
            inWardDirections.Add(ongInWardDirections);
            oColdWalls.Add(roomColdWalls);

            // Unlike the single-parameter path, only obstacle vertices inside the room count; room
            // vertices inside an obstacle are not tested.
            var obstacles = allObs.Where(o =>
            {
                var outline = o.Geometry.Data.As<ExtrusionGeometryData>();
                return outline.Outline.Vertices.Any(v =>
                    outlines.ToPolygon2D().EnclosesPoint(v.ToPoint2D()));
            }).ToList();

            roomObs.Add(obstacles);

            // Every room's entry gets the environment's Id as its parameter Id, while its
            // dictionary key is the room id.
            AddRoomToDict(_madEnv.Id, room, obstacles, roomColdWalls, stPoint);

            #endregion
        }

        var collection = rooms.Select((r, i) =>
                CreateEnvObjectCollection(r, roomObs[i], entryPoints[i], coldWallList[i], inWardDirections[i]))
            .ToList();

        Simulator.EnvironmentMediator.SetEnvironmentObjects(collection);
    }

    private EnvironmentObjectCollection CreateEnvObjectCollection(IRoom room, List<IObstacle> obstacles,
        Point2D entryPoint, List<LineSegment2> coldWalls,
        List<Vector2> inWardDirections)
    {
        // The entry point, cold-wall segments and their inward directions go together into the
        // room space.
        var nSpace = room.ToSpace(entryPoint, coldWalls,
            inWardDirections, room.Description);
        // A null or empty room id gets a fresh Guid as the environment id, so lookups by that id
        // miss roomDict. Obstacles are converted with the space's Z rotation, and a null list
        // gives none.
        var envObjectCollection = new EnvironmentObjectCollection
        {
            EnvironmentId =
                string.IsNullOrEmpty(room.Id) ? Guid.NewGuid().ToString() : room.Id,
            Room = nSpace,
            Obstacles = obstacles?.Select(o => o.ToObstacle(nSpace.RotationZ)).ToList() ?? new List<Models.Obstacle>()
        };
        return envObjectCollection;
    }

    private MADParameter GetRoomJsonById(string id)
    {
        // Returns null for unknown ids; ContainsKey throws for a null id, which GetActiveParameter
        // avoids by passing the empty string instead.
        if (!roomDict.ContainsKey(id))
        {
            return null;
        }

        return roomDict[id];
    }

    public IDisplayObjectInfoService GetDisplayObjectInfoService()
    {
        // Each call returns a new service instance.
        return new DisplayObjectInfoService();
    }
}
