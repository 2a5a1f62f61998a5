/*
 * Runs the console executable from the test output folder as a child process and checks its exit
 * code for three editor outcomes: finish gives 3, cancel gives 2 and an editor that cannot start
 * gives -2. Run builds a command line of quoted /Create, /Arguments and /Database switches, waits
 * up to a minute for the child and narrows its exit code to a signed byte. The first test also
 * points the editor's log at a temporary file through an environment variable that the child
 * inherits, and then reads the database path back from that log.
 */
using System.Diagnostics;
using System.IO;
using Xunit;

namespace IxvaNo.WcfAPI.App.Tests
{
    /// <summary>
    /// IxvaNo.WcfAPI.App.exe opens the channel, starts the editor (the GarnoNex stand-in)
    /// and exits with the code of the editor's answer.
    /// </summary>
    public class ProgramTests
    {
        /// <summary>
        /// Base directory of the test domain: the executable under test and the editor it launches
        /// are both looked up beside the test assembly.
        /// </summary>
        static readonly string Dir = System.AppDomain.CurrentDomain.BaseDirectory;

        static int Run(string editor, string arguments, string database)
        {
            // Each switch is wrapped in its own double quotes, so a path or argument list that
            // contains spaces stays one token, e.g. "/Arguments:/Answer:Cancel /PIPE:".
            var startInfo = new ProcessStartInfo(Path.Combine(Dir, "IxvaNo.WcfAPI.App.exe"),
                "\"/Create:" + editor + "\" \"/Arguments:" + arguments + "\" \"/Database:" + database + "\"");
            // With shell execution off, the file is started directly and the child takes this
            // process's environment, which the log variable in the first test depends on.
            startInfo.UseShellExecute = false;
            using (var process = Process.Start(startInfo))
            {
                // The test fails if the child has not exited within 60 seconds.
                Assert.True(process.WaitForExit(60000));
                // Exit codes are 8 bits wide on Linux, so -2 arrives as 254.
                return (sbyte)process.ExitCode;
            }
        }

        [Fact]
        public void EditorAnswersFinish_ExitCodeIs3_AndEditorGotTheDatabase()
        {
            var log = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
            var database = Path.Combine(Path.GetTempPath(), "product.qpd");
            // The variable is set on this process before Run, so the child and the editor it
            // starts inherit the log path.
            System.Environment.SetEnvironmentVariable("GARNONEX_LOG", log);
            try
            {
                Assert.Equal(3, Run(Path.Combine(Dir, "GarnoNex.exe"), "/mcaca /MODE:SingleProduct /PIPE:", database));
                Assert.Contains("received: QueryBegin " + database, File.ReadAllText(log));
            }
            finally
            {
                // It is cleared in finally, so later tests that start the editor do not write to
                // the deleted log.
                System.Environment.SetEnvironmentVariable("GARNONEX_LOG", null);
                File.Delete(log);
            }
        }

        [Fact]
        public void EditorAnswersCancel_ExitCodeIs2()
        {
            Assert.Equal(2, Run(Path.Combine(Dir, "GarnoNex.exe"), "/Answer:Cancel /PIPE:", "product.qpd"));
        }

        [Fact]
        public void EditorCannotStart_ExitCodeIsMinus2()
        {
            // The editor path points into a folder that does not exist, so the editor cannot be
            // started.
            Assert.Equal(-2, Run(Path.Combine(Dir, "missing", "GarnoNex.exe"), "/PIPE:", "product.qpd"));
        }
    }
}
