/*
 * Wraps one telemetry client behind a lazily created single instance. The first Instance() call
 * builds the manager, and its constructor creates the client with an enabler read from the
 * registry. Both AddCommand overloads pick an event id from the data's Platform text and pass the
 * data object to SendEvent; they do nothing when there is no client. Release and Dispose close the
 * client.
 */
using AlbeTor.Telemetry.McacaProject;
using MagiTelemetry.Lib;
using MagiTelemetry.Lib.Classes;
using System;
using System.Linq;

namespace AlbeTor.Telemetry
{
    class TelemetryManager : IDisposable
    {
        private MagiTelemetry.Lib.ITelemetryClient telemetryClient;
        /// <summary>
        /// Set by the first Instance() call and never reset, so after Release or Dispose, later
        /// Instance() calls still return the same manager.
        /// </summary>
        private static TelemetryManager instance = null;

        private TelemetryManager()
        {
            telemetryClient = null;
            Initialize();
        }

        public static TelemetryManager Instance()
        {
            if (instance == null)
            {
                instance = new TelemetryManager();
            }

            return instance;
        }

        public void Initialize()
        {
            MagiTelemetryEnabler enabler = MagiTelemetryEnabler.FromRegistry(@"HKEY_CURRENT_USER\Software\Welvidor Oy\BelviLix", "TelemetryEnabled", true);
            string subscriptionKey = "YOUR-TELEMETRY-SUBSCRIPTION-KEY";
            // The client is created once here and not per event, so every AddCommand call shares
            // it.
            telemetryClient = MagiTelemetryClient.CreateClient(subscriptionKey, MagiTelemetry.Lib.Server.Production, enabler);
        }

        public void Release()
        {
            if (telemetryClient != null)
            {
                telemetryClient.Close();
            }
        }

        /// <summary>
        /// Both id helpers only check whether the platform text contains the marker anywhere; a
        /// null platform throws.
        /// </summary>
        public string GetCommandEventId(string platform)
        {
            if (platform.Contains("BricsCAD"))
                return "MCBRXCommand";
            else
                return "MCACACommand";
        }

        public string GetProjectEventId(string platform)
        {
            if (platform.Contains("BricsCAD"))
                return "MCBRXProject";
            else
                return "MCACAProject";
        }

        /// <summary>
        /// Picks the id the same way GetProjectEventId does, so td.Platform must be non-null; the
        /// client field is copied to a local, and that copy is both checked and used for the send.
        /// </summary>
        public void AddCommand(AlbeTor.Telemetry.McacaProject.BaseData td)
        {
            string eventId;
            ITelemetryClient client = telemetryClient;
            if (client != null)
            {
                if (td.Platform.Contains("BricsCAD"))
                    eventId = "MCBRXProject";
                else
                    eventId = "MCACAProject";

                client.SendEvent(eventId, td);
            }

        }
        
        public void AddCommand(AlbeTor.Telemetry.McacaCommandTelemetryData td)
        {
            string eventId;
            ITelemetryClient client = telemetryClient;
            if (client != null)
            {
                if (td.Platform.Contains("BricsCAD"))
                    eventId = "MCBRXCommand";
                else
                    eventId = "MCACACommand";

                client.SendEvent(eventId, td);
            }

        }

        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                Release();
            }
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
    }
}
