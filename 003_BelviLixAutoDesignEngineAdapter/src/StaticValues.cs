/*
 * Shares the module key prefix and the container that Installer stores.
 */
using Castle.Windsor;

namespace BelviLix.AutoDesign.Engine.Adapter
{
  internal static class StaticValues
  {
    internal const string CurrentModuleAbbreviation = "GEN2ADPT";
    internal static IWindsorContainer DefaultContainer { get; set; }
  }
}
