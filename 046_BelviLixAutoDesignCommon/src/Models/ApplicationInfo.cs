using BelviLix.AutoDesign.Common.Enums;
using BelviLix.AutoDesign.Common.Interfaces.Models;
using System;

namespace BelviLix.AutoDesign.Common.Models
{
  /// <summary>
  /// Contains information about a running application.
  /// </summary>
  public class ApplicationInfo : IApplicationInfo
  {
    /// <summary>
    /// A parameter-less constructor.
    /// 
    /// Used mainly for non-strict data deserialization.
    /// </summary>
    public ApplicationInfo()
    {
      // Intentionally left empty //
    }
    /// <summary>
    /// A parameter-full constructor.
    /// 
    /// Creates an instance of this class by using given parameters.
    /// </summary>
    /// <param name="type">Type of the application.</param>
    /// <param name="title">Display title for the application.</param>
    /// <param name="version">Version for the application.</param>
    public ApplicationInfo( AppType type, string title, Version version )
    {
      Type = type;
      Title = title;
      Version = version;
    }

    /// <summary>
    /// Type of the application.
    ///
    /// Each application should supply this themselves.
    /// </summary>
    public AppType Type { get; set; }

    /// <summary>
    /// Display title for the application.
    /// </summary>
    public string Title { get; set; }
    /// <summary>
    /// Version of the application.
    /// 
    /// Should be set that each application configures their own version here.
    /// 
    /// This can be set using a complete string with dot separated numbers, e.g. "3.2.0"
    /// or component numbers set manually in this class' constructor.
    /// </summary>
    public Version Version { get; set; }
    /// <summary>
    /// Version of the application as a version string.
    /// 
    /// Set to null to reset to unknown version, or set to have another version for
    /// this application.
    /// </summary>
    public string VersionStr
    {
      get
      {
        // Returns null when Version is not set, so an unknown version serializes as null.
        return Version?.ToString();
      }
      set
      {
        // Version.Parse throws on malformed input such as "3.x". Null clears Version instead of
        // throwing.
        Version = value != null ? Version.Parse( value ) : null;
      }
    }
  }
}
