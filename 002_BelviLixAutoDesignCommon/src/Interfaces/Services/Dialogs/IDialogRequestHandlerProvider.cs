using BelviLix.AutoDesign.Common.Models.Events;

namespace BelviLix.AutoDesign.Common.Interfaces.Services.Dialogs
{
    /// <summary>
    /// Provides the handler that shows a dialog request in the host application's UI.
    /// </summary>
    public interface IDialogRequestHandlerProvider
    {
        DialogRequestHandler DialogRequestHandler { get; }
    }
}
