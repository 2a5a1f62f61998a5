using System;
using BelviLix.AutoDesign.Common.Enums;
using BelviLix.AutoDesign.Common.Exceptions;
using BelviLix.AutoDesign.Common.Extensions;
using BelviLix.AutoDesign.Common.Interfaces.Services;
using BelviLix.AutoDesign.Common.Services;
using BelviLix.AutoDesign.Logic.Enums.Internal;

namespace BelviLix.AutoDesign.Logic.Extensions.Internal;

/// <summary>
///  Extension methods for the ILogger object.
/// </summary>
internal static class LoggerInternalExtensions
{
    /// <summary>
    ///  Log an info message.
    /// </summary>
    /// <param name="logger">The logger object.</param>
    /// <param name="code">The message code of the message to be logged.</param>
    internal static void LogMessage(this ILogger logger, MessageCode code)
    {
        // The message code name, via the "G" format, becomes part of the logged code, and the text
        // comes from the localized resource for that code.
        logger.Log(ErrorLevel.INFO,
                   Services.ErrorCodeFactory.Create(ErrorLevel.INFO, CurrentModuleAbbreviation, code.ToString("G")),
                   Services.Resources.GetTextResource(code));
    }
    
    /// <summary>
    ///  Log an info message with a custom passed on message string, e.g. to build "Done in 434 ms".
    /// </summary>
    /// <param name="logger">The logger object.</param>
    /// <param name="code">The message code of the message to be logged.</param>
    /// <param name="message">A given message string that shall be sent to the log.</param>
    internal static void LogMessage(this ILogger logger, MessageCode code, string message)
    {
        // Keeps the coded identifier of the message code but uses the caller's text instead of the
        // resource text.
        logger.Log(ErrorLevel.INFO,
                   Services.ErrorCodeFactory.Create(ErrorLevel.INFO, CurrentModuleAbbreviation, code.ToString("G")),
                   message);
    }
    
    /// <summary>
    ///  Logs a simple message using a plain string. The message code will automatically be set to a "generic" value.
    /// </summary>
    /// <param name="logger">The logger object.</param>
    /// <param name="message">A given message string that shall be sent to the log.</param>
    /// <param name="level">The expected error level. Default: INFO</param>
    internal static void LogMessage(this ILogger logger, string message, ErrorLevel level = ErrorLevel.INFO)
    {
        // With no specific code, the code is derived from the level. For example, WARNING logs
        // under UNSPECIFIED_WARNING.
        logger.Log(level, 
                   Services.ErrorCodeFactory.Create(level, CurrentModuleAbbreviation, 
                                                    level.GetDefaultErrorCode().ToString("G")),
                   message);
    }

    /// <summary>
    ///  Logs an exception in the resulting JSON format.
    /// </summary>
    /// <param name="logger">The logger object.</param>
    /// <param name="level">The exception level, e.g. INFO, WARNING, ERROR or FATAL.</param>
    /// <param name="code">A specific error code for the associated exception.</param>
    /// <param name="innerException">
    ///     Optional parameter, of type Exception. Will be used for providing attached technical context.
    /// </param>
    internal static void LogException(this ILogger logger, ErrorLevel level, ErrorCode code, 
                                      Exception? innerException = null)
    {
        // The developer message is looked up unlocalized (false) for the log, while the friendly
        // messages elsewhere stay localized.
        logger.LogException(level, 
                            Services.ErrorCodeFactory.Create(level, CurrentModuleAbbreviation, code.ToString("G")),
                            Services.Resources.GetDeveloperMessage(code, false), innerException);
    }

    /// <summary>
    ///  Logs an exception in the resulting JSON format.
    /// </summary>
    /// <param name="logger">The logger object.</param>
    /// <param name="level">The exception level, e.g. INFO, WARNING, ERROR or FATAL.</param>
    /// <param name="code">A specific error code for the associated exception.</param>
    /// <param name="message">The (detailed) error message.</param>
    /// <param name="innerException">
    ///     Optional parameter, of type Exception. Will be used for providing attached technical context.
    /// </param>
    internal static void LogException(this ILogger logger, ErrorLevel level, ErrorCode code, string message,
                                      Exception? innerException = null)
    {
        logger.LogException(level,
                            Services.ErrorCodeFactory.Create(level, CurrentModuleAbbreviation, code.ToString("G")),
                            message, innerException);
    }
    
    
    #region Properties
    
    // The abbreviation of this module, here called this way to achieve consistent error code creation.
    private static string CurrentModuleAbbreviation => "LOGIC";

    // Lazy initialization is used for the app services object and the resource service, to prevent issues during
    // static object initialization in .NET.
    private static Lazy<IAppServices> _Services { get; } = new(() => DIContainer.Instance.Resolve<IAppServices>());
    /// <summary>
    /// Resolution is deferred to first use, so the container must already be set up by the time
    /// anything is logged.
    /// </summary>
    private static IAppServices Services => _Services.Value;
    
    #endregion
}
