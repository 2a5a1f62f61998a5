/*
 * Runs an action on the main window's dispatcher: synchronously with Invoke when already on its
 * thread, otherwise queued with BeginInvoke without waiting.
 */
using System;
using System.Windows.Threading;

namespace RenriRix.Handlers
{
    public static class UiDispatcherHandler
    {
        private static Dispatcher UiDispatcher => WindowManager.Instance.MainWindowView.Dispatcher;

        public static void DoActionOnUiDispatcher(Action action)
        {
            if (UiDispatcher.CheckAccess())
            {
                UiDispatcher.Invoke(action);
            }
            else
            {
                UiDispatcher.BeginInvoke(action);
            }
        }
    }
}
