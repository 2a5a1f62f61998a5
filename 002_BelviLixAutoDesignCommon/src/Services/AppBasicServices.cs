/*
 * Groups the logger, the error handler and the two error factories into one IAppBasicServices
 * object; the constructor stores what it receives, nulls included. Logger, ErrorHandler and
 * ExceptionFactory can be replaced later through their setters, while ErrorCodeFactory is fixed at
 * construction.
 */
using BelviLix.AutoDesign.Common.Interfaces.Factories;
using BelviLix.AutoDesign.Common.Interfaces.Services;

namespace BelviLix.AutoDesign.Common.Services
{
    public class AppBasicServices : IAppBasicServices
    {
        public AppBasicServices(ILogger logger, IErrorHandler errorHandler, IMADErrorCodeFactory errorCodeFactory, IMADExceptionFactory exceptionFactory)
        {
            Logger = logger;
            ErrorCodeFactory = errorCodeFactory;
            ExceptionFactory = exceptionFactory;
            ErrorHandler = errorHandler;
        }

        public ILogger Logger { get; set; }                                 // Logger
        public IErrorHandler ErrorHandler { get; set; }                     // Error handling
        public IMADErrorCodeFactory ErrorCodeFactory { get; }               // Error handling
        public IMADExceptionFactory ExceptionFactory { get; set; }          // Error handling
    }
}
