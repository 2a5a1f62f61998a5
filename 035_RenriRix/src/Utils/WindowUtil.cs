using System;
using System.Diagnostics;
using System.Windows;
using System.Windows.Interop;

namespace RenriRix.Utils
{
    /// <summary>
    /// Parent windows of the controller's windows: the host program's main window.
    /// </summary>
    public static class WindowUtil
    {
        public static IntPtr GetProcessMainWindow() => Process.GetCurrentProcess().MainWindowHandle;

        public static void SetParentWindowHandle(Window window, IntPtr parent) => new WindowInteropHelper(window).Owner = parent;

        public static void ClearParentWindowHandle(Window window) => new WindowInteropHelper(window).Owner = IntPtr.Zero;
    }
}
