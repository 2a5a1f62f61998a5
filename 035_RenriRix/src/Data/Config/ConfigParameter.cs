using RenriRix.Enums;

namespace RenriRix.Data.Config
{
    /// <summary>
    /// What a plug-in asks the configuration for: which controller it is, its version and language.
    /// </summary>
    public class ConfigParameter
    {
        public MCCType ControllerType { get; set; }
        public string PluginVersion { get; set; }
        public string Language { get; set; }
    }
}
