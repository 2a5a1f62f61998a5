namespace BelviLix.Plugins.Models.CustomerData
{
    /// <summary>
    /// The manufacturer a plug-in belongs to (set by the manufacturer's plug-in at start) and its captions.
    /// </summary>
    public class CustomerSpecificData
    {
        public static string ManufacturerName { get; set; } = "BelviLix";

        public static string ManufacturerId { get; set; } = "BELVILIX";

        public static string ModuleId { get; set; } = "BELVILIX";

        public string MessageBoxCaption { get; set; }
    }
}
