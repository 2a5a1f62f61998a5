using BelviLix.AutoDesign.Common.Interfaces.Models;

namespace BelviLix.AutoDesign.Common.Models.Configuration.Args
{
    /// <summary>
    /// Arguments the configuration is initialized with: the applications this process runs for.
    /// </summary>
    public class ConfigurationArgs
    {
        public IApplicationInfo CurrentApp { get; set; }
        public IApplicationInfo DesignApp { get; set; }
        public IApplicationInfo PlatformApp { get; set; }
        public IApplicationInfo MADAPI { get; set; }
    }
}
