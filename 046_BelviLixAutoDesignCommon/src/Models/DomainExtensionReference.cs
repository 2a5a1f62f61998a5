using BelviLix.AutoDesign.Common.Interfaces.Models;
using System.Linq;

namespace BelviLix.AutoDesign.Common.Models
{
  /// <summary>
  /// A class that is used for referencing domain extensions. Initialized by DomainExtensionReferenceFactory that is a factory pattern.
  /// <para>By using a factory pattern we can retrieve domain extension from only one place which contains all the information about domain extension, that is IModuleControl.</para>
  /// </summary>
  public class DomainExtensionReference : IDomainExtensionReference
  {
    /// <summary>
    /// This is a plain data holder, and the typed factory creates it as a transient.
    /// </summary>
    public string Id { get; set; }
    public string Location { get; set; }
    public string FeatureKey { get; set; }
  }
}
