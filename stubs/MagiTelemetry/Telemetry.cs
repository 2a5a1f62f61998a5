// Stand-in for the telemetry client library (MagiTelemetry.Lib): the service cannot be reached from here, so a client sends nothing; the enabler reads its registry switch where there is a registry.
using System;
using Microsoft.Win32;

namespace MagiTelemetry.Lib
{
    public enum Server { Production, Test, TelemetryLibraryDefault }

    public interface ITelemetryClient
    {
        void SendEvent(string eventId, object data);
        void Close();
    }
}

namespace MagiTelemetry.Lib.Classes
{
    public class MagiTelemetryEnabler
    {
        public bool Enabled { get; private set; }

        public static MagiTelemetryEnabler FromRegistry(string keyName, string valueName, bool defaultEnabled)
        {
            bool enabled = defaultEnabled;
            try
            {
                if (OperatingSystem.IsWindows() && Registry.GetValue(keyName, valueName, null) is int value)
                    enabled = value != 0;
            }
            catch (Exception)
            {
            }
            return new MagiTelemetryEnabler { Enabled = enabled };
        }
    }

    public static class MagiTelemetryClient
    {
        public static ITelemetryClient CreateClient(string subscriptionKey, Server server, MagiTelemetryEnabler enabler)
        {
            return new OfflineClient();
        }

        class OfflineClient : ITelemetryClient
        {
            public void SendEvent(string eventId, object data)
            {
            }

            public void Close()
            {
            }
        }
    }
}
