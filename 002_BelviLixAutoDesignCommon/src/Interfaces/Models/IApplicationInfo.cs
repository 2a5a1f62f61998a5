/*
 * Describes a running application by type and title, and keeps its version both as a Version
 * object and as a string.
 */
using System;
using BelviLix.AutoDesign.Common.Enums;

namespace BelviLix.AutoDesign.Common.Interfaces.Models
{
    /// <summary>
    /// Information about a running application.
    /// </summary>
    public interface IApplicationInfo
    {
        AppType Type { get; set; }
        string Title { get; set; }
        Version Version { get; set; }
        string VersionStr { get; set; }
    }
}
