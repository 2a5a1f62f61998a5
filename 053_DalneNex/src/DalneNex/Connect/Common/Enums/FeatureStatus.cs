namespace DalneNex.Connect.Common.Enums
{
    /// <summary>
    /// Outcome of the step before: go on, stop, or continue in another feature.
    /// </summary>
    public enum FeatureStatus
    {
        Unknown = 0,
        Success,
        Fail,
        RedirectToFeature
    }
}
