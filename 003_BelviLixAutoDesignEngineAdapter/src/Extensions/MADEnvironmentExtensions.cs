using BelviLix.AutoDesign.Models;
using BelviLix.AutoDesign.Models.Interfaces;

namespace BelviLix.AutoDesign.Engine.Adapter.Extensions
{
  public static class MADEnvironmentExtensions
  {
    /// <summary>
    /// Builds underfloor-heating defaults, copying only Id and Space from the environment.
    /// </summary>
    public static IMADParameter ToDefaultUFHMADParameter(this MADEnvironment env)
    {
      MADParameter param = new MADParameter().SetDefaultUFHValues();
      param.Id = env.Id; // NOTE: Actually the extension does not change this but let's keep explicit.
      param.Space = env.Space;
      return param;
    }
  }
}
