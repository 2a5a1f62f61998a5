/*
 * Trace listener that writes trace output to a file in the logs folder. The constructor creates
 * the folder first, and Write and WriteLine flush after every call so text reaches the disk at
 * once. StartListening registers the instance with Trace.Listeners.
 */
using RenriRix.Enums;
using System;
using System.Diagnostics;
using System.IO;

namespace RenriRix.Handlers
{
    public class TraceToFileHandler : TextWriterTraceListener
    {
        protected string LogFile { get; }

        public TraceToFileHandler() : this(NewLogFile) { }

        public TraceToFileHandler(string file) : base(file, "SolvoVanCtrlTraceListener")
        {
            if (!Directory.Exists(ConfigManager.Path.LogsPath))
            {
                Directory.CreateDirectory(ConfigManager.Path.LogsPath);
            }

            LogFile = file;

            ErrorHandler.LogError("Tracing information to a '" + LogFile + "' file...", ErrorLevel.INFO);
        }

        public void StartListening()
        {
            Trace.Listeners.Add(this);
        }

        public override void Write(string message)
        {
            base.Write(message);
            Flush();
        }

        public override void WriteLine(string message)
        {
            base.WriteLine(message);
            Flush();
        }

        /// <summary>
        /// Computed once when the type initializes, so every default-constructed instance in a
        /// process writes to the same timestamped file.
        /// </summary>
        protected static string NewLogFile { get; } = ConfigManager.Path.LogsPath + "\\debug_log_" + DateTime.Now.ToString("yyyyMMdd-HHmmss") + ".txt";
    }
}
