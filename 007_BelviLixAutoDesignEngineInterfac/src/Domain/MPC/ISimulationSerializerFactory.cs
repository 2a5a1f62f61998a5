namespace BelviLix.AutoDesign.Engine.Interfaces.Domain.MPC
{
    /// <summary>
    /// Creates serializers of simulations.
    /// </summary>
    public interface ISimulationSerializerFactory
    {
    }
}
