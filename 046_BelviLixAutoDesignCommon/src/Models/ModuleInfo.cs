using BelviLix.AutoDesign.Common.Enums;
using BelviLix.AutoDesign.Common.Extensions;
using BelviLix.AutoDesign.Common.Interfaces.Models;
using System;
using System.Reflection;

namespace BelviLix.AutoDesign.Common.Models
{
  /// <summary>
  /// Contains information about a module.
  /// </summary>
  public class ModuleInfo : IModuleInfo
  {
    /// <summary>
    /// A parameter-less constructor.
    /// 
    /// Used mainly for non-strict data deserialization.
    /// </summary>
    public ModuleInfo()
    {
    }
    /// <summary>
    /// A parameter-full constructor for the module information.
    /// </summary>
    /// <param name="assembly">The .NET assembly object of this module. Note that this class will extract Name and Version info from the assembly automatically.</param>
    /// <param name="moduleAbbr">Two character module abbreviation.</param>
    /// <param name="parentType">The parent application type.</param>
    public ModuleInfo( Assembly assembly, string moduleAbbr, AppType parentType )
    {
      Assembly = assembly;

      // Assembly must not be null here, or GetName throws.
      var name = Assembly.GetName();
      Name = name.Name;
      Version = name.Version;

      ModuleAbbreviation = moduleAbbr;
      SoftwareType = parentType;
      // The abbreviation is taken from parentType once at construction. If SoftwareType is changed
      // later, the abbreviation does not follow.
      SoftwareAbbreviation = parentType.ToAbbreviation();
    }

    /// <summary>
    /// Assembly of this module.
    /// 
    /// Can be used to extract various info from
    /// the AutoCAD module.
    /// </summary>
    public Assembly Assembly { get; }
    /// <summary>
    /// The original names of this module.
    /// 
    /// Automatically extracted from the module
    /// attached to this information object.
    /// </summary>
    public string Name { get; }
    /// <summary>
    /// The version of this module.
    /// 
    /// Automatically extracted from the module
    /// attached to this information object.
    /// </summary>
    public Version Version { get; }

    /// <summary>
    /// Module abbreviation (2 letters, e.g. "HV" for HVAC and "PP" for Pipe)
    /// </summary>
    public string ModuleAbbreviation { get; set; }

    /// <summary>
    /// Software abbreviation (3 letters, e.g. "ACD" for AutoCAD and "RVT" for Revit)
    /// </summary>
    public string SoftwareAbbreviation { get; set; }

    /// <summary>
    /// Type of the software that this module belongs to.
    /// </summary>
    public AppType SoftwareType { get; set; }
  }
}
