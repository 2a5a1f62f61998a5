/*
 * Acts as the AutoCAD extension entry point that loads the main application object behind an
 * assembly isolator. The constructor first opens a trace file if an enable file exists in the
 * trace folder. It then builds a resolver over the DLLs in the parent of the loader's directory
 * and installs the isolator, before AutoCAD calls Initialize. Initialize creates MCCAutoCADApp
 * once and forwards to it; Terminate forwards shutdown only if the app was created. The nested
 * subclasses send their tracing to MTrace and allow resolution only for requests made by this
 * loader or for mcrev_api.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.IO;
using System.Diagnostics;
using DalneNex.Connect.App;
using Autodesk.AutoCAD.Runtime;
using DalneNex.Connect.AsmIsolation;
using DalneNex.Connect.Diagnostics;
using Exception = System.Exception;

namespace DalneNex.Connect
{
    public class GALSARENAutoCADLoader : IExtensionApplication
    {
        /// <summary>
        /// Relative to the local application data folder; both the trace files and the enable file
        /// live there.
        /// </summary>
        static readonly string traceSubDir = "DalneNex Connect\\AutoCAD\\2027\\Tracelogs";
        /// <summary>
        /// Null until Initialize. Its state also rejects a second Initialize and makes Terminate do
        /// nothing before Initialize has run.
        /// </summary>
        MCCAutoCADApp galsarenApp;
        GALSARENAssemblyIsolator asmIsolator;

        public GALSARENAutoCADLoader()
        {
            // Tracing starts first so that MTrace.On is set for the rest of the constructor. With
            // tracing off, On stays null unless MTrace was initialized elsewhere, and every ?.
            // call is skipped.
            InitTracing();
            using (MTrace.On?.GetTraceFunc(System.Reflection.MethodBase.GetCurrentMethod())) {
                try
                {
                    MTrace.On?.WriteLine("Initializing isolator...");
                    InitIsolator();
                }
                catch (Exception e)
                {
                    MTrace.On?.WriteLine("Exception " + e.ToString());
                    // Rethrowing after logging passes the failure to the host instead of leaving
                    // the loader without an isolator.
                    throw;
                }
                MTrace.On?.WriteLine("Complete");
            }
        }

        public void Initialize()
        {
            using (MTrace.On?.GetTraceFunc(System.Reflection.MethodBase.GetCurrentMethod()))
            {
                if (galsarenApp != null)
                {
                    MTrace.On?.WriteLine("Error: More than one call to IExtensionApplication.Initialize");
                    throw new InvalidOperationException("More than one call to IExtensionApplication.Initialize");
                }

                MTrace.On?.WriteLine("Creating main app object...");
                galsarenApp = new MCCAutoCADApp();
                galsarenApp.Loader = System.Reflection.Assembly.GetExecutingAssembly();

                MTrace.On?.WriteLine("Calling main app Initialize...");
                // The isolator is already subscribed from the constructor, so assembly requests
                // raised while the app initializes can reach the resolver.
                galsarenApp.Initialize();
                MTrace.On?.WriteLine("Complete");
            }

        }
      
        public void Terminate()
        {
            using (MTrace.On?.GetTraceFunc(System.Reflection.MethodBase.GetCurrentMethod()))
            {
                if (galsarenApp == null)
                {
                    MTrace.On?.WriteLine("No main app object");
                    return;
                }

                MTrace.On?.WriteLine("Calling main app Terminate...");
                galsarenApp.Terminate();
                MTrace.On?.WriteLine("Complete");
            }
        }

        private void InitTracing()
        {
            if (!IsTracingEnabled()) return;

            // The file name carries the prefix and a timestamp. MTrace.Init opens the file for
            // append; its false result, returned when tracing is already on or the file cannot be
            // opened, is ignored here.
            string traceFile = TraceControl.GetTraceFileName(traceSubDir, "ixmenix");

            MTrace.Init(traceFile);
        }

        /// <summary>
        /// Tracing is opt-in: it is on only while a file named ixmenix.trace_enable exists in the
        /// trace directory, which GetTraceDirName also tries to create. Any error while checking
        /// the file counts as disabled.
        /// </summary>
        private bool IsTracingEnabled()
        {
            // Check if the trace lock file exists
            string traceDir = TraceControl.GetTraceDirName(traceSubDir, true);

            if (string.IsNullOrEmpty(traceDir))
                return false;

            string lockFile = Path.Combine(traceDir, "ixmenix.trace_enable");

            try
            {
                if (!File.Exists(lockFile))
                    return false;
            }
            catch (Exception)
            {
                return false;
            }

            return true;
        }

        private void InitIsolator()
        {
            using (MTrace.On?.GetTraceFunc(System.Reflection.MethodBase.GetCurrentMethod()))
            {
                asmIsolator = new GALSARENAssemblyIsolator();

                IEnumerable<AssemblyFile> files = GetAssemblies();

                // The isolator gets a single resolver over every collected file; constructing it
                // did not subscribe anything, and this Init call does.
                asmIsolator.Init(new GALSARENAssemblyResolver[] { new GALSARENAssemblyResolver(files) });
                MTrace.On?.WriteLine("Complete");
            }
        }

        private ICollection<AssemblyFile> GetAssemblies()
        {
            using (MTrace.On?.GetTraceFunc(System.Reflection.MethodBase.GetCurrentMethod()))
            {
                string location = Assembly.GetExecutingAssembly().Location;
                // The two GetDirectoryName calls step up to the parent of the loader's folder; for
                // example, a loader at X\bin\Loader.dll makes this scan X, not X\bin.
                string asmDir = Path.GetDirectoryName(Path.GetDirectoryName(location));

                MTrace.On?.WriteLine("Location: " + asmDir);

                List<AssemblyFile> list = null;
                try
                {
                    // Only top-level *.dll files are read, and files whose assembly name cannot be
                    // read come back null from FromFile and are dropped. A directory error yields
                    // an empty list, so the isolator is still installed but resolves nothing.
                    list = Directory
                        .GetFiles(asmDir, "*.dll", SearchOption.TopDirectoryOnly)
                        .Select((file) => AssemblyFile.FromFile(file))
                        .Where((file) => file != null)
                        .ToList();

                }
                catch (Exception exc)
                {
                    MTrace.On?.WriteLine("Exception: " + exc.ToString());
                    list = new List<AssemblyFile>();
                }

                MTrace.On?.WriteLine($"Assemblies: {list.Count}");
                foreach (var file in list)
                {
                    MTrace.On?.WriteLine(file.FullName + " / " + file.File);
                }
                MTrace.On?.WriteLine("Complete");
                return list;
            }
        }
    }


    internal class GALSARENAssemblyIsolator : AssemblyIsolator
    {
        public GALSARENAssemblyIsolator()
        {
            using (MTrace.On?.GetTraceFunc(System.Reflection.MethodBase.GetCurrentMethod()))
            {
            }
        }

        protected override bool RecognizeRequester(Assembly asmRequester, string asmRequested)
        {
            using (MTrace.On?.GetTraceFunc(System.Reflection.MethodBase.GetCurrentMethod()))
            {
                MTrace.On?.WriteLine($"Requester: ({asmRequester.FullName}) / ({asmRequester.Location})");
                MTrace.On?.WriteLine("Requested: " + asmRequested);

                // A request from the loader itself is accepted whatever it asks for; for any other
                // requester only the requested name decides.
                if (asmRequester.Equals(System.Reflection.Assembly.GetExecutingAssembly()))
                {
                    MTrace.On?.WriteLine("Recognized (loader)");
                    return true;
                }

                // An unparsable name gives null and falls through to not recognized. The mcrev_api
                // comparison ignores case and ignores who the requester is.
                AssemblyName asmName = GetAssemblyName(asmRequested);

                if (asmName == null)
                {
                    MTrace.On?.WriteLine("Cannot get requested assembly name");
                }
                else if (String.Compare(asmName.Name, "mcrev_api", StringComparison.OrdinalIgnoreCase) == 0)
                {
                    MTrace.On?.WriteLine("Recognized (requested MCREV_API)");
                    return true;
                }
                MTrace.On?.WriteLine("Not recognized");
                return false;
            }
        }

        protected override void Trace(string message)
        {
            MTrace.On?.WriteLine(message);
        }

        /// <summary>
        /// Returns a new MTraceFunc even when tracing is off; MTrace then writes nothing because no
        /// file is open.
        /// </summary>
        protected override IDisposable TraceFunc(MethodBase? func)
        {
            return new MTraceFunc(func);
        }
    }

    internal class GALSARENAssemblyResolver : FileListBasedAssemblyResolver
    {
        /// <summary>
        /// Gives the load context that holds the isolated assemblies its name.
        /// </summary>
        public GALSARENAssemblyResolver(IEnumerable<AssemblyFile> asmFiles)
                        : base(asmFiles, "GALSAREN_AsmLoadCtx")
        {

        }

        protected override void Trace(string message)
        {
            MTrace.On?.WriteLine(message);
        }

        protected override IDisposable TraceFunc(MethodBase? func)
        {
            return new MTraceFunc(func);
        }
    }
}
