/*
 * Gives any engine domain extension the engine version, parsed from the shared constant; the
 * extension instance itself is never read.
 */
using BelviLix.AutoDesign.Engine.Shared.Interfaces;
using System;

namespace BelviLix.AutoDesign.Engine.Shared.Extensions
{
  public static class IEngineDomainExtensionExtensions
  {
    public static Version GetEngineVersion(this IEngineDomainExtension domainExtensions)
    {
      return new Version(SharedVersion.EngineVersion1);
    }
  }
}
