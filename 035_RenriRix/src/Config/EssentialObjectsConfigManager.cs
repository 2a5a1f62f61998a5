namespace RenriRix.Config
{
    /// <summary>
    /// Settings of the embedded browser engine.
    /// </summary>
    public class EssentialObjectsConfigManager
    {
        /// <summary>
        /// Prefix of the browser engine's worker process names.
        /// </summary>
        public string EOWPNamePrefix { get; set; } = "mcc";
    }
}
