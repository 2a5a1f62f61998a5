using System;

namespace DalneNex.Connect.Common.Commands
{
    /// <summary>
    /// The reload button of the Connect ribbon: the host sets how the button is toggled and read and what a reload
    /// request does; the reload command asks through here.
    /// </summary>
    public static class ReloadCommandLogic
    {
        public static Action<bool> ToggleReloadButton { get; set; }

        public static Func<bool> IsReloadEnabledAndVisible { get; set; }

        public static Func<bool> ReloadRequested { get; set; }

        /// <summary> Runs the host's reload; false when there is none or it did not reload. </summary>
        public static bool ReloadRequestedCommand() => ReloadRequested?.Invoke() ?? false;
    }
}
