/*
 * Sets up the EO web engine runtime and keeps one shared engine in a static field, which the proxy
 * setter and cookie helpers rely on. RuntimeInitialization has to run first: it registers runtime
 * event handlers, points the runtime at the worker process executable, and calls InitializeEngine
 * to create and configure the engine. InitializeEngine also subscribes to proxy changes so the
 * engine keeps following the active proxy. Runtime shutdown is tied to application or process
 * exit, and runtime exceptions and crash data are sent to the error log.
 */
using System;
using System.Windows;
using EO.Base;
using EO.WebEngine;
using RenriRix.Config;
using RenriRix.Enums;
using RenriRix.Factories;

namespace RenriRix.Handlers
{
    internal static class EssentialObjectsHandler
    {
        /// <summary>
        /// Stays null until InitializeEngine runs, and each call to InitializeEngine replaces it
        /// with a new engine.
        /// </summary>
        public static Engine EOEngine;

        /// <summary>
        /// Lets only the first runtime exception go through HandleError with its true flag; every
        /// later one is only logged.
        /// </summary>
        private static bool RuntimeExceptionShown;

        /// <summary>
        /// Set to true when TryClearCache returns false during RuntimeInitialization, so a failed
        /// cache clear does not stop initialization.
        /// </summary>
        internal static bool ShowClearCacheErrorMessage;

        public static void SetProxySettings(ProxyInfo info)
        {
            if (info == null)
            {
                throw new ArgumentNullException(nameof(info));
            }
            // Applying a proxy before RuntimeInitialization or InitializeEngine has created the
            // engine throws instead of being silently dropped.
            if(EOEngine == null)
            {
                throw new NullReferenceException($"{nameof(EOEngine)} is not initialized!");
            }
            else
            {
                EOEngine.Options.Proxy = info;
            }
        }

        public static void RuntimeInitialization()
        {
            try
            {
                ErrorHandler.LogError($"Current application domain is [{AppDomain.CurrentDomain.Id}] '{AppDomain.CurrentDomain.FriendlyName}'", ErrorLevel.INFO);
                ErrorHandler.LogError($"Initializing {System.Reflection.Assembly.GetExecutingAssembly().GetName()} component and EO runtime.", ErrorLevel.INFO);

                // Runtime configuration is initialized only once, so calling this again does not
                // reset it.
                if (!ConfigManager.RuntimeInitialized)
                {
                    ConfigManager.InitializeRuntime(null);
                }

                // Set runtime global event handlers
                Runtime.Exception += RuntimeOnException;
                Runtime.CrashDataAvailable += RuntimeOnCrashDataAvailable;

                //Instantiate and set settings for the EO engine
                if (!System.IO.Directory.Exists(ConfigManager.Path.EowpExeDirPath))
                {
                    System.IO.Directory.CreateDirectory(ConfigManager.Path.EowpExeDirPath);
                }
                ErrorHandler.LogError($"Launching EO Worker Processes from: " + ConfigManager.Path.EowpExeFilepath, ErrorLevel.INFO);
                Runtime.InitWorkerProcessExecutable(ConfigManager.Path.EowpExeFilepath);
                EO.WebBrowser.Runtime.AddLicense("YOUR_EO_LICENSE_KEY");

                // The engine is created only after the worker process executable is set.
                InitializeEngine();

                // A WPF application shuts the runtime down on Application.Exit; in any other host
                // it falls back to ProcessExit, so only one of the two handlers is attached.
                if(Application.Current != null)
                {
                    Application.Current.Exit += OnExit;
                }
                else
                {
                    AppDomain.CurrentDomain.ProcessExit += CurrentDomainOnProcessExit;
                }
                
                ShowClearCacheErrorMessage = !CacheHandler.TryClearCache();
               
            }
            catch (Exceptions.MCCException)
            {
                throw; //NOTE: Preserve original stacktrace & call-site to inner Exception
            }
            catch (Exception e)
            {
                // Any other exception is wrapped with ErrorInitializationFailed and the original
                // kept as the inner exception.
                throw MCCExceptionFactory.CreateMCCException(ResourceCode.ErrorInitializationFailed, e, "RuntimeInitialization failed, see inner exception for additional details.");
            } 
        }

        internal static void InitializeEngine()
        {
            // The "N" format writes the Guid as 32 hex digits without hyphens, so each call
            // produces a distinct name such as "mcc-eo-" followed by those digits.
            EOEngine = Engine.Create($"mcc-eo-{Guid.NewGuid():N}");

            Runtime.EnableEOWP = true;
            EOEngine.AllowRestart = true;
            EOEngine.Options.CachePath = ConfigManager.Path.MCCTempPath; 
            EOEngine.Options.SetFeatureState(EngineFeature.Waffle, EngineFeatureState.Disable);
            EOEngine.Options.SetFeatureState(EngineFeature.EngineGpuResourceCacheSize, EngineFeatureState.Disable);
            EOEngine.Options.SetFeatureState(EngineFeature.GpuSurfaceCacheSize, EngineFeatureState.Disable);

            // Set proxy if it exists
            var proxyInfo = ConfigManager.Proxy.ActiveProxyInfo;
            // A null active proxy leaves the engine's default proxy setting untouched.
            if (proxyInfo != null)
            {
                EOEngine.Options.Proxy = proxyInfo;
            }

            // Subscribe to ProxyInfoChanged events
            ConfigManager.Proxy.ProxyInfoChanged += ConfigManagerOnProxyInfoChanged;
        }

        private static void ConfigManagerOnProxyInfoChanged(object sender, Events.ProxyInfoChangedEventArgs args)
        {
            // Unlike InitializeEngine, this copies the active proxy even when it is null.
            EOEngine.Options.Proxy = ConfigManager.Proxy.ActiveProxyInfo;
        }

        private static void RuntimeOnException(object sender, ExceptionEventArgs exceptionEventArgs)
        {
            // The runtime's exception text is wrapped as a FatalErrorEORuntime error before it is
            // shown or logged.
            var ex = MCCExceptionFactory.CreateMCCException(ResourceCode.FatalErrorEORuntime, $"Error in EO Web Browser runtime. {exceptionEventArgs.ErrorException}");

            if (!RuntimeExceptionShown)
            {
                RuntimeExceptionShown = true;
                ErrorHandler.HandleError(ex, true);
            }
            else
            {
                ErrorHandler.LogError(ex);
            }

            // The wrapped exception is rethrown to the runtime after it has been shown or logged.
            throw ex;
        }

        /// <summary>
        /// Handles crash data available events. Can be attached to any <see cref="System.AppDomain"/> to receive crash data even if the crash handler was instantiated in another <see cref="System.AppDomain"/>.
        /// </summary>
        /// <param name="sender">The crashing process.</param>
        /// <param name="crashDataEventArgs"><see cref="CrashDataEventArgs"/> containing the crash data.</param>
        private static void RuntimeOnCrashDataAvailable(object sender, CrashDataEventArgs crashDataEventArgs)
        {
            // The raw crash bytes are Base64-encoded so they fit on one log line; when there is no
            // data the entry ends with an empty DATA="".
            var base64Data = crashDataEventArgs?.Data != null ? Convert.ToBase64String(crashDataEventArgs.Data) : null;
            ErrorHandler.LogError($"{ResourceHandler.GetTextResourceUI(ResourceCode.FatalErrorEORuntime)} {crashDataEventArgs?.Message} DATA=\"{base64Data}\"", ErrorLevel.INFO);
        }

        private static void CurrentDomainOnProcessExit(object sender, EventArgs eventArgs)
        {
            Runtime.Shutdown();
        }

        private static void OnExit(object sender, ExitEventArgs exitEventArgs)
        {
            Runtime.Shutdown();
        }

        /// <summary>
        /// Gets all the cookies.
        /// </summary>
        /// <param name="url"></param>
        /// <returns>Can return null if <see cref="EOEngine"/> is null.</returns>
        internal static CookieCollection GetCookies(string url = null)
        {
            // Returns null instead of throwing when the engine has not been created; a null url is
            // passed through to the cookie manager as given.
            return EOEngine?.CookieManager.GetCookies(url, false);
        }

        /// <summary>
        /// Gets specific cookie with a name.
        /// </summary>
        /// <param name="name"></param>
        /// <param name="url"></param>
        /// <returns>Can return null.</returns>
        internal static Cookie GetCookie(string name, string url = null)
        {
            var cookies = GetCookies(url);
            // A null collection, which happens when there is no engine, gives a null cookie.
            return cookies?.Get(name);
        }

        /// <summary>
        /// Return the value of the req. cookie, null if it has no value, or the cookie was not found.
        /// </summary>
        /// <param name="name"></param>
        /// <param name="url"></param>
        /// <returns></returns>
        internal static string GetCookieValue(string name, string url = null)
        {
            // Returns null both for a missing cookie and for a cookie whose value is null.
            return GetCookie(name, url)?.Value;
        }
    }
}
