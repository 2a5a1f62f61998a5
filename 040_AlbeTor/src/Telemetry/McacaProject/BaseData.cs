/*
 * Root of the event data types sent by TelemetryManager.AddCommand(BaseData), holding the fields
 * that every derived event shares.
 */
using System;

namespace AlbeTor.Telemetry.McacaProject
{
    class BaseData
    {
        private string p_Trigger;

        public string Trigger
        {
            get { return p_Trigger; }
            set { p_Trigger = value; }
        }
        private string p_Application;

        public string Application
        {
            get { return p_Application; }
            set { p_Application = value; }
        }
        private string p_SessionID;

        public string SessionID
        {
            get { return p_SessionID; }
            set { p_SessionID = value; }
        }
        private string p_Version;

        public string Version
        {
            get { return p_Version; }
            set { p_Version = value; }
        }
        /// <summary>
        /// No constructor sets these fields, so Platform starts null; AddCommand calls
        /// Platform.Contains, so Platform must hold a string before sending, and an empty one
        /// selects MCACAProject.
        /// </summary>
        private string p_Platform;

        public string Platform
        {
            get { return p_Platform; }
            set { p_Platform = value; }
        }
        /// <summary>
        /// Debug has no default here, unlike in McacaCommandTelemetryData, where it starts as
        /// "True".
        /// </summary>
        private string p_Debug;

        public string Debug
        {
            get { return p_Debug; }
            set { p_Debug = value; }
        }


    }
}
