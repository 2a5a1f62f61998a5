namespace BelviLix.AutoDesign.Engine.Interfaces.Domain.MPC
{
    /// <summary>
    /// Gives the feature vector of an environment (for the ML predictions).
    /// </summary>
    public interface IEnvironmentDataProvider
    {
        float[] GetFeaturesData(string envId);
    }
}
