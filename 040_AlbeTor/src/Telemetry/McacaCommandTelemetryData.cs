/*
 * Holds the string fields of one command telemetry event. TelemetryManager.AddCommand sends the
 * whole object and chooses the event id from its Platform text. Every field, including flags and
 * identifiers, is a string, and the constructor sets each one, so a new instance has no null
 * members.
 */
using System;

namespace AlbeTor.Telemetry
{
    class McacaCommandTelemetryData
    {
        private string p_Application;

        public string Application
        {
            get { return p_Application; }
            set { p_Application = value; }
        }
        private string p_Locale;

        public string Locale
        {
            get { return p_Locale; }
            set { p_Locale = value; }
        }
        private string p_MarketArea;

        public string MarketArea
        {
            get { return p_MarketArea; }
            set { p_MarketArea = value; }
        }
        private string p_OSIs64bit;

        /// <summary>
        /// OSIs64bit is kept as text like the other fields; nothing here converts or checks it.
        /// </summary>
        public string OSIs64bit
        {
            get { return p_OSIs64bit; }
            set { p_OSIs64bit = value; }
        }
        private string p_Platform;

        public string Platform
        {
            get { return p_Platform; }
            set { p_Platform = value; }
        }
        private string p_Version;

        public string Version
        {
            get { return p_Version; }
            set { p_Version = value; }
        }
        private string p_Command;

        public string Command
        {
            get { return p_Command; }
            set { p_Command = value; }
        }
        private string p_CommandName;

        public string CommandName
        {
            get { return p_CommandName; }
            set { p_CommandName = value; }
        }
        private string p_ProductId;

        public string ProductId
        {
            get { return p_ProductId; }
            set { p_ProductId = value; }
        }
        private string p_ActivationId;

        public string ActivationId
        {
            get { return p_ActivationId; }
            set { p_ActivationId = value; }
        }
        private string p_Debug;

        public string Debug
        {
            get { return p_Debug; }
            set { p_Debug = value; }
        }

        /// <summary>
        /// Starting the fields as empty strings lets td.Platform.Contains in
        /// TelemetryManager.AddCommand run even if Platform was never set; an empty Platform
        /// selects the MCACACommand id.
        /// </summary>
        public McacaCommandTelemetryData()
        {
            p_Application = string.Empty;
            p_Locale = string.Empty;
            p_MarketArea = string.Empty;
            p_OSIs64bit = string.Empty;
            p_Platform = string.Empty;
            p_Version = string.Empty;
            p_Command = string.Empty;
            p_CommandName = string.Empty;
            p_ProductId = string.Empty;
            p_ActivationId = string.Empty;
            // Debug is the only field that starts non-empty, holding the text "True", so every
            // event carries that value unless a caller sets it.
            p_Debug = "True";
        }
    }
}
