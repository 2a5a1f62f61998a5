namespace RenriRix.Data.Cloud
{
    /// <summary>
    /// A move from one feature to another, as the product service names it.
    /// </summary>
    public class OperationSwitchInfo
    {
        public string FeatureKey { get; set; }
        public string ModuleKey { get; set; }
        public object OperationData { get; set; }
    }
}
