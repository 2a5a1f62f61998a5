using BelviLix.AutoDesign.Common.Enums;
using System;

namespace BelviLix.AutoDesign.Common.Models
{
  /// <summary>
  /// Class for generating consistent shared
  /// identifier strings.
  /// </summary>
  public struct DataShareId
  {
    /// <summary>
    /// Creates new data share identifier with information needed
    /// in the identifier.
    /// </summary>
    /// <param name="identifier">Identifier of the target application the data is sent.</param>
    /// <param name="context">Context name about the type of data that is sent inside the shared mem</param>
    /// <exception cref="ArgumentException">If any parameter is incorrect, e.g. null/empty/whitespace</exception>
    public DataShareId(string identifier, DataShareContext context)
    {
      if (string.IsNullOrEmpty(identifier))
      {
        throw new ArgumentException("Identifier is null/empty", nameof(identifier));
      }

      if (context == DataShareContext.None)
      {
        throw new ArgumentException("Context needs to be other than \"None\"", nameof(context));
      }

      // The context is written by its enum name with the "G" format, so the identifier reads
      // "<ContextName>_<identifier>".
      Id = context.ToString("G") + "_" + identifier;
    }

    /// <summary>
    /// Full data share-friendly identifier string.
    /// </summary>
    public string Id { get; }

    /// <summary>
    /// Creates a new data share ID using a process ID and data share context.
    /// </summary>
    /// <param name="pid">Process ID to create the data share id with.</param>
    /// <param name="context">Context of the shared memory.</param>
    /// <returns>A valid data share ID that uses the pid as the identifier.</returns>
    public static DataShareId CreateFromProcessId(int pid, DataShareContext context)
    {
      // For example, pid 1234 gives the identifier "BelviLix.AutoDesign:1234", prefixed with the
      // context name.
      return new DataShareId($"BelviLix.AutoDesign:{pid}", context);
    }
  }
}
