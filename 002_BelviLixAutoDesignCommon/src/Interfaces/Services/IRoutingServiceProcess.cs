using System;

namespace BelviLix.AutoDesign.Common.Interfaces.Services
{
    /// <summary>
    /// A running local routing service process; disposing it ends the process.
    /// </summary>
    public interface IRoutingServiceProcess : IDisposable
    {
        bool IsAlive { get; }

        /// <summary>
        /// Address the service listens on, e.g. http://127.0.0.1:50051.
        /// </summary>
        string ConnectionInfo { get; }
    }
}
