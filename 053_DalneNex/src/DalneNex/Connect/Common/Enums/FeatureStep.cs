namespace DalneNex.Connect.Common.Enums
{
    /// <summary>
    /// Steps of a feature run, in order.
    /// </summary>
    public enum FeatureStep
    {
        NotStarted = 0,
        PreOperation,
        Operation,
        PostOperation,
        End
    }
}
