using BelviLix.AutoDesign.Common.Interfaces.Services;
using BelviLix.AutoDesign.Common.Interfaces.Services.Dialogs;
using BelviLix.AutoDesign.Common.Models.Events;

namespace BelviLix.AutoDesign.Common.Services.Internal
{
    /// <summary>
    /// Provider of no handlers: dialog requests and log entries given to it go nowhere.
    /// </summary>
    internal class DoNothingService : IDialogRequestHandlerProvider, INewLogEntryHandlerProvider
    {
        public DialogRequestHandler DialogRequestHandler => null;

        public NewLogEntryHandler NewLogEntryHandler => null;
    }
}
