using System;

namespace BelviLix.AutoDesign.Common.Interfaces.Services
{
    /// <summary>
    /// Keeps track of transmissions (e.g. log writes) that are in progress.
    /// </summary>
    public interface ITransmissionMonitorService
    {
        Guid Start(string name);
        void End(Guid id);
    }
}
