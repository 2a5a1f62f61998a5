using BelviLix.AutoDesign.Common.Exceptions;
using BelviLix.AutoDesign.Common.Interfaces.Exceptions;

namespace BelviLix.AutoDesign.Common.Interfaces.Services
{
    /// <summary>
    /// Handles an exception: logs, shows, sends telemetry and reports it.
    /// </summary>
    public interface IErrorHandler
    {
        void HandleException(MADException madEx);
        void HandleException(IMADException madEx);
    }
}
