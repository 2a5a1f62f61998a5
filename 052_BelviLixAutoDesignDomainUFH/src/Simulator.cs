/*
 * Applies edits and commands to whichever environment its EnvironmentMediator currently holds, and
 * reruns pattern routing over the simulation blocks. Moves, rotations, resizes and additions go to
 * that environment and mostly raise the mediator's changed flag, while changes to a simulation
 * block itself do not. Update and UpdateEnvironment each guard against re-entry with a flag
 * cleared in finally, so a nested call made while one is running returns at once. A single
 * PatternRouter, built with a SimulationBlockValidationService, serves both AddSimulationBlock and
 * Update.
 */
using BelviLix.AutoDesign.Domain.Common.Extensions;
using BelviLix.AutoDesign.Domain.Common.Models;
using BelviLix.AutoDesign.Domain.UFH.Actions;
using BelviLix.AutoDesign.Domain.UFH.Enums;
using BelviLix.AutoDesign.Domain.UFH.Factories;
using BelviLix.AutoDesign.Domain.UFH.Models;
using BelviLix.AutoDesign.Domain.UFH.Proprietary.Interfaces;
using BelviLix.AutoDesign.Domain.UFH.Routing;
using BelviLix.AutoDesign.Domain.UFH.Services;
using BelviLix.AutoDesign.Engine.Interact.Enums;
using BelviLix.AutoDesign.Engine.Interfaces.Domain.MPC;
using BelviLix.AutoDesign.Math.Interfaces.Models;
using BelviLix.AutoDesign.Math.Models;

namespace BelviLix.AutoDesign.Domain.UFH;

public class Simulator : ISimulator, ISimulatorMethods, Engine.Interfaces.MPC.ISimulationMediator {
    private bool flagUpdateSimulationStarted;
    private PatternRouter _patternRouter;

    private int selectedDebugTest;

    /// <summary>
    /// Proxies the current environment's value, so reads and writes follow any switch of the active
    /// environment.
    /// </summary>
    public int MaxControlSteps {
        get => EnvironmentMediator.CurrentEnvironment.MaxControlSteps;
        set => EnvironmentMediator.CurrentEnvironment.MaxControlSteps = value;
    }

    public int SelectedControlDefinition { get; set; }

    public List<IControlDefinition> AllControlDefinition => _allControlDefinition;

    /// <summary>
    /// Four fixed definitions, one per sampling action type, exposed as they are through
    /// AllControlDefinition.
    /// </summary>
    private List<IControlDefinition> _allControlDefinition =
    [
        new ControlDefinition(ActionType.SampleOneSimulationBlock),
        new ControlDefinition(ActionType.SampleTwoSimulationBlockOneColdWall),
        new ControlDefinition(ActionType.SampleTwoSimulationBlockTwoColdWalls),
        new ControlDefinition(ActionType.SampleSimulationBlockSpiral)
    ];


    private List<System.Action> DebugTestActions = [];
    string DebugTestText = "";
    public string CurrentMethod { get; set; }

    internal bool CopyingSimulation { get; private set; }

    IEnvironmentMediator ISimulator.EnvironmentMediator => EnvironmentMediator;

    internal EnvironmentMediator EnvironmentMediator {
        get;
    }

    private Environment Environment => EnvironmentMediator.CurrentEnvironment;

    // The V1 engine's simulation mediator: this simulator and the environments of its mediator.
    ISimulator Engine.Interfaces.MPC.ISimulationMediator.Simulator => this;
    /// <summary>
    /// Null when the mediator has no current environment.
    /// </summary>
    string Engine.Interfaces.MPC.ISimulationMediator.GetActiveEnvironmentId() => EnvironmentMediator.CurrentEnvironment?.Id;
    IEnvironment Engine.Interfaces.MPC.ISimulationMediator.GetEnvironmentById(string envId) => EnvironmentMediator.GetEnvironmentById(envId);
    void Engine.Interfaces.MPC.ISimulationMediator.AddAdditionalEnvironmentIds(string envId, string id) => EnvironmentMediator.AddAdditionalEnvironmentIds(envId, id);

    /// <summary>
    /// The mediator and router are created once and live as long as the simulator; the Environment
    /// property always resolves through the mediator's current environment.
    /// </summary>
    public Simulator() {
        EnvironmentMediator = new EnvironmentMediator();
        _patternRouter = new PatternRouter(new SimulationBlockValidationService());
    }

    public IVector3<double> GetObjectPosition(int objID) {
        var obj = Environment.GetSimulationObject(objID);
        if (obj == null) {
            return new Vector3();
        }

        return obj.Position.GetWorldValue();
    }

    public void SetObjectPosition(int objID, IVector3<double> p) {
        var simulationObject = Environment.GetSimulationObject(objID);
        // Returns when the object is missing, because the null-conditional yields null and null is
        // not false, or when it is frozen.
        if (simulationObject?.Freeze != false) {
            return;
        }

        var position0 = p;

        // Connection points and simulation blocks move without raising the changed flag; every
        // other type raises it. The parent is taken as a SimulationBlock, and the result of the
        // as-cast is used directly.
        if (simulationObject.Type == ObjectType.ConnectionPoint) {
            //Clips point position into simulation block
            var block = ((ConnectionPoint)simulationObject).Parent as SimulationBlock;
            position0 = block.GetClosestPoint(new Vector3(position0.X, position0.Y, 0));
        }
        else if (simulationObject.Type != ObjectType.SimulationBlock) {
            EnvironmentMediator.SetEnvironmentChanged(true);
        }

        simulationObject.Position.SetByWorldValue(position0);
    }

    public void RotateObject(int objID, float angle) {
        var simulationObject = Environment.GetSimulationObject(objID);
        if (simulationObject?.Freeze != false) {
            return;
        }

        simulationObject.RotationZ += angle;
        // Block rotation wraps once past 360, e.g. 350 + 20 gives 370 and then 10; negative angles
        // are kept. Blocks return before the flag is raised, while other objects raise it.
        if (simulationObject.Type == ObjectType.SimulationBlock) {
            if (simulationObject.RotationZ > 360) {
                simulationObject.RotationZ -= 360;
            }

            return;
        }

        EnvironmentMediator.SetEnvironmentChanged(true);
    }

    public void ResizeObject(int objID, float dSx, float dSy) {
        var simulationObject = Environment.GetSimulationObject(objID);
        if (simulationObject?.Freeze != false) {
            return;
        }

        var size0 = simulationObject.Size;
        Double3 size = new(size0.X + dSx, size0.Y + dSy, size0.Z);
        // Only rooms and blocks take the new size, e.g. 400×300 with dSx 20 and dSy -10 becomes
        // 420×290 with Z kept; other types keep their size.
        if (simulationObject.Type is ObjectType.Space or ObjectType.SimulationBlock) {
            simulationObject.Size = size;
        }

        if (simulationObject.Type != ObjectType.SimulationBlock) {
            //Size of the Simulation block does not cause other objects to evaluate
            EnvironmentMediator.SetEnvironmentChanged(true);
        }
    }

    /// <summary>
    /// Find object's id which is closest to specified position.
    /// </summary>
    public int? FindClosestObject(IVector3<double> p) {
        // The room is always a candidate, then the nearest obstacle, then each block and its
        // connection point, and a later candidate wins only with a strictly smaller distance.
        // Blocks count only within GetSize() of their local position, and connection points only
        // within twice their size X. Example: room 30, obstacle 12 and a block at 5 with size 10
        // picks the block; a connection point at 4 with size X 1 is ignored because 4 is not below
        // 2.
        var position = p;
        Vector3 target = new Vector3(position.X, position.Y, 0);
        float distance = float.MaxValue;
        int? closestID = null;

        Space space = Environment.GetRoom();
        double roomDistance = space.GetClosestPoint(target).DistanceTo(target);

        if (roomDistance < distance) {
            closestID = space.ObjectID;
            distance = (float)roomDistance;
        }

        var obstacles = Environment.GetObstacles();
        if (obstacles.Count > 0) {
            (int objID, double distance) obstacle = obstacles.Select(obs => {
                double distance = obs.GetClosestPoint(target).DistanceTo(target);
                return (obs.ObjectID, distance);
            }).OrderBy(tuple => tuple.distance).FirstOrDefault();

            if (obstacle.distance < distance) {
                closestID = obstacle.objID;
                distance = (float)obstacle.distance;
            }
        }

        for (int i = 0; i < Environment.GetSimulationBlockTree().GetNodeCount(); i++) {
            var block = Environment.GetSimulationBlockTree().GetNodeFrom(i) as SimulationBlock;
            if (block is null) {
                continue;
            }

            double blockDistance = block.Position.LocalPoint.DistanceTo(target);
            if (blockDistance < distance && blockDistance < block.GetSize()) {
                closestID = block.ObjectID;
                distance = (float)blockDistance;
            }

            double cpDistance = block.ConnectionPointPosition.DistanceTo(target);
            if (cpDistance < distance && cpDistance < 2 * block.ConnectionPoint.Size.X) {
                closestID = block.ConnectionPoint.ObjectID;
                distance = (float)cpDistance;
            }
        }

        return closestID;
    }

    public void SetCurrentTaskGoal(string goal) {
        Environment.SetTargetPattern(goal);
    }

    /// <summary>
    /// Updates/overrides all set parameters from (passed) external environment
    /// into currently active (internal) environment.
    /// </summary>
    /// <param name="nEnvironment">external environment</param>
    public void UpdateEnvironment(IEnvironment nEnvironment) {
        // A nested call made while a copy is in progress returns at once; finally clears the flag
        // even if copying or history recording throws.
        if (CopyingSimulation) {
            return;
        }
        try {
            CopyingSimulation = true;
            EnvironmentMediator.CurrentEnvironment.CopyFrom(nEnvironment, false);
            // History is recorded only when enabled, labelled with CurrentMethod, and after the
            // copy, so it is taken from the updated environment.
            if (EnvironmentMediator.RecordHistory) {
                EnvironmentMediator.AddHistoryForCurrent(CurrentMethod);
            }
        }
        finally {
            CopyingSimulation = false;
        }
    }

    /// <summary>
    /// Collects block Ids in tree node order, skipping nodes that are not simulation blocks.
    /// </summary>
    public int[] GetSimulationBlockObjectIDs() {
        List<int> blockIDsCollection = new();
        for (int i = 0; i < Environment.GetSimulationBlockTree().GetNodeCount(); i++) {
            var currentNode = Environment.GetSimulationBlockTree().GetNodeFrom(i) as SimulationBlock;
            if (currentNode is null) {
                continue;
            }

            blockIDsCollection.Add(currentNode.ObjectID);
        }

        return blockIDsCollection.ToArray();
    }

    /// <summary>
    /// Update after environment update
    /// </summary>
    /// <param name="objID">object that was updated</param>
    public void Update(int objID) {
        // Uses the same re-entry guard as UpdateEnvironment, with its own flag.
        if (flagUpdateSimulationStarted) {
            return;
        }

        try {
            flagUpdateSimulationStarted = true;
            UpdateInternal(objID);
        }
        finally {
            flagUpdateSimulationStarted = false;
        }
    }

    /// <summary>
    /// Re-routes each enabled block that has a sub-space (index -1 means none) against that single
    /// sub-space, the collision areas and the room outline. Only then does it rebuild the tree for
    /// objID and merge blocks, so merging works on the new patterns.
    /// </summary>
    private void UpdateInternal(int objID) {
        var room = Environment.GetRoom();

        var designedAreaPts = room.GetWorldPoints();
        for (int i = 0; i < Environment.GetSimulationBlockTree().GetNodeCount(); i++) {
            if (Environment.GetSimulationBlockTree().GetNodeFrom(i) is not SimulationBlock simulationBlock) {
                continue;
            }

            if (simulationBlock.FlagEnable == false || simulationBlock.SubSpaceIndex == -1) {
                continue;
            }

            var UFHSubSpaces = new List<Space> { Environment.GetSubSpaces()[simulationBlock.SubSpaceIndex] };
            _patternRouter.UpdatePattern(simulationBlock, UFHSubSpaces,
                Environment.GetObjectsCollisionAreaPoints(), designedAreaPts);
        }

        Environment.UpdateTreeStructure(room, objID);
        Environment.MergeAllSimulationBlocks();
    }

    public void AddSimulationBlock(float[] position, float[] size, float rotation,
        float[] edgeDistance, int patternDirection, float fillSpacing, float width, float firstLength,
        float secondLength, float generationAngle, float collisionDistance, bool reverseFillDirection) {
        Space room = Environment.GetRoom();
        var targetSpace = Environment.GetTargetSpace(0);

        // Blocks attach to target space 0; when it is empty, a sub-space is first made from the
        // whole room so routing has an area to fill.
        if (targetSpace.Count == 0) {
            Environment.AddSubSpaceFrom(room);
            targetSpace = Environment.GetTargetSpace(0);
        }


        // position and size need at least two entries each; patternDirection is cast to Direction.
        var sb = new SimulationBlock(true, new Vector3(position[0], position[1], 0),
            new Vector3(size[0], size[1], 0), rotation, edgeDistance, (Direction)patternDirection,
            fillSpacing, width, firstLength, secondLength, generationAngle, collisionDistance,
            reverseFillDirection);

        // The block is parented to the room and its connection point tied to the room entry point
        // before routing. It is registered with the environment under index 0 only after routing.
        room.AddChild(sb);
        sb.ConnectionPoint.ConnectToPoint = room.EntryPoint.LocalPoint;
        _patternRouter.UpdatePattern(sb, targetSpace,
            Environment.GetObjectsCollisionAreaPoints(), room.GetWorldPoints());
        Environment.AddSimulationBlock(0, sb);
    }

    public void AddObstacle(float[] position, float[] size, float rotation) {
        var obs = ObstacleFactory.Instance.Create(
            new Vector3(position[0], position[1], 0),
            new Vector3(size[0], size[1], 0), rotation);
        // The fixed 50 is passed where SetEnvironmentObjects passes the room's DistanceFromWall.
        Environment.AddObstacle(obs, 50);
        EnvironmentMediator.SetEnvironmentChanged(true);
    }

    /// <summary>
    /// Spacing related to simulator.
    /// </summary>
    public Dictionary<string, double> GetSpacingForEnvironments() {
        // Reads only the current environment's room, while SetSpacingForEnvironments writes every
        // room; the keys are the room property names.
        var spacings = new Dictionary<string, double>();
        var room = EnvironmentMediator.CurrentEnvironment.GetRoom();
        spacings.Add("TargetFillSpacing", room.TargetFillSpacing);
        spacings.Add("TargetDenserFillSpacing", room.TargetDenserFillSpacing);
        spacings.Add("ColdAreaSize", room.ColdAreaSize);
        spacings.Add("DistanceFromWall", room.DistanceFromWall);
        return spacings;
    }

    /// <summary>
    /// Shrinks the room polygon to 0.8 of its size about its centroid, e.g. a 10 by 10 room becomes
    /// 8 by 8, so its area falls to 64%.
    /// </summary>
    public void ScaleRoom() {
        var polygon = Environment.GetRoom().Geometry.Polygon;
        var originalArea = polygon.Area(1000);
        var scaleFactor = 0.8;
        var newPolygon = polygon.Scale(scaleFactor, polygon.GetCentroid());
        var newArea= newPolygon.Area(1000);        
        Environment.ModifyRoom(newPolygon);
        EnvironmentMediator.SetEnvironmentChanged(true);
    }

    /// <summary>
    /// Currently available pattern types.
    /// </summary>
    public List<string> GetPatternTypes() {
        // The G format yields enum member names, one string per PatternType value, ordered by
        // underlying value.
        return Enum.GetValues<PatternType>().Select(x => x.ToString("G")).ToList();
    }
}
