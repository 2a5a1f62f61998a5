/*
 * Holds the current Environment and a PatternRouter, and regenerates heating patterns for enabled
 * blocks before rebuilding and merging the block tree. flagEnvChanged is a dirty marker: the
 * mediator and ResetEnvironment set it, IsEnvironmentChanged reads it, and ResetEnvironmentChanged
 * clears it. UpdateEnvironment copies another environment in under the CopyingSimulation guard and
 * can record the result in history keyed by environment Id. Environment must be assigned before
 * most members are used, since they read it directly.
 */
using BelviLix.AutoDesign.Domain.Models;
using BelviLix.AutoDesign.Domain.UFH.Actions;
using BelviLix.AutoDesign.Domain.UFH.Enums;
using BelviLix.AutoDesign.Display.Enums;
using BelviLix.AutoDesign.Engine.Interfaces.MPC;
using BelviLix.AutoDesign.Math.Models;
using BelviLix.AutoDesign.Domain.UFH.Routing;
using BelviLix.AutoDesign.Domain.UFH.Services;

namespace BelviLix.AutoDesign.Domain.UFH;

public class Simulator : ISimulator
{
    private PatternRouter _patternRouter;
    private bool flagEnvChanged = false;

    /// <summary>
    /// One definition per sample action type; the list is fixed at construction and exposed as it
    /// is.
    /// </summary>
    List<IControlDefinition> _allControlDefinition = new List<IControlDefinition>
    {
        new ControlDefinition(ActionType.SampleOneSimulationBlock),
        new ControlDefinition(ActionType.SampleTwoSimulationBlockOneColdWall),
        new ControlDefinition(ActionType.SampleTwoSimulationBlockTwoColdWalls),
        new ControlDefinition(ActionType.SampleSimulationBlockDynamic),
    };
    List<Action> DebugTestActions = new();
    string DebugTestText = "";

    int selectedDebugTest = 0;

    public Simulator()
    {
        _patternRouter = new PatternRouter(new SimulationBlockValidationService());
    }

    /// <summary>
    /// Stored on the current Environment, so it follows environment switches.
    /// </summary>
    public int MaxControlSteps { get => Environment.MaxControlSteps; set => Environment.MaxControlSteps = value; }
    public bool RecordHistory { get; set; }
    public int SelectedControlDefinition { get; set; }
    public List<IControlDefinition> AllControlDefinition
    {
        get
        {
            return _allControlDefinition;
        }
    }
    public SimulationHistory EnvironmentHistory { get; } = new();
    public string CurrentMethod { get; set; }
    IEnvironment ISimulator.Environment => Environment;
    internal Environment Environment { get; set; }
    internal bool CopyingSimulation { get; private set; }

    public void SetCurrentTaskGoal(string goal)
    {
        Environment.SetTargetPattern(goal);
    }

    public void UpdateEnvironment(IEnvironment nEnvironment)
    {
        if (CopyingSimulation)
        {
            return;
        }
        // CopyingSimulation is reset in finally so that a failed copy does not block later copies.
        try
        {
            CopyingSimulation = true;
            Environment.CopyFrom(nEnvironment, false);
            if (RecordHistory)
            {
                // History is keyed by environment Id and tagged with whatever CurrentMethod holds
                // at that moment.
                EnvironmentHistory.AddRecord(Environment.Id, CurrentMethod, Environment);
            }
        }
        finally
        {
            CopyingSimulation = false;
        }
    }

    public bool IsEnvironmentChanged()
    {
        return flagEnvChanged;
    }
    public void ResetEnvironmentChanged()
    {
        SetEnvironmentChanged(false);
    }
    /// <summary>
    /// Marks the environment changed and drops the current control, cost, normalized control and
    /// samples.
    /// </summary>
    public void ResetEnvironment()
    {
        SetEnvironmentChanged(true);

        Environment.CurrentControl = null;
        Environment.CurrentControlCost = null;
        Environment.CurrentControlNormalized = null;
        Environment.CurrentSamples = null;
    }

    internal void SetEnvironmentChanged(bool state)
    {
        flagEnvChanged = state;
    }
    public void ResetCurrentEnvironmentHistory()
    {
        EnvironmentHistory.ResetHistoryRecordsByEnvId(Environment.Id);
    }
    public List<IMPCSolverResult> GetCurrentEnvironmentHistory()
    {
        return EnvironmentHistory.FindHistoryRecordsByEnvironmentId(Environment.Id);
    }

    /// <summary>
    /// Null tree slots are skipped, so the array can be shorter than the node count.
    /// </summary>
    public int[] GetSimulationBlockObjectIDs()
    {
        List<int> IDList = new();
        for (int i = 0; i < Environment.GetSimulationBlockTree().GetNodeCount(); i++)
        {
            SimulationBlock nodeBlock = Environment.GetSimulationBlockTree().GetNodeFrom(i);
            if (nodeBlock != null)
            {
                IDList.Add(nodeBlock.ObjectID);
            }
        }
        return IDList.ToArray();
    }

    /// <summary>
    /// Each enabled block with an assigned subspace (SubSpaceIndex not -1) is re-routed inside that
    /// one subspace, avoiding collision areas within the room outline. Only afterwards is the tree
    /// restructured around objID and the blocks merged, so merging sees the new patterns.
    /// </summary>
    internal void Update(int objID)
    {
        var spaceRoom = Environment.GetRoom();
        var worldPoints = spaceRoom.GetWorldPoints();
        for (int i = 0; i < Environment.GetSimulationBlockTree().GetNodeCount(); i++)
        {
            SimulationBlock nodeBlock = Environment.GetSimulationBlockTree().GetNodeFrom(i);
            if (nodeBlock != null)
            {
                if (nodeBlock.FlagEnable)
                {
                    if (nodeBlock.SubSpaceIndex != -1)
                    {
                        List<Space> targetSpace = new() { Environment.GetSubSpaces()[nodeBlock.SubSpaceIndex] };
                        _patternRouter.UpdatePattern(nodeBlock, targetSpace, Environment.GetObjectsCollisionAreaPoints(), worldPoints);
                    }
                }
            }
        }
        Environment.UpdateTreeStructure(spaceRoom, objID);
        Environment.MergeAllSimulationBlocks();
    }

    public void AddSimulationBlock(float[] position, float[] size, float rotation, float[] edgeDistance, int patternDirection, float fillSpacing, float width, float firstLength, float secondLength, float generationAngle, float collisionDistance, bool reverseFillDirection)
    {
        // The first target space is needed for routing; when there is none, a subspace is created
        // from the whole room.
        var rootSpace = Environment.GetRoom();
        var targetSpaces = Environment.GetTargetSpace(0);
        if (targetSpaces.Count == 0)
        {
            Environment.AddSubSpaceFrom(rootSpace);
            targetSpaces = Environment.GetTargetSpace(0); //update the target space after adding the subspace
        }
        var nBlock = new SimulationBlock(true, new Vector3(position[0], position[1], 0), new Vector3(size[0], size[1], 0), rotation, edgeDistance,
            (Direction)patternDirection, fillSpacing, width, firstLength, secondLength, generationAngle, collisionDistance, reverseFillDirection);
        rootSpace.AddChild(nBlock);
        nBlock.ConnectionPoint.ConnectToPoint = rootSpace.EntryPoint.LocalPoint; //set the initial connect to the parent entry point
        // The pattern is routed before the block is registered with the environment under index 0.
        _patternRouter.UpdatePattern(nBlock, targetSpaces, Environment.GetObjectsCollisionAreaPoints(), rootSpace.GetWorldPoints());
        Environment.AddSimulationBlock(0, nBlock);
    }
}
