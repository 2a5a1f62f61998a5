using System;
using BelviLix.AutoDesign.Common.Interfaces.Models;

namespace BelviLix.AutoDesign.Common.Interfaces.Services
{
    /// <summary>
    /// Information about the running process and the applications it serves.
    /// </summary>
    public interface IRuntimeService
    {
        IApplicationInfo CurrentApp { get; }
        IApplicationInfo DesignApp { get; }
        IApplicationInfo PlatformApp { get; }
        Guid SessionGuid { get; }
    }
}
