namespace BelviLix.AutoDesign.ML.RadiatorConnections.Score.Interfaces.Services
{
    /// <summary>
    /// Default values of the routing, per design domain.
    /// </summary>
    public interface IDefaultValuesProvider
    {
        IRadiatorConnectionsDefaultValues RadiatorConnections { get; }
    }
}
