using System;
using BelviLix.AutoDesign.Common.Enums;
using BelviLix.AutoDesign.Common.Enums.Internal;
using BelviLix.AutoDesign.Common.Interfaces.Services;
using BelviLix.AutoDesign.Common.Services;

namespace BelviLix.AutoDesign.Common.Extensions.Internal
{
    /// <summary>
    /// Logging with the message codes of the common module.
    /// </summary>
    internal static class LoggerInternalExtensions
    {
        /// <summary>
        /// Logs an info message: the registered text of the code, with the details put in its {0}
        /// placeholder (or after the text when it has none).
        /// </summary>
        internal static void LogMessage(this ILogger logger, MessageCode code, string details = null)
        {
            string text = Services.Resources.GetTextResource(ResourceServiceInternalExtensions.GetKey(code));
            logger.Log(ErrorLevel.INFO,
                       Services.ErrorCodeFactory.Create(ErrorLevel.INFO, ModuleAbbreviation, code.ToString("G")),
                       string.IsNullOrEmpty(details) ? text
                       : text.Contains("{0}") ? string.Format(text, details) : $"{text} {details}");
        }

        internal const string ModuleAbbreviation = "COMMON";

        private static Lazy<IAppServices> _Services { get; } = new Lazy<IAppServices>(() => DIContainer.Instance.Resolve<IAppServices>());
        private static IAppServices Services => _Services.Value;
    }
}
