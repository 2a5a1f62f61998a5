using System;
using BelviLix.AutoDesign.Common.Interfaces.Models;
using BelviLix.AutoDesign.Common.Interfaces.Services;
using BelviLix.AutoDesign.Common.Interfaces.Services.Cryptography;

namespace BelviLix.AutoDesign.Common.Services
{
    /// <summary>
    /// The applications this process runs for, set once per process by Initialize, and the id of this
    /// process' session.
    /// </summary>
    public class RuntimeService : IRuntimeService
    {
        private static IApplicationInfo currentApp;
        private static IApplicationInfo designApp;
        private static IApplicationInfo platformApp;
        private static IApplicationInfo madApi;
        private static readonly Guid sessionGuid = Guid.NewGuid();

        public RuntimeService(IRegistryService registry, IHashCalculationService hashing)
        {
            Registry = registry;
            Hashing = hashing;
        }

        private IRegistryService Registry { get; }
        private IHashCalculationService Hashing { get; }

        /// <summary>
        /// Sets the applications of this process; the current application's type becomes Module.AppType.
        /// </summary>
        public static void Initialize(IApplicationInfo current, IApplicationInfo design, IApplicationInfo platform, IApplicationInfo madApiInfo)
        {
            currentApp = current ?? throw new ArgumentNullException(nameof(current));
            designApp = design;
            platformApp = platform;
            madApi = madApiInfo;
            Module.Module.AppType = current.Type;
        }

        public IApplicationInfo CurrentApp => currentApp;
        public IApplicationInfo DesignApp => designApp;
        public IApplicationInfo PlatformApp => platformApp;
        public IApplicationInfo MADAPI => madApi;
        public Guid SessionGuid => sessionGuid;
    }
}
