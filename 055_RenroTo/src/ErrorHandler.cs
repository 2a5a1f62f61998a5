using System;
using System.Collections.Generic;
using System.Diagnostics;

namespace RenroTo
{
    /// <summary>
    /// An error of the product models (a failed database or model operation).
    /// </summary>
    public class PException : Exception
    {
        public PException(string message) : base(message) { }

        public PException(string message, Exception innerException) : base(message, innerException) { }
    }

    /// <summary>
    /// Collects the errors and warnings of the product models for the user interface to show. Every
    /// handler writes into the same lists, so the messages of one operation can be read afterwards.
    /// </summary>
    public class ErrorHandler
    {
        private static readonly object ListLock = new object();
        private static readonly List<PException> fatalErrors = new List<PException>();
        private static readonly List<string> warnings = new List<string>();

        public static IReadOnlyList<PException> FatalErrors
        {
            get { lock (ListLock) { return fatalErrors.ToArray(); } }
        }

        public static IReadOnlyList<string> Warnings
        {
            get { lock (ListLock) { return warnings.ToArray(); } }
        }

        public void AddFatalError(PException exception)
        {
            lock (ListLock)
            {
                fatalErrors.Add(exception);
            }
            Trace.TraceError(exception.Message);
        }

        public void AddWarning(string message)
        {
            lock (ListLock)
            {
                warnings.Add(message);
            }
            Trace.TraceWarning(message);
        }

        public void AddDebug(string message)
        {
            Trace.WriteLine(message);
        }

        public static void Clear()
        {
            lock (ListLock)
            {
                fatalErrors.Clear();
                warnings.Clear();
            }
        }
    }
}
