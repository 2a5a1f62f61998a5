/*
 * Tracks running transmissions in a thread-safe map from a fresh id to the given name.
 */
using System;
using System.Collections.Concurrent;
using BelviLix.AutoDesign.Common.Interfaces.Services;

namespace BelviLix.AutoDesign.Common.Services.Internal
{
    /// <summary>
    /// Transmissions started and not yet ended.
    /// </summary>
    public class TransmissionMonitorService : ITransmissionMonitorService
    {
        private readonly ConcurrentDictionary<Guid, string> running = new ConcurrentDictionary<Guid, string>();

        public Guid Start(string name)
        {
            // Each call makes a new id, so starting the same name twice yields two separate
            // entries.
            Guid id = Guid.NewGuid();
            running[id] = name ?? string.Empty;
            return id;
        }

        public void End(Guid id)
        {
            // Ending an unknown or already ended id does nothing.
            running.TryRemove(id, out _);
        }
    }
}
