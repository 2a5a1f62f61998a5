using BelviLix.AutoDesign.Common.Interfaces.Exceptions;

namespace BelviLix.AutoDesign.Common.Interfaces.Services.Dialogs
{
    /// <summary>
    /// Shows messages to the user.
    /// </summary>
    public interface IDialogService
    {
        void ShowDialog(IMADException madEx);
    }
}
