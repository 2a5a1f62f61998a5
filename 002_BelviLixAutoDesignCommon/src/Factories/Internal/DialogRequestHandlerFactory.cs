using BelviLix.AutoDesign.Common.Interfaces.Services.Dialogs;
using BelviLix.AutoDesign.Common.Services.Internal;

namespace BelviLix.AutoDesign.Common.Factories.Internal
{
    /// <summary>
    /// The common module has no UI of its own: its dialog requests go to a handler that does nothing.
    /// </summary>
    internal static class DialogRequestHandlerFactory
    {
        internal static IDialogRequestHandlerProvider Create()
        {
            return new DoNothingService();
        }
    }
}
