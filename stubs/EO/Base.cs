// Stand-in for the embedded browser engine's base library (EO.Base): proxy settings and the runtime's events.
using System;

namespace EO.Base
{
    public enum ProxyType
    {
        None,
        Http,
        Https,
        Socks4,
        Socks4a,
        Socks5
    }

    public class ProxyInfo
    {
        public ProxyInfo(ProxyType type, string hostName, int port)
        {
            Type = type;
            HostName = hostName;
            Port = port;
        }

        public ProxyInfo(ProxyType type, string hostName, int port, string userName, string password)
            : this(type, hostName, port)
        {
            UserName = userName;
            Password = password;
        }

        public ProxyType Type { get; }
        public string HostName { get; }
        public int Port { get; }
        public string UserName { get; }
        public string Password { get; }
        public string Bypass { get; set; }
        public bool UseDirect { get; set; }
    }

    public class ExceptionEventArgs : EventArgs
    {
        public ExceptionEventArgs(Exception exception) { ErrorException = exception; }
        public Exception ErrorException { get; }
    }

    public class CrashDataEventArgs : EventArgs
    {
        public CrashDataEventArgs(string message, byte[] data) { Message = message; Data = data; }
        public string Message { get; }
        public byte[] Data { get; }
    }

    /// <summary>
    /// The engine runtime: worker process, global events and shut-down. Here there is no worker process.
    /// </summary>
    public static class Runtime
    {
        /// <summary>
        /// Neither event is ever raised by this stub, while in EO.Base the runtime raises Exception
        /// for engine errors and CrashDataAvailable when crash data is ready.
        /// </summary>
        public static event EventHandler<ExceptionEventArgs> Exception;
        public static event EventHandler<CrashDataEventArgs> CrashDataAvailable;

        public static bool EnableEOWP { get; set; }
        public static string WorkerProcessExecutable { get; private set; }
        public static bool IsShutDown { get; private set; }

        public static void InitWorkerProcessExecutable(string path) => WorkerProcessExecutable = path;

        /// <summary>
        /// Only sets IsShutDown and stops nothing, whereas EO.Base's Shutdown shuts the browser
        /// engine down.
        /// </summary>
        public static void Shutdown() => IsShutDown = true;

    }
}
