using RenriRix.Enums;

namespace RenriRix.Events
{
    /// <summary> Asks the browser window to hide, stay open or close. </summary>
    public delegate void CloseWindowDelegate(ClosingActionType type);

    /// <summary> Asks the browser window to show one of its views. </summary>
    public delegate void NavigateToViewDelegate(AppView view);
}
