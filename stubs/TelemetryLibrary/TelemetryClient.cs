// Stand-in for the BelviLix telemetry client library (its server cannot be had): a client that keeps its events in memory.
using System;
using System.Collections.Generic;

namespace BelviLix.Telemetry.Library
{
    public enum EnvironmentId { PROD = 0, QA = 1, DEV = 2 }

    public interface ITelemetryClient
    {
        void AddEvent(string id, object metric);
    }

    public static class LibraryMain
    {
        public static bool IsInitialized { get; private set; }
        public static void Init() => IsInitialized = true;
    }

    /// <summary>
    /// Keeps every event with its time; nothing is sent anywhere.
    /// </summary>
    public class TelemetryClient : ITelemetryClient
    {
        private TelemetryClient(string clientId, EnvironmentId environment)
        {
            ClientId = clientId;
            Environment = environment;
        }

        public string ClientId { get; }
        public EnvironmentId Environment { get; }
        public List<(DateTime TimeUtc, string Id, object Metric)> Events { get; } = new List<(DateTime, string, object)>();

        /// <summary>
        /// The last client created.
        /// </summary>
        public static TelemetryClient Current { get; private set; }

        public static ITelemetryClient Create(string clientId, string clientSecret, EnvironmentId environment, int sendIntervalSeconds, int timeoutSeconds)
        {
            if (!LibraryMain.IsInitialized) throw new InvalidOperationException("LibraryMain.Init must run first.");
            return Current = new TelemetryClient(clientId, environment);
        }

        public void AddEvent(string id, object metric)
        {
            lock (Events) Events.Add((DateTime.UtcNow, id, metric));
        }
    }
}
