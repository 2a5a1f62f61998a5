using System;
using BelviLix.AutoDesign.Common.Interfaces.Exceptions;

namespace BelviLix.AutoDesign.Common.Models.Events
{
    public delegate void DialogRequestHandler(object sender, DialogRequestArgs args);

    /// <summary>
    /// Arguments of a request to show an error to the user.
    /// </summary>
    public class DialogRequestArgs : EventArgs
    {
        public DialogRequestArgs(string title, IMADException exception)
        {
            Title = title;
            Exception = exception;
        }

        public string Title { get; }
        public IMADException Exception { get; }
    }
}
