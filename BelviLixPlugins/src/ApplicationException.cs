namespace BelviLix.Plugins
{
    /// <summary>
    /// An error of a plug-in whose message is meant for the user.
    /// </summary>
    public class ApplicationException : System.Exception
    {
        public ApplicationException(string message) : base(message)
        {
        }
    }
}
