using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Threading;
using RenriRix.Utils;

namespace RenriRix.Extensions
{
    /// <summary>
    /// Extensions for the Thread class.
    /// </summary>
    public static class ThreadExtensions
    {
        public static bool ThreadStackContainsCurrentModuleCode(this Thread thread)
        {
            StackTrace stackTrace = new StackTrace(true);
            string moduleName = AssemblyInfoHandler.AssemblyName;
            // Any frame whose file name contains the assembly name counts as a match.
            return stackTrace.GetFrames().ToList().Exists(sf => sf.GetFileName()?.Contains(moduleName) == true);
        }

        /// <summary>
        /// Gets the stack trace of the thread.
        /// </summary>
        /// <param name="thread">The thread.</param>
        public static StackTrace GetStackTrace(this Thread thread)
        {
            // A new StackTrace describes the calling thread, whatever thread is passed in.
            return new StackTrace();
        }


        /// <summary>
        /// Gets the stack trace of the thread as list of strings.
        /// </summary>
        /// <param name="thread">The thread.</param>
        public static List<string> GetStackTraceStringList(this Thread thread)
        {
            var stackTrace = thread.GetStackTrace();
            return stackTrace.GetFrames().ToList().ConvertAll(frame => frame.ToString());
        }

        /// <summary>
        /// Gets the stack trace of the thread as array of strings.
        /// </summary>
        /// <param name="thread">The thread.</param>
        public static string[] GetStackTraceStringArray(this Thread thread)
        {
            var stackTraceStringList = thread.GetStackTraceStringList();
            return stackTraceStringList?.ToArray();
        }

        /// <summary>
        /// Gets the stack trace of the thread as string.
        /// </summary>
        /// <param name="thread">The thread.</param>
        public static string GetStackTraceString(this Thread thread)
        {
            var stackTraceStringList = thread.GetStackTraceStringList();
            return string.Join("\n", stackTraceStringList);
        }
    }
}
