/*
 * Defines a connection-failure exception that carries the server name and port involved, plus two
 * subclasses that add no state and differ only by type. Every constructor forwards the message and
 * any inner exception to the base Exception. Only the overloads that take an address and port set
 * ServerName and ServerPort. A catch block for ConnectionException also catches both subclasses,
 * so the more specific catch blocks must come first.
 */
using System;

namespace LicenseCheckUtils
{
    [Serializable]
    public class ConnectionException : Exception
    {
        /// <summary>
        /// Stays null when a constructor without an address is used.
        /// </summary>
        public string ServerName { get; set; }

        /// <summary>
        /// Stays 0 when a constructor without a port is used, so 0 cannot be told apart from a port
        /// that was never set.
        /// </summary>
        public int ServerPort { get; set; }

        public ConnectionException() : base()
        {
        }

        public ConnectionException(string message) : base(message)
        {
        }

        /// <summary>
        /// The address argument is stored as ServerName as given, with no check on it or on the
        /// port.
        /// </summary>
        public ConnectionException(string message, string address, int port) : base(message)
        {
            ServerName = address;
            ServerPort = port;
        }

        public ConnectionException(string message, Exception inner) : base(message, inner)
        {
        }

        public ConnectionException(string message, Exception inner, string address, int port) : base(message, inner)
        {
            ServerName = address;
            ServerPort = port;
        }

        protected ConnectionException(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
        {
        }
    }

    /// <summary>
    /// Passes every argument unchanged to ConnectionException; being a separate type lets catch
    /// blocks select it on its own.
    /// </summary>
    [Serializable]
    public class NetworkServerConnectionException : ConnectionException
    {
        public NetworkServerConnectionException() : base()
        {
        }

        public NetworkServerConnectionException(string message) : base(message)
        {
        }

        public NetworkServerConnectionException(string message, string address, int port) : base(message, address, port)
        {
        }

        public NetworkServerConnectionException(string message, Exception inner) : base(message, inner)
        {
        }

        public NetworkServerConnectionException(string message, Exception inner, string address, int port) : base(message, inner, address, port)
        {
        }

        protected NetworkServerConnectionException(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
        {
        }
    }

    /// <summary>
    /// Like NetworkServerConnectionException, it forwards all arguments to the base class and adds
    /// nothing but its type.
    /// </summary>
    [Serializable]
    public class LicenseInformationServiceConnectionException : ConnectionException
    {
        public LicenseInformationServiceConnectionException() : base()
        {
        }

        public LicenseInformationServiceConnectionException(string message) : base(message)
        {
        }

        public LicenseInformationServiceConnectionException(string message, string address, int port) : base(message, address, port)
        {
        }

        public LicenseInformationServiceConnectionException(string message, Exception inner) : base(message, inner)
        {
        }

        public LicenseInformationServiceConnectionException(string message, Exception inner, string address, int port) : base(message, inner, address, port)
        {
        }

        protected LicenseInformationServiceConnectionException(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
        {
        }
    }
}
