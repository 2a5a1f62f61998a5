using BelviLix.AutoDesign.Common.Interfaces.Factories;

namespace BelviLix.AutoDesign.API.Internal.Extensions
{
    using BelviLix.AutoDesign.API.Internal.Enum;
    using BelviLix.AutoDesign.Common.Enums;
    using BelviLix.AutoDesign.Common.Exceptions;

    using System;
    using BelviLix.AutoDesign.Common.Extensions;
    using BelviLix.AutoDesign.Common.Interfaces.Services;
    using BelviLix.AutoDesign.Common.Services;
    using ErrorCode = BelviLix.AutoDesign.API.Internal.Enum.ErrorCode;

    /// <summary>
    /// Overloads that build module exceptions with resource text and the formatted error code for
    /// this module.
    /// </summary>
    internal static class MADExceptionFactoryInternalExtensions
    {
        private static IAppServices ModuleServices { get; } = DIContainer.Instance.Resolve<IAppServices>();

        /// <summary>
        /// Takes the default text resource using <paramref name="code"/> and <paramref name="level"/>.
        /// </summary>
        /// <param name="factory"></param>
        /// <param name="level"></param>
        /// <param name="code"></param>
        /// <returns></returns>
        internal static MADException Create(this IMADExceptionFactory factory, ErrorLevel level, ErrorCode code)
        {
            return Create(factory, level, code, (Exception)null);
        }

        /// <summary>
        /// Takes the default text resource using <paramref name="code"/> and <paramref name="level"/>.
        /// Will also use either the <paramref name="innerException"/> or the default developer messagefrom the resources.
        /// </summary>
        /// <param name="factory"></param>
        /// <param name="level"></param>
        /// <param name="code"></param>
        /// <param name="innerException"></param>
        /// <returns></returns>
        internal static MADException Create(this IMADExceptionFactory factory, ErrorLevel level, ErrorCode code, Exception innerException)
        {
            var devmsg = ModuleServices.Resources.GetDeveloperMessage(code);
            // A developer message equal to the default placeholder text counts as absent and is
            // dropped.
            if (!string.IsNullOrEmpty(devmsg) && devmsg.IsDefaultTextResource())
            {
                devmsg = null;
            }

            return Create(factory, level, code, devmsg, innerException);
        }

        /// <summary>
        /// Takes the error code and default developer message resources from the current services.
        /// Resolves the error code using the <paramref name="level"/>.
        /// </summary>
        /// <param name="factory"></param>
        /// <param name="level"></param>
        /// <param name="code"></param>
        /// <param name="customDeveloperMessage"></param>
        /// <param name="innerException"></param>
        /// <returns></returns>
        internal static MADException Create(this IMADExceptionFactory factory, ErrorLevel level, ErrorCode code, 
            string customDeveloperMessage, Exception innerException = null)
        {

            // Both texts are read with localized set to false, so the friendly message is not
            // localized here.
            var friendlymsg = ModuleServices.Resources.GetTextResource(code, false);
            var actualDevmsg = ModuleServices.Resources.GetTextResource(code, false);
            // A custom message is appended after a space; an empty one leaves the resource text
            // alone.
            var devmsg = string.IsNullOrEmpty(customDeveloperMessage)
                ? actualDevmsg 
                : $"{actualDevmsg} {customDeveloperMessage}";

            return Create(factory, level, code, friendlymsg, devmsg, innerException);
        }

        /// <summary>
        /// Resolves the error code using the <paramref name="level"/>.
        /// </summary>
        /// <param name="factory"></param>
        /// <param name="level"></param>
        /// <param name="code"></param>
        /// <param name="friendlyMessage"></param>
        /// <param name="developerMessage"></param>
        /// <param name="innerException"></param>
        /// <returns></returns>
        internal static MADException Create(this IMADExceptionFactory factory, ErrorLevel level, ErrorCode code,
            string friendlyMessage, string developerMessage, Exception innerException = null)
        {

            // The raw error code is formatted with the level before handing it to the underlying
            // factory.
            var errorcode = ModuleServices.ErrorCodeFactory.Create(level, code);

            return factory.Create(level, errorcode, friendlyMessage, developerMessage, innerException);
        }
    }
}
