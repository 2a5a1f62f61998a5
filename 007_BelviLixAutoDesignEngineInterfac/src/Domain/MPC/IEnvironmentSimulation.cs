namespace BelviLix.AutoDesign.Engine.Interfaces.Domain.MPC
{
    /// <summary>
    /// A simulation of an environment run outside the domain.
    /// </summary>
    public interface IEnvironmentSimulation
    {
    }
}
