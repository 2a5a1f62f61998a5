using System.IO;

namespace BelviLix.AutoDesign.Common.Models
{
  /// <summary>
  /// Contains useful information about the local routing service executable.
  /// </summary>
  public class LocalRoutingServiceInfo
  {
    /// <summary>
    /// Constructs a service info class instance
    /// by using a given service executable path.
    /// </summary>
    /// <param name="servicePath">Full path to the local routing service executable.</param>
    public LocalRoutingServiceInfo(string servicePath)
    {
      // Path.GetDirectoryName returns null for a root path or a null path, so FullFolderPath can
      // be null.
      string sFolder = Path.GetDirectoryName(servicePath);

      FullFolderPath = sFolder;

      ExeName = Path.GetFileName(servicePath);
      FullExePath = servicePath;
    }

    /// <summary>
    /// Full path to the folder of the local routing service executable.
    /// </summary>
    public string FullFolderPath { get; }

    /// <summary>
    /// Name of the local routing service executable.
    /// </summary>
    public string ExeName { get; }

    /// <summary>
    /// Full path to the local routing service executable.
    /// </summary>
    public string FullExePath { get; }

  }
}
