using BelviLix.AutoDesign.AppInterfaces.Enums;
using System;

namespace BelviLix.AutoDesign.AppInterfaces.Attributes
{
  /// <summary>
  /// Marks the class of a domain extension assembly that implements a domain feature; the id matches the
  /// extension's manifest id.
  /// </summary>
  [AttributeUsage(AttributeTargets.Class, AllowMultiple = false, Inherited = true)]
  public class DomainExtensionsClassAttribute : Attribute
  {
    public DomainExtensionsClassAttribute(string id, DomainFeature domainFeature)
    {
      Id = id;
      DomainFeature = domainFeature;
    }

    public string Id { get; }

    public DomainFeature DomainFeature { get; }
  }
}
