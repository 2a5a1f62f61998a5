using BelviLix.AutoDesign.Engine.Interfaces.Domain.MPC.Result;

namespace BelviLix.AutoDesign.Engine.V2.Models.MPC;

/// <summary>
/// What one trajectory reached in one simulated step: its state and its state and control costs.
/// </summary>
public class MPCSimulationResult : IMPCSimulationResult
{
    public MPCSimulationResult(int trajectoryIndex, int step, float[] state, float stateCost, float controlCost)
    {
        TrajectoryIndex = trajectoryIndex;
        Step = step;
        State = state;
        StateCost = stateCost;
        ControlCost = controlCost;
    }

    public int TrajectoryIndex { get; }

    public int Step { get; }

    public float[] State { get; }

    public float StateCost { get; }

    public float ControlCost { get; }
}
