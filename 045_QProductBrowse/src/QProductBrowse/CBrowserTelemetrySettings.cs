using System;

namespace QProductBrowse
{
    //Telemetry settings for the browser dialog

    public class CBrowserTelemetrySettings
    {
        /// <summary>
        /// Telemetry is off unless the caller turns it on.
        /// </summary>
        public CBrowserTelemetrySettings()
        {
            telemetryEnabled = false;
        }

        public Boolean telemetryEnabled { get; set; }
    }
}
