/*
 * Holds the engine version string that GetEngineVersion parses into a Version.
 */
namespace BelviLix.AutoDesign.Engine.Shared
{
  static class SharedVersion
  {
    public const string EngineVersion1 = "1.0";
  }
}
