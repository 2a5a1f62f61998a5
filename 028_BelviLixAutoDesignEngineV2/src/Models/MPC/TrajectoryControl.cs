using BelviLix.AutoDesign.Engine.Interfaces.Domain.MPC;

namespace BelviLix.AutoDesign.Engine.V2.Models.MPC;

/// <summary>
/// The control sampled for one trajectory at one step, and the trajectory of the previous step it
/// continues.
/// </summary>
public class TrajectoryControl : ITrajectoryControl
{
    public TrajectoryControl(int trajectoryIndex, int previousSampleIndex, float[] control)
    {
        TrajectoryIndex = trajectoryIndex;
        PreviousSampleIndex = previousSampleIndex;
        Control = control;
    }

    public int TrajectoryIndex { get; }

    public int PreviousSampleIndex { get; }

    public float[] Control { get; }
}
