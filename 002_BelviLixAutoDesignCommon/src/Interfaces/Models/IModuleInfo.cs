using System;
using System.Reflection;
using BelviLix.AutoDesign.Common.Enums;

namespace BelviLix.AutoDesign.Common.Interfaces.Models
{
    /// <summary>
    /// Information about a module (assembly) of an application.
    /// </summary>
    public interface IModuleInfo
    {
        Assembly Assembly { get; }
        string Name { get; }
        Version Version { get; }
        string ModuleAbbreviation { get; set; }
        string SoftwareAbbreviation { get; set; }
        AppType SoftwareType { get; set; }
    }
}
