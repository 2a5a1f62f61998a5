/*
 * Logs adapter messages and exceptions through ILogger, building each entry's code with the shared
 * error code factory from the severity, this module's abbreviation and an enum member name. The
 * app services are resolved from the global DIContainer the first time any method here runs, so
 * IAppServices must be registered by then. Overloads without explicit text look it up through the
 * resource service.
 */
using BelviLix.AutoDesign.Common.Enums;
using BelviLix.AutoDesign.Common.Interfaces.Services;
using BelviLix.AutoDesign.Common.Services;
using BelviLix.AutoDesign.Engine.Adapter.Enums.Internal;
using System;

namespace BelviLix.AutoDesign.Engine.Adapter.Extensions.Internal
{
  public static class LoggerInternalExtensions
  {
    private static string CurrentModuleAbbreviation => StaticValues.CurrentModuleAbbreviation;

    /// <summary>
    /// Lazy defers container resolution until first use and then reuses the same services instance
    /// for every later call.
    /// </summary>
    private static Lazy<IAppServices> _Services { get; } = new Lazy<IAppServices>(() => DIContainer.Instance.Resolve<IAppServices>());
    private static IAppServices Services => _Services.Value;

    #region Information Message

    /// <summary>
    /// The text comes from the resource registered for the message code, so the code must have been
    /// registered (see Installer) or the service's default text is logged.
    /// </summary>
    public static void LogMessage(this ILogger logger, MessageCode code)
    {
      logger.Log(ErrorLevel.INFO, Services.ErrorCodeFactory.Create(ErrorLevel.INFO, CurrentModuleAbbreviation, code.ToString("G")), Services.Resources.GetTextResource(code));
    }

    public static void LogMessage(this ILogger logger, MessageCode code, string message)
    {
      logger.Log(ErrorLevel.INFO, Services.ErrorCodeFactory.Create(ErrorLevel.INFO, CurrentModuleAbbreviation, code.ToString("G")), message);
    }

    /// <summary>
    /// With no code given, the code's name comes from the level's default. For example, ERROR
    /// produces a code built from UNSPECIFIED_ERROR.
    /// </summary>
    public static void LogMessage(this ILogger logger, string message, ErrorLevel level = ErrorLevel.INFO)
    {
      logger.Log(level, Services.ErrorCodeFactory.Create(level, CurrentModuleAbbreviation, level.GetDefaultErrorCode().ToString("G")), message);
    }
    #endregion Information Message

    #region Exception Message

    /// <summary>
    /// Uses the developer message registered for the code, requested non-localized, as the logged
    /// text.
    /// </summary>
    public static void LogException(this ILogger logger, ErrorLevel level, ErrorCode code, Exception innerException = null)
    {
      logger.LogException(level, Services.ErrorCodeFactory.Create(level, CurrentModuleAbbreviation, code.ToString("G")), Services.Resources.GetDeveloperMessage(code, false), innerException);
    }

    public static void LogException(this ILogger logger, ErrorLevel level, ErrorCode code, string message, Exception innerException = null)
    {
      logger.LogException(level, Services.ErrorCodeFactory.Create(level, CurrentModuleAbbreviation, code.ToString("G")), message, innerException);
    }

    #endregion Exception Message
  }
}
