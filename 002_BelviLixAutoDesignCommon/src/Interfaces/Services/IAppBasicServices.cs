using BelviLix.AutoDesign.Common.Interfaces.Factories;

namespace BelviLix.AutoDesign.Common.Interfaces.Services
{
    /// <summary>
    /// Bundle of the logging and error handling services.
    /// </summary>
    public interface IAppBasicServices
    {
        ILogger Logger { get; set; }
        IErrorHandler ErrorHandler { get; set; }
        IMADErrorCodeFactory ErrorCodeFactory { get; }
        IMADExceptionFactory ExceptionFactory { get; set; }
    }
}
