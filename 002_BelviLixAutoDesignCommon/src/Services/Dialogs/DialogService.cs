/*
 * Turns an error into a dialog request and passes it to whatever handler the injected provider
 * returns; the service itself displays nothing.
 */
using BelviLix.AutoDesign.Common.Interfaces.Exceptions;
using BelviLix.AutoDesign.Common.Interfaces.Services;
using BelviLix.AutoDesign.Common.Interfaces.Services.Configuration;
using BelviLix.AutoDesign.Common.Interfaces.Services.Dialogs;
using BelviLix.AutoDesign.Common.Models.Events;

namespace BelviLix.AutoDesign.Common.Services.Dialogs
{
    /// <summary>
    /// Hands each dialog request to the host application's handler, titled with the current
    /// application's title.
    /// </summary>
    public class DialogService : IDialogService
    {
        public DialogService(IRuntimeService runtime, IUIConfigurationService uiConfiguration, IDialogRequestHandlerProvider handlerProvider)
        {
            Runtime = runtime;
            UIConfiguration = uiConfiguration;
            HandlerProvider = handlerProvider;
        }

        private IRuntimeService Runtime { get; }
        private IUIConfigurationService UIConfiguration { get; }
        private IDialogRequestHandlerProvider HandlerProvider { get; }

        public void ShowDialog(IMADException madEx)
        {
            // If there is no provider, or the provider returns null (as DoNothingService does),
            // the request is dropped silently.
            DialogRequestHandler handler = HandlerProvider?.DialogRequestHandler;
            // The handler runs synchronously on the caller's thread. The title is null when the
            // runtime service or its current application is missing.
            handler?.Invoke(this, new DialogRequestArgs(Runtime?.CurrentApp?.Title, madEx));
        }
    }
}
