using System;
using DalneNex.Connect.Common.Enums;

namespace DalneNex.Connect.Common.Exceptions
{
    /// <summary>
    /// A Connect error with its code and level, a message for the user and one for the log.
    /// </summary>
    public class MCConnectException : Exception
    {
        public MCConnectException(ConnectErrorCode code, string friendlyMessage, string developerMessage, ConnectErrorLevel level, Exception innerException = null)
            : base(developerMessage ?? friendlyMessage, innerException)
        {
            Code = code;
            FriendlyMessage = friendlyMessage;
            DeveloperMessage = developerMessage;
            Level = level;
        }

        public ConnectErrorCode Code { get; }
        public string FriendlyMessage { get; }
        public string DeveloperMessage { get; }
        public ConnectErrorLevel Level { get; }
    }
}
