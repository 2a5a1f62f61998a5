namespace BelviLix.AutoDesign.Engine.Interfaces.Domain.MPC
{
    /// <summary>
    /// Encodes an environment as a state vector.
    /// </summary>
    public interface IStateProvider<in TEnv>
    {
        int StateDimension { get; }
        float[] GetEnvironmentState(TEnv env);
    }
}
