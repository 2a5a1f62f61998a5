using System;

namespace BelviLix.AutoDesign.Common.Models.Events
{
    public delegate void BeforeWriteHandler(object sender, BeforeWriteArgs args);

    /// <summary>
    /// Arguments of the event raised before a log entry is written; handlers may change the content.
    /// </summary>
    public class BeforeWriteArgs : EventArgs
    {
        public BeforeWriteArgs(string content)
        {
            Content = content;
        }

        public string Content { get; set; }
    }
}
