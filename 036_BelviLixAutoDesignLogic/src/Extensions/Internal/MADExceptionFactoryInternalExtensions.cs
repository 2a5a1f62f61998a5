using System;
using BelviLix.AutoDesign.Common.Enums;
using BelviLix.AutoDesign.Common.Exceptions;
using BelviLix.AutoDesign.Common.Extensions;
using BelviLix.AutoDesign.Common.Interfaces.Factories;
using BelviLix.AutoDesign.Common.Interfaces.Services;
using BelviLix.AutoDesign.Common.Services;
using BelviLix.AutoDesign.Logic.Enums.Internal;

namespace BelviLix.AutoDesign.Logic.Extensions.Internal;

/// <summary>
///  Extensions for concrete MADException objects.
/// </summary>
internal static class MADExceptionFactoryInternalExtensions
{
    #region MADException creation shortcuts

    /// <summary>
    ///  Generic extension function to quickly create an object from the MADException family.
    /// </summary>
    /// <param name="factory">The input factory object that shall be extended.</param>
    /// <param name="level">The expected error level of the exception.</param>
    /// <param name="code">The error code of the error, for quick code location lookup.</param>
    /// <returns>In case of success, a new object created by the MADExceptionFactory, an exception otherwise.</returns>
    internal static MADException Create(this IMADExceptionFactory factory, ErrorLevel level, ErrorCode code)
    {
        // The cast selects the Exception overload and avoids an ambiguous call with the string
        // overload.
        return Create(factory, level, code, (Exception?)null);
    }

    /// <summary>
    ///  Generic extension function to quickly create an object from the MADException family.
    /// </summary>
    /// <param name="factory">The input factory object that shall be extended.</param>
    /// <param name="level">The expected error level of the exception.</param>
    /// <param name="code">The error code of the error, for quick code location lookup.</param>
    /// <param name="innerException">
    ///     Optional inner exception that shall be used as internal technical exception of this new exception.
    /// </param>
    /// <returns>In case of success, a new object created by the MADExceptionFactory, an exception otherwise.</returns>
    internal static MADException Create(this IMADExceptionFactory factory, ErrorLevel level, ErrorCode code,
                                        Exception? innerException)
    {
        // The developer text here is localized, unlike the log path. If only the default
        // placeholder comes back, null is passed on so that no placeholder is appended twice.
        string msgEx = Services.Resources.GetDeveloperMessage(code);
        if (!string.IsNullOrEmpty(msgEx) && msgEx.IsDefaultTextResource()) msgEx = null;
        
        return Create(factory, level, code, msgEx, innerException);
    }

    /// <summary>
    ///  Generic extension function to quickly create an object from the MADException family.
    /// </summary>
    /// <param name="factory">The input factory object that shall be extended.</param>
    /// <param name="level">The expected error level of the exception.</param>
    /// <param name="code">The error code of the error, for quick code location lookup.</param>
    /// <param name="customDeveloperMessage">
    ///     The custom developer message that shall complete the standardized one from the resource service.
    /// </param>
    /// <param name="innerException">
    ///     Optional inner exception that shall be used as internal technical exception of this new exception.
    /// </param>
    /// <returns>In case of success, a new object created by the MADExceptionFactory, an exception otherwise.</returns>
    internal static MADException Create(this IMADExceptionFactory factory, ErrorLevel level, ErrorCode code, 
                                        string customDeveloperMessage, Exception? innerException = null)
    {
        // Friendly text is localized, while the developer text base is unlocalized. Both fall back
        // from a module-prefixed key to a global key.
        string friendlyMsg = Services.Resources.GetTextResource(code);
        string madExMsgEx = Services.Resources.GetTextResource(code, false);
        
        // For example, a base text "Routing failed." plus a custom "no rooms" gives "Routing
        // failed. no rooms". With no custom text, only the base text is used.
        string developerMsg = string.IsNullOrEmpty(customDeveloperMessage) 
                                  ? madExMsgEx 
                                  : $"{madExMsgEx} {customDeveloperMessage}";

        return Create(factory, level, code, friendlyMsg, developerMsg, innerException);
    }

    /// <summary>
    ///  Generic extension function to quickly create an object from the MADException family.
    /// </summary>
    /// <param name="factory">The input factory object that shall be extended.</param>
    /// <param name="level">The expected error level of the exception.</param>
    /// <param name="code">The error code of the error, for quick code location lookup.</param>
    /// <param name="friendlyMessage">The friendly message, will be contained within the MADResult.</param>
    /// <param name="developerMessage">The detailed developer message, for debugging purposes.</param>
    /// <param name="innerException">
    ///     Optional inner exception that shall be used as internal technical exception of this new exception.
    /// </param>
    /// <returns>In case of success, a new object created by the MADExceptionFactory, an exception otherwise.</returns>
    internal static MADException Create(this IMADExceptionFactory factory, ErrorLevel level, ErrorCode code,
                                        string friendlyMessage, string developerMessage,
                                        Exception? innerException = null)
    {
        // The error code string combines level, module abbreviation and code name through the
        // shared factory, so codes look the same across modules.
        string errorCode = Services.ErrorCodeFactory.Create(level, CurrentModuleAbbreviation, code.ToString("G"));
        return factory.Create(level, errorCode, friendlyMessage, developerMessage, innerException);
    }

    
    #endregion

    
    #region Properties
    
    // The abbreviation of this module, here called this way to achieve consistent error code creation.
    private static string CurrentModuleAbbreviation => "LOGIC";
    
    // Lazy initialization is used for the app services object and the resource service, to prevent issues during
    // static object initialization in .NET.
    private static Lazy<IAppServices> _Services { get; } = new(() => DIContainer.Instance.Resolve<IAppServices>());
    /// <summary>
    /// Deferred resolution, as in the logger extensions, so no container lookup runs during static
    /// initialization.
    /// </summary>
    private static IAppServices Services => _Services.Value;
    
    #endregion
}
