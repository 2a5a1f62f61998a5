using System;
using System.IO;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Threading;
using System.Windows.Forms;
using Microsoft.Win32;

/// <summary>
/// The functions of Module1 that the built service classes call. The rest of Module1.cs is the
/// C++/CLI start-up glue and native export layer, which is not compiled.
/// </summary>
internal partial class Module1
{
    // Win32 Sleep and GetCurrentThreadId: the calling thread's sleep and a per-thread key.
    internal static void Sleep(uint p0)
    {
        Thread.Sleep((int)p0);
    }

    internal static uint GetCurrentThreadId()
    {
        return (uint)Environment.CurrentManagedThreadId;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool IsSyncedOrCached(string fileLocalState)
    {
        // Only the exact strings "Synced" and "Cached" count as synced. A different case, null, or
        // any other state returns false.
        return fileLocalState == "Synced" || fileLocalState == "Cached";
    }

    internal static object ReadRegistryValue(string keyName, string valueName, [MarshalAs(UnmanagedType.U1)] bool showWarning)
    {
        try
        {
            // Registry.GetValue returns null when the key does not exist and the default, here
            // null, when the value does not exist. Both cases reach the caller as null.
            return Registry.GetValue(keyName, valueName, null);
        }
        catch (Exception ex)
        {
            // A message box appears only when the caller asks for one; the error itself is always
            // swallowed and null is returned.
            if (showWarning)
            {
                ShowRegistryWarning(ex.Message);
            }
        }
        return null;
    }

    // Kept apart so that WinForms is loaded only when a warning is shown.
    [MethodImpl(MethodImplOptions.NoInlining)]
    static void ShowRegistryWarning(string message)
    {
        string caption = "Windows registry handling error";
        global::System.Windows.Forms.MessageBox.Show(message, caption, MessageBoxButtons.OK);
    }

    internal static int ReadRegistryInt(string keyName, string valueName, [MarshalAs(UnmanagedType.U1)] bool showWarning, int defValue)
    {
        object obj = ReadRegistryValue(keyName, valueName, showWarning);
        if (obj == null)
        {
            return defValue;
        }
        try
        {
            return (int)obj;
        }
        catch (Exception ex)
        {
            return defValue;
        }
    }

    internal static string GetParentDirectory(string path)
    {
        DirectoryInfo directoryInfo = null;
        try
        {
            directoryInfo = Directory.GetParent(path);
        }
        catch (Exception ex)
        {
            return null;
        }
        // A root path has no parent and yields null, as an invalid path also does.
        if (directoryInfo == null)
        {
            return null;
        }
        return directoryInfo.FullName;
    }

    internal static string GetDirectoryNameOrNull(string filePathName)
    {
        try
        {
            // For a root or a null path this returns null, and an invalid path is also turned into
            // null.
            return Path.GetDirectoryName(filePathName);
        }
        catch (Exception ex)
        {
        }
        return null;
    }
}
