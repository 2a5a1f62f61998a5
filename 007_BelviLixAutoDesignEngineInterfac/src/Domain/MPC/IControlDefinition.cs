namespace BelviLix.AutoDesign.Engine.Interfaces.Domain.MPC
{
    /// <summary>
    /// Shape of a control: values per step, steps and trajectories.
    /// </summary>
    public interface IControlDefinition
    {
        int ControlDimension { get; }
        int TrajectoryCount { get; set; }
        int ControlSteps { get; set; }
        string GetControlValueName(int index);
    }
}
