/*
 * Creates MAD exceptions for this module's error codes. The friendly and developer messages come
 * from the resource texts of the code, and the error code is built from the level, the module
 * abbreviation and the code's name.
 */
using System;
using BelviLix.AutoDesign.Common.Enums;
using BelviLix.AutoDesign.Common.Exceptions;
using BelviLix.AutoDesign.Common.Interfaces.Factories;
using BelviLix.AutoDesign.Common.Interfaces.Services;
using BelviLix.AutoDesign.Common.Services;
using BelviLix.AutoDesign.Engine.Adapter.Enums.Internal;

namespace BelviLix.AutoDesign.Engine.Adapter.Extensions.Internal
{
  /// <summary>
  /// Creates exceptions with the error codes of this module; the friendly message is the registered
  /// text of the code, the developer message its unlocalized text plus the given one.
  /// </summary>
  public static class MADExceptionFactoryInternalExtensions
  {
    private static string CurrentModuleAbbreviation => StaticValues.CurrentModuleAbbreviation;

    /// <summary>
    /// Resolved from the DI container on first use and then kept, so the container must be set up
    /// before the first exception is created.
    /// </summary>
    private static Lazy<IAppServices> _Services { get; } = new Lazy<IAppServices>(() => DIContainer.Instance.Resolve<IAppServices>());
    private static IAppServices Services => _Services.Value;

    public static MADException Create(this IMADExceptionFactory factory, ErrorLevel level, ErrorCode code, Exception innerException = null)
    {
      // Same as the overload below but with no developer message, so the developer text is just
      // the unlocalized resource.
      return Create(factory, level, code, (string)null, innerException);
    }

    public static MADException Create(this IMADExceptionFactory factory, ErrorLevel level, ErrorCode code, string developerMessage, Exception innerException = null)
    {
      string friendly = Services.Resources.GetTextResource(code);
      // The unlocalized text, which is the base of the developer message.
      string developer = Services.Resources.GetTextResource(code, false);
      // A null or empty extra message leaves the text unchanged; otherwise it is appended after
      // one space. For example, "Routing failed." and "timeout" give "Routing failed. timeout".
      if (!string.IsNullOrEmpty(developerMessage))
        developer = $"{developer} {developerMessage}";

      // code.ToString("G") gives the enum name, such as ROUTING_FAILED, which is combined with the
      // level and the module abbreviation into the error code.
      return factory.Create(level,
                            Services.ErrorCodeFactory.Create(level, CurrentModuleAbbreviation, code.ToString("G")),
                            friendly, developer, innerException);
    }
  }
}
