/*
 * Connects native callers to managed services. Each bridge takes wide-character pointers, builds
 * strings from them, calls a document-management, CAD, product or telemetry service, and writes
 * any path result back through CopyToWideBuffer using the caller's element count. Most bridges
 * catch service exceptions and report failure as false, an Unsupported lock state or a fallback
 * path. Registry, screen and path helpers return defaults or null instead of throwing. The rest
 * manages module lifetime: a GC-handle slot that holds the current load-failure message, an
 * active-module count whose last decrement tears down the default domain, a depth-counted lock
 * object, and encoded exit-callback lists sized for 32 entries.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Windows.Forms;
using System.Runtime.ConstrainedExecution;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using Microsoft.Win32;
using b;
using System.Security;

internal partial class Module1
{
    /// <summary>
    /// Set to 1 only by the first OnAppDomainUnload call that passes its gate, through
    /// Interlocked.Exchange, so the exit callback runs once per claim. ResetExitClaim puts it back
    /// to 0. FixedAddressValueType keeps each of these statics at one address for its whole
    /// lifetime, so native code can hold pointers to them.
    /// </summary>
    [FixedAddressValueType]
    internal static int ExitClaimed;

    /// <summary>
    /// ResetDomainProgress returns this marker to Progress.Unknown. The other three Progress fields
    /// each have their own Reset method that does the same.
    /// </summary>
    [FixedAddressValueType]
    internal static Progress DomainProgress;

    [FixedAddressValueType]
    internal static Progress ShutdownProgress;

    /// <summary>
    /// Gate for OnAppDomainUnload: while this is 0, unload events do nothing at all.
    /// ResetExitRegistrations clears it.
    /// </summary>
    [FixedAddressValueType]
    internal static int ExitRegistrations;

    /// <summary>
    /// Cleared by ResetLoadFlag.
    /// </summary>
    [FixedAddressValueType]
    internal static bool LoadFlag;

    [FixedAddressValueType]
    internal static Progress StartupProgress;

    [FixedAddressValueType]
    internal static Progress UnloadProgress;

    /// <summary>
    /// End cursor of the app-domain exit list. It equals the begin pointer right after
    /// _initatexit_app_domain, which marks a list with no entries.
    /// </summary>
    [FixedAddressValueType]
    internal unsafe static delegate*<void>* __onexitend_app_domain;

    /// <summary>
    /// Raw GCHandle value for the lock object, where null means no lock object is stored.
    /// GetStoredHandleValue turns it back into a GCHandle, and SetStoredHandleValue clears it
    /// before storing a new object.
    /// </summary>
    [FixedAddressValueType]
    internal unsafe static void* StoredHandle;

    /// <summary>
    /// Nesting count of IncrementLockDepth/DecrementLockDepth pairs. It is reset to 0 whenever a
    /// new lock object is created, and the lock object is released when the count returns to 0.
    /// </summary>
    [FixedAddressValueType]
    internal static int InitDepth;

    /// <summary>
    /// Capacity of the app-domain exit list in entries: 32 after initialisation. This matches the
    /// 256-byte block at 8 bytes per pointer.
    /// </summary>
    [FixedAddressValueType]
    internal static ulong __exit_list_size_app_domain;

    /// <summary>
    /// Start of the app-domain exit list, stored as an EncodePointer result. It must go through
    /// DecodePointer before anyone dereferences it.
    /// </summary>
    [FixedAddressValueType]
    internal unsafe static delegate*<void>* __onexitbegin_app_domain;

    /// <summary>
    /// Native document-selection dialog. plRealCount and ppAaDocItem are passed by reference so the
    /// native call can write a count and a pointer back into them.
    /// </summary>
    [DllImport("dmawin.dll", EntryPoint = "aaApi_SelectDocumentsDlg", CharSet = CharSet.Unicode)]
    public static extern int _aaApi_SelectDocumentsDlg(int hWnd, string lpctstrTitle, int ProjectId, int ApplicationId, ref int plRealCount, ref nint ppAaDocItem);

    /// <summary>
    /// EncodePointer and DecodePointer work as a pair: a value encoded with one has to be decoded
    /// with the other in the same process before it is used as an address.
    /// </summary>
    [DllImport("KERNEL32.dll", ExactSpelling = true)]
    [ReliabilityContract(Consistency.WillNotCorruptState, Cer.Success)]
    [SecurityCritical]
    [SuppressUnmanagedCodeSecurity]
    public unsafe static extern void* DecodePointer(void* _Ptr);

    [DllImport("KERNEL32.dll", ExactSpelling = true)]
    [SuppressUnmanagedCodeSecurity]
    [SecurityCritical]
    [ReliabilityContract(Consistency.WillNotCorruptState, Cer.Success)]
    public unsafe static extern void* EncodePointer(void* _Ptr);

    [DllImport("ucrtbase", SetLastError = true, CallingConvention = CallingConvention.Cdecl, PreserveSig = true)]
    [SuppressUnmanagedCodeSecurity]
    internal unsafe static extern void Sleep(uint p0);

    [DllImport("ucrtbase", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [SuppressUnmanagedCodeSecurity]
    internal unsafe static extern int wcscat_s(char* p0, ulong p1, char* p2);

    /// <summary>
    /// The size argument is the destination capacity in characters, not bytes. The path-conversion
    /// wrappers use this to copy the input path unchanged as their fallback result.
    /// </summary>
    [DllImport("ucrtbase", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [SuppressUnmanagedCodeSecurity]
    internal unsafe static extern int wcscpy_s(char* p0, ulong p1, char* p2);

    [DllImport("ucrtbase", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [SuppressUnmanagedCodeSecurity]
    internal unsafe static extern void ReleaseBuffer(sbyte* p0);

    [DllImport("ucrtbase", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern void _invalid_parameter_noinfo_noreturn();

    /// <summary>
    /// AllocateWideChars uses this allocation for blocks from 1 to 4095 bytes.
    /// </summary>
    [DllImport("ucrtbase", CallingConvention = CallingConvention.Cdecl, PreserveSig = true)]
    [SuppressUnmanagedCodeSecurity]
    internal unsafe static extern void* AllocateMemory(ulong p0);

    [DllImport("ucrtbase", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [SuppressUnmanagedCodeSecurity]
    internal unsafe static extern void _CxxThrowException(void* p0, _s__ThrowInfo* p1);

    [DllImport("ucrtbase", CallingConvention = CallingConvention.Cdecl, PreserveSig = true)]
    [SuppressUnmanagedCodeSecurity]
    internal unsafe static extern void ReleaseSized(void* p0, ulong p1);

    [DllImport("ucrtbase", CallingConvention = CallingConvention.Cdecl, PreserveSig = true)]
    [SuppressUnmanagedCodeSecurity]
    internal unsafe static extern void delete(void* p0, ulong p1);

    [DllImport("ucrtbase", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [SuppressUnmanagedCodeSecurity]
    internal unsafe static extern void __std_exception_destroy(__std_exception_data* p0);

    [DllImport("ucrtbase", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [SuppressUnmanagedCodeSecurity]
    internal unsafe static extern void __std_exception_copy(__std_exception_data* p0, __std_exception_data* p1);

    [DllImport("ucrtbase", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [SuppressUnmanagedCodeSecurity]
    internal unsafe static extern void* memmove(void* p0, void* p1, ulong p2);

    [DllImport("kernel32", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern uint GetCurrentThreadId();

    [DllImport("kernel32", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [SuppressUnmanagedCodeSecurity]
    internal unsafe static extern int GetSystemDefaultLocaleName(char* p0, int p1);

    [DllImport("ucrtbase", CallingConvention = CallingConvention.Cdecl, PreserveSig = true)]
    [SuppressUnmanagedCodeSecurity]
    internal unsafe static extern void Release(void* p0);

    [DllImport("ucrtbase", CallingConvention = CallingConvention.Cdecl, PreserveSig = true)]
    [SuppressUnmanagedCodeSecurity]
    internal unsafe static extern void* AllocateBlock(ulong p0);

    [DllImport("kernel32", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [SuppressUnmanagedCodeSecurity]
    internal unsafe static extern int MultiByteToWideChar(uint p0, uint p1, sbyte* p2, int p3, char* p4, int p5);

    [DllImport("ucrtbase", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [SuppressUnmanagedCodeSecurity]
    internal unsafe static extern char* wcschr(char* p0, [MarshalAs(UnmanagedType.U2)] char p1);

    [DllImport("ucrtbase", CallingConvention = CallingConvention.Cdecl, PreserveSig = true)]
    [SuppressUnmanagedCodeSecurity]
    internal unsafe static extern void* _getFiberPtrId();

    [DllImport("ucrtbase", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern void _cexit();

    [DllImport("ucrtbase", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern void abort();

    [DllImport("ucrtbase", CallingConvention = CallingConvention.Cdecl, PreserveSig = true)]
    [SuppressUnmanagedCodeSecurity]
    internal unsafe static extern void __security_init_cookie();

    [DllImport("ucrtbase", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [SuppressUnmanagedCodeSecurity]
    internal unsafe static extern int __FrameUnwindFilter(_EXCEPTION_POINTERS* p0);

    [DllImport("msvcrt", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [SuppressUnmanagedCodeSecurity]
    internal unsafe static extern void** __current_exception_context();

    [DllImport("ucrtbase", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern void terminate();

    [DllImport("msvcrt", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [SuppressUnmanagedCodeSecurity]
    internal unsafe static extern void** __current_exception();

    /// <summary>
    /// Uses exact, case-sensitive string equality against the two literals. A null, empty or
    /// differently cased value such as "synced" gives false.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool IsSyncedOrCached(string fileLocalState)
    {
        return fileLocalState == "Synced" || fileLocalState == "Cached";
    }

    /// <summary>
    /// Any exception from the service is caught and reported as false, so a false result can mean
    /// either that the file is not in the workspace or that the lookup failed.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal unsafe static bool AdeskIsFileInWorkspace(char* filePathName)
    {
        try
        {
            return AlbeTor.AdeskDesktopConnector.Service.IsFileInWorkspace(new string(filePathName));
        }
        catch (Exception exception)
        {
            return false;
        }
    }

    /// <summary>
    /// There is no catch here, unlike the workspace and existence checks, so an exception from the
    /// service propagates to whoever called this bridge. The unlock and sync bridges below behave
    /// the same way.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal unsafe static bool AdeskLockFile(char* filePathName)
    {
        return AlbeTor.AdeskDesktopConnector.Service.LockFile(new string(filePathName));
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal unsafe static bool AdeskUnlockFile(char* filePathName)
    {
        return AlbeTor.AdeskDesktopConnector.Service.UnlockFile(new string(filePathName));
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal unsafe static bool AdeskSyncFile(char* filePathName)
    {
        return AlbeTor.AdeskDesktopConnector.Service.SyncFile(new string(filePathName));
    }

    /// <summary>
    /// Any local-state string other than exactly "Synced" or "Cached" maps to false, including
    /// null. Exceptions from the service are not caught.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal unsafe static bool AdeskIsLocalStateSynced(char* filePathName)
    {
        return IsSyncedOrCached(AlbeTor.AdeskDesktopConnector.Service.GetFileLocalState(new string(filePathName)));
    }

    /// <summary>
    /// When the service returns null or empty, this returns false without touching wszDriveName.
    /// Otherwise the name is handed to CopyToWideBuffer with countOfDriveName as the capacity.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal unsafe static bool AdeskGetDriveName(char* filePathName, char* wszDriveName, ulong countOfDriveName)
    {
        string strDriveName = AlbeTor.AdeskDesktopConnector.Service.GetDriveName(new string(filePathName));
        if (string.IsNullOrEmpty(strDriveName))
        {
            return false;
        }
        CopyToWideBuffer(strDriveName, wszDriveName, countOfDriveName);
        return true;
    }

    /// <summary>
    /// The start path and the bare file name go to the service's folder search. The output buffer
    /// is written only when a non-empty path comes back. Exceptions are not caught here.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal unsafe static bool AdeskFindFileInFolders(char* startFilePathName, char* fileName, char* wszFilePathName, ulong countOfFilePathName)
    {
        string text = new string(fileName);
        string text2 = AlbeTor.AdeskDesktopConnector.Service.FindFileInSpecifiedOrUpperFolders(new string(startFilePathName), text);
        if (string.IsNullOrEmpty(text2))
        {
            return false;
        }
        CopyToWideBuffer(text2, wszFilePathName, countOfFilePathName);
        return true;
    }

    /// <summary>
    /// Always returns true. A null or empty relative path is replaced by "" before the copy, so
    /// every path that does not throw writes to the caller's buffer.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal unsafe static bool AdeskGetRelativeFilePathName(char* filePathName, char* wszRelativeFilePathName, ulong countOfRelativeFilePathName)
    {
        string text = AlbeTor.AdeskDesktopConnector.Service.GetRelativeFilePathName(new string(filePathName));
        CopyToWideBuffer((!string.IsNullOrEmpty(text)) ? text : "", wszRelativeFilePathName, countOfRelativeFilePathName);
        return true;
    }

    /// <summary>
    /// Converts the service's timestamp through ToFileTime. There is no catch, so service failures
    /// propagate.
    /// </summary>
    internal unsafe static _FILETIME AdeskGetLastModifiedDate(char* filePathName)
    {
        return ToFileTime(AlbeTor.AdeskDesktopConnector.Service.LastModifiedDate(new string(filePathName)));
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal unsafe static bool AdeskFileExists(char* filePathName)
    {
        try
        {
            return AlbeTor.AdeskDesktopConnector.Service.FileExists(new string(filePathName));
        }
        catch (Exception exception)
        {
            return false;
        }
    }

    /// <summary>
    /// Returns false on any of three paths: the service threw, it returned null, or it returned an
    /// empty string. Only the path reported by the service is written out, never wszDst itself.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal unsafe static bool AdeskCopyFile(char* wszSrc, char* wszDst, [MarshalAs(UnmanagedType.U1)] bool dstIsFolder, [MarshalAs(UnmanagedType.U1)] bool failIfExists, [MarshalAs(UnmanagedType.U1)] bool createFolders, char* wszFilePathNameOut, ulong countOfFilePathNameOut)
    {
        // Declared outside the try so the value is still in scope for the emptiness check after
        // the catch.
        string text = null;
        try
        {
            string text2 = new string(wszDst);
            text = AlbeTor.AdeskDesktopConnector.Service.CopyFileW(new string(wszSrc), text2, dstIsFolder, failIfExists, createFolders);
        }
        catch (Exception exception)
        {
            return false;
        }
        if (string.IsNullOrEmpty(text))
        {
            return false;
        }
        CopyToWideBuffer(text, wszFilePathNameOut, countOfFilePathNameOut);
        return true;
    }

    /// <summary>
    /// Same shape as the copy bridge. The service's returned directory path, not the input, is what
    /// reaches wszFilePathOut.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal unsafe static bool AdeskCreateDirectory(char* wszFilePathIn, char* wszFilePathOut, ulong countOfFilePathOut)
    {
        string text = null;
        try
        {
            text = AlbeTor.AdeskDesktopConnector.Service.CreateDirectoryW(new string(wszFilePathIn));
        }
        catch (Exception exception)
        {
            return false;
        }
        if (string.IsNullOrEmpty(text))
        {
            return false;
        }
        CopyToWideBuffer(text, wszFilePathOut, countOfFilePathOut);
        return true;
    }

    /// <summary>
    /// Every bridge in this service group catches exceptions thrown by its service call and returns
    /// a failure value in their place. Later steps outside a try, such as CopyToWideBuffer, are not
    /// covered.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal unsafe static bool BentleyIsFileInWorkspace(char* filePathName)
    {
        try
        {
            return AlbeTor.BentleyProjectWise.Service.IsFileInWorkspace(new string(filePathName));
        }
        catch (Exception exception)
        {
            return false;
        }
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal unsafe static bool BentleyCheckOutFile(char* filePathName)
    {
        try
        {
            return AlbeTor.BentleyProjectWise.Service.CheckOutFile(new string(filePathName));
        }
        catch (Exception exception)
        {
            return false;
        }
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal unsafe static bool BentleyCheckInFile(char* filePathName)
    {
        try
        {
            return AlbeTor.BentleyProjectWise.Service.CheckInFile(new string(filePathName));
        }
        catch (Exception exception)
        {
            return false;
        }
    }

    /// <summary>
    /// Maps the checkout state onto the shared LockState: NotCheckedOut gives Unlocked,
    /// CheckedOutByMe gives LockedBySelf, and CheckedOutByOther gives Busy. Any other enum value,
    /// or an exception from the lookup, gives Unsupported. For example, a file checked out by a
    /// colleague reports Busy.
    /// </summary>
    internal unsafe static AlbeTor.FileSharingService.FileProperties.LockState BentleyGetLockState(char* filePathName)
    {
        AlbeTor.BentleyProjectWise.Service.FileProperties.CheckoutState checkoutState;
        AlbeTor.FileSharingService.FileProperties.LockState lockState;
        AlbeTor.FileSharingService.FileProperties.LockState result;
        try
        {
            checkoutState = AlbeTor.BentleyProjectWise.Service.GetFileCheckoutState(new string(filePathName));
        }
        catch (Exception exception)
        {
            // Unsupported rather than Unlocked, so a failed lookup is never mistaken for a file
            // that is free to edit.
            result = AlbeTor.FileSharingService.FileProperties.LockState.Unsupported;
            return result;
        }
        switch (checkoutState)
        {
            case AlbeTor.BentleyProjectWise.Service.FileProperties.CheckoutState.NotCheckedOut:
                lockState = AlbeTor.FileSharingService.FileProperties.LockState.Unlocked;
                break;
            case AlbeTor.BentleyProjectWise.Service.FileProperties.CheckoutState.CheckedOutByMe:
                lockState = AlbeTor.FileSharingService.FileProperties.LockState.LockedBySelf;
                break;
            case AlbeTor.BentleyProjectWise.Service.FileProperties.CheckoutState.CheckedOutByOther:
                lockState = AlbeTor.FileSharingService.FileProperties.LockState.Busy;
                break;
            default:
                lockState = AlbeTor.FileSharingService.FileProperties.LockState.Unsupported;
                break;
        }
        result = lockState;
        return result;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal unsafe static bool BentleySyncFile(char* filePathName)
    {
        try
        {
            return AlbeTor.BentleyProjectWise.Service.SyncFile(new string(filePathName));
        }
        catch (Exception exception)
        {
            return false;
        }
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal unsafe static bool BentleyIsFileSynced(char* filePathName)
    {
        try
        {
            return AlbeTor.BentleyProjectWise.Service.IsFileSynced(new string(filePathName));
        }
        catch (Exception exception)
        {
            return false;
        }
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal unsafe static bool BentleyGetDriveName(char* filePathName, char* wszDriveName, ulong countOfDriveName)
    {
        string text = null;
        try
        {
            text = AlbeTor.BentleyProjectWise.Service.GetDriveName(new string(filePathName));
        }
        catch (Exception exception)
        {
            return false;
        }
        if (string.IsNullOrEmpty(text))
        {
            return false;
        }
        CopyToWideBuffer(text, wszDriveName, countOfDriveName);
        return true;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal unsafe static bool BentleyFindFileInFolders(char* startFilePathName, char* fileName, char* wszFilePathName, ulong countOfFilePathName)
    {
        string text = null;
        try
        {
            string text2 = new string(fileName);
            text = AlbeTor.BentleyProjectWise.Service.FindFileInSpecifiedOrUpperFolders(new string(startFilePathName), text2);
        }
        catch (Exception exception)
        {
            return false;
        }
        if (string.IsNullOrEmpty(text))
        {
            return false;
        }
        CopyToWideBuffer(text, wszFilePathName, countOfFilePathName);
        return true;
    }

    /// <summary>
    /// The output buffer is filled on every path. If the service throws, the original path is
    /// copied and false is returned. If the conversion is null or empty, the original path is
    /// copied and true is returned. Otherwise the converted path is written and true is returned.
    /// So false means only that the service threw.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal unsafe static bool BentleyConvertFilePathName(char* filePathName, [MarshalAs(UnmanagedType.U1)] bool preferTraditionalFolderLocation, [MarshalAs(UnmanagedType.U1)] bool useFileSystemName, char* wszConvertedFilePathName, ulong countOfConvertedFilePathName)
    {
        string text = null;
        try
        {
            text = AlbeTor.BentleyProjectWise.Service.ConvertFilePathName(new string(filePathName), preferTraditionalFolderLocation, useFileSystemName);
        }
        catch (Exception exception)
        {
            // Copies the untouched input so a caller that reads the buffer despite the false
            // result still gets a usable path.
            wcscpy_s(wszConvertedFilePathName, countOfConvertedFilePathName, filePathName);
            return false;
        }
        if (string.IsNullOrEmpty(text))
        {
            wcscpy_s(wszConvertedFilePathName, countOfConvertedFilePathName, filePathName);
        }
        else
        {
            CopyToWideBuffer(text, wszConvertedFilePathName, countOfConvertedFilePathName);
        }
        return true;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal unsafe static bool BentleyFileExists(char* filePathName)
    {
        try
        {
            return AlbeTor.BentleyProjectWise.Service.FileExists(new string(filePathName));
        }
        catch (Exception exception)
        {
            return false;
        }
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal unsafe static bool BentleyFilePathExists(char* filePath)
    {
        try
        {
            return AlbeTor.BentleyProjectWise.Service.FilePathExists(new string(filePath));
        }
        catch (Exception exception)
        {
            return false;
        }
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal unsafe static bool BentleyCopyFile(char* wszSrc, char* wszDst, [MarshalAs(UnmanagedType.U1)] bool dstIsFolder, [MarshalAs(UnmanagedType.U1)] bool failIfExists, [MarshalAs(UnmanagedType.U1)] bool createFolders, char* wszFilePathNameOut, ulong countOfFilePathNameOut)
    {
        string text = null;
        try
        {
            string wszDstStr = new string(wszDst);
            text = AlbeTor.BentleyProjectWise.Service.CopyFileW(new string(wszSrc), wszDstStr, dstIsFolder, failIfExists, createFolders);
        }
        catch (Exception exception)
        {
            return false;
        }
        if (string.IsNullOrEmpty(text))
        {
            return false;
        }
        CopyToWideBuffer(text, wszFilePathNameOut, countOfFilePathNameOut);
        return true;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal unsafe static bool BentleyCreateDirectory(char* wszFilePathIn, char* wszFilePathOut, ulong countOfFilePathOut)
    {
        string text = null;
        try
        {
            text = AlbeTor.BentleyProjectWise.Service.CreateDirectoryW(new string(wszFilePathIn));
        }
        catch (Exception exception)
        {
            return false;
        }
        if (string.IsNullOrEmpty(text))
        {
            return false;
        }
        CopyToWideBuffer(text, wszFilePathOut, countOfFilePathOut);
        return true;
    }

    /// <summary>
    /// Reports the service as unavailable (false) if the availability check itself throws.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool BentleyIsAvailable()
    {
        try
        {
            return AlbeTor.BentleyProjectWise.Service.IsAvailable();
        }
        catch (Exception exception)
        {
            return false;
        }
    }

    /// <summary>
    /// The output buffer is also an input: its current contents are read as the suggested file name
    /// before the dialog runs. It must therefore hold a null-terminated string, possibly empty, on
    /// entry.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal unsafe static bool BentleySelectFileDialog(HWND__* hWnd, char* initialFolder, char* title, [MarshalAs(UnmanagedType.U1)] bool isForSavingFile, char* wszFilePathName, ulong countOfFilePathName)
    {
        string text = null;
        try
        {
            // Reinterprets the native window pointer as an IntPtr, which is the form the managed
            // dialog API expects as its owner.
            IntPtr intPtr = (IntPtr)(void*)hWnd;
            string wszFilePathNameStr = new string(wszFilePathName);
            string text2 = new string(title);
            string initialFolderStr = new string(initialFolder);
            text = AlbeTor.BentleyProjectWise.Service.SelectFileDlg(intPtr, initialFolderStr, text2, isForSavingFile, wszFilePathNameStr);
        }
        catch (Exception exception)
        {
        }
        // Only null counts as failure. An empty string from the dialog is still written and
        // reported as true. Exceptions were swallowed above and leave text null, so they also end
        // here as false.
        if (text == null)
        {
            return false;
        }
        CopyToWideBuffer(text, wszFilePathName, countOfFilePathName);
        return true;
    }

    /// <summary>
    /// Same contract as the file dialog, except that wszFilePath supplies the starting folder on
    /// entry and receives the chosen folder on success.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal unsafe static bool BentleySelectFolderDialog(HWND__* hWnd, char* title, char* wszFilePath, ulong countOfFilePath)
    {
        string text = null;
        try
        {
            IntPtr intPtr = (IntPtr)(void*)hWnd;
            string wszFilePathStr = new string(wszFilePath);
            string text2 = new string(title);
            text = AlbeTor.BentleyProjectWise.Service.SelectFolderDlg(intPtr, wszFilePathStr, text2);
        }
        catch (Exception exception)
        {
        }
        if (text == null)
        {
            return false;
        }
        CopyToWideBuffer(text, wszFilePath, countOfFilePath);
        return true;
    }

    /// <summary>
    /// Creates a new handler for each call and returns its EditProduct result as is. Exceptions are
    /// not caught.
    /// </summary>
    internal unsafe static AlbeTor.GarnoNex.EditProductResult SyradexEditProduct(char* productDbPath)
    {
        AlbeTor.GarnoNexHandler garnoNexHandler = new AlbeTor.GarnoNexHandler();
        return garnoNexHandler.EditProduct(new string(productDbPath));
    }

    /// <summary>
    /// Reads IsInstalled from a newly created handler, so there is no cached state between calls.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool SyradexIsInstalled()
    {
        AlbeTor.GarnoNexHandler garnoNexHandler = new AlbeTor.GarnoNexHandler();
        return garnoNexHandler.IsInstalled;
    }

    /// <summary>
    /// Takes no action on its argument.
    /// </summary>
    internal unsafe static void DisposeNoOp(std.StdBufferA32* t)
    {
    }

    /// <summary>
    /// Returns a fixed upper bound that ignores t: one below long.MaxValue.
    /// </summary>
    internal unsafe static ulong MaxAllocationSize(std.StdBufferB32* t)
    {
        return 9223372036854775806uL;
    }

    /// <summary>
    /// Turns a character count into a byte size and picks an allocator. Counts above long.MaxValue
    /// go to ThrowLengthError before any arithmetic.
    /// </summary>
    internal unsafe static char* AllocateWideChars(std.WideCharAllocator* t, ulong _Count)
    {
        // Because of this guard, _Count * 2 cannot wrap: the largest count allowed, 2^63−1,
        // doubles to 2^64−2, which still fits in a ulong.
        if (_Count > long.MaxValue)
        {
            ThrowLengthError();
        }
        ulong p = _Count * 2;
        // For example, 10 characters is 20 bytes and goes to AllocateMemory. 2048 characters is
        // 4096 bytes and goes to AllocateLargeBlock. 0 characters returns null without allocating
        // anything.
        void* p2 = ((p >= 4096) ? AllocateLargeBlock(p) : ((p == 0) ? null : AllocateMemory(p)));
        return (char*)p2;
    }

    /// <summary>
    /// Sends a request with an empty action and empty information, and discards the reply written
    /// into result. Returns true only if Request returned without throwing.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool CadRequest()
    {
        string result = null;
        try
        {
            // Assigned before the call because Request takes result by ref.
            result = string.Empty;
            string action = string.Empty;
            string information = string.Empty;
            MC3.CadConnector.API.Service.Request(action, information, ref result);
        }
        catch (Exception exception)
        {
            return false;
        }
        return true;
    }

    /// <summary>
    /// Wraps CadRequest in a second catch, so this also returns false for any exception that gets
    /// out of CadRequest.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool CadRequestSucceeded()
    {
        try
        {
            return CadRequest();
        }
        catch (Exception exception)
        {
            return false;
        }
    }

    internal unsafe static void DestroyVector(std.StdBlock24* t)
    {
        ReleaseStorage(t);
    }

    /// <summary>
    /// Reads the first 8 bytes of the block as the storage address. Zero means nothing was
    /// allocated, so an empty buffer skips ReleaseStorage.
    /// </summary>
    internal unsafe static void DestroyStringBuffer(std.StdHandle8* t)
    {
        ulong num = (ulong)(*(long*)t);
        if (num != 0L)
        {
            ReleaseStorage(num);
        }
    }

    /// <summary>
    /// This service group follows the same rule: exceptions from the service call are caught and
    /// turned into false, Unsupported or the fallback path.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal unsafe static bool MFilesIsFileInWorkspace(char* filePathName)
    {
        try
        {
            return AlbeTor.MFiles.Service.IsFileInWorkspace(new string(filePathName));
        }
        catch (Exception exception)
        {
            return false;
        }
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal unsafe static bool MFilesCheckOutFile(char* filePathName)
    {
        try
        {
            return AlbeTor.MFiles.Service.CheckOutFile(new string(filePathName));
        }
        catch (Exception exception)
        {
            return false;
        }
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal unsafe static bool MFilesCheckInFile(char* filePathName)
    {
        try
        {
            return AlbeTor.MFiles.Service.CheckInFile(new string(filePathName));
        }
        catch (Exception exception)
        {
            return false;
        }
    }

    /// <summary>
    /// Uses the same mapping as the other checkout-state bridge: not checked out becomes Unlocked,
    /// checked out by me becomes LockedBySelf, checked out by someone else becomes Busy, and
    /// anything else or a thrown exception becomes Unsupported.
    /// </summary>
    internal unsafe static AlbeTor.FileSharingService.FileProperties.LockState MFilesGetLockState(char* filePathName)
    {
        AlbeTor.MFiles.Service.FileProperties.CheckoutState checkoutState;
        AlbeTor.FileSharingService.FileProperties.LockState lockState;
        AlbeTor.FileSharingService.FileProperties.LockState result;
        try
        {
            checkoutState = AlbeTor.MFiles.Service.GetFileCheckoutState(new string(filePathName));
        }
        catch (Exception exception)
        {
            result = AlbeTor.FileSharingService.FileProperties.LockState.Unsupported;
            return result;
        }
        switch (checkoutState)
        {
            case AlbeTor.MFiles.Service.FileProperties.CheckoutState.NotCheckedOut:
                lockState = AlbeTor.FileSharingService.FileProperties.LockState.Unlocked;
                break;
            case AlbeTor.MFiles.Service.FileProperties.CheckoutState.CheckedOutByMe:
                lockState = AlbeTor.FileSharingService.FileProperties.LockState.LockedBySelf;
                break;
            case AlbeTor.MFiles.Service.FileProperties.CheckoutState.CheckedOutByOther:
                lockState = AlbeTor.FileSharingService.FileProperties.LockState.Busy;
                break;
            default:
                lockState = AlbeTor.FileSharingService.FileProperties.LockState.Unsupported;
                break;
        }
        result = lockState;
        return result;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal unsafe static bool MFilesGetDriveName(char* filePathName, char* wszDriveName, ulong countOfDriveName)
    {
        string text = null;
        try
        {
            text = AlbeTor.MFiles.Service.GetDriveName(new string(filePathName));
        }
        catch (Exception exception)
        {
            return false;
        }
        if (string.IsNullOrEmpty(text))
        {
            return false;
        }
        CopyToWideBuffer(text, wszDriveName, countOfDriveName);
        return true;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal unsafe static bool MFilesFindFileInFolders(char* startFilePathName, char* fileName, char* wszFilePathName, ulong countOfFilePathName)
    {
        string text = null;
        try
        {
            string text2 = new string(fileName);
            text = AlbeTor.MFiles.Service.FindFileInSpecifiedOrUpperFolders(new string(startFilePathName), text2);
        }
        catch (Exception exception)
        {
            return false;
        }
        if (string.IsNullOrEmpty(text))
        {
            return false;
        }
        CopyToWideBuffer(text, wszFilePathName, countOfFilePathName);
        return true;
    }

    /// <summary>
    /// The output buffer is always filled: either the original path after an exception (returns
    /// false) or an empty conversion (returns true), or else the converted path (returns true).
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal unsafe static bool MFilesConvertFilePathName(char* filePathName, [MarshalAs(UnmanagedType.U1)] bool preferTraditionalFolderLocation, [MarshalAs(UnmanagedType.U1)] bool useFileSystemName, char* wszConvertedFilePathName, ulong countOfConvertedFilePathName)
    {
        string text = null;
        try
        {
            text = AlbeTor.MFiles.Service.ConvertFilePathName(new string(filePathName), preferTraditionalFolderLocation, useFileSystemName);
        }
        catch (Exception exception)
        {
            wcscpy_s(wszConvertedFilePathName, countOfConvertedFilePathName, filePathName);
            return false;
        }
        if (string.IsNullOrEmpty(text))
        {
            wcscpy_s(wszConvertedFilePathName, countOfConvertedFilePathName, filePathName);
        }
        else
        {
            CopyToWideBuffer(text, wszConvertedFilePathName, countOfConvertedFilePathName);
        }
        return true;
    }

    /// <summary>
    /// Converts the service's UTC timestamp through ToFileTime. There is no catch, so failures
    /// propagate.
    /// </summary>
    internal unsafe static _FILETIME MFilesLastModifiedUtc(char* filePathName)
    {
        return ToFileTime(AlbeTor.MFiles.Service.LastModifiedUtc(new string(filePathName)));
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal unsafe static bool MFilesFileExists(char* filePathName)
    {
        try
        {
            return AlbeTor.MFiles.Service.FileExists(new string(filePathName));
        }
        catch (Exception exception)
        {
            return false;
        }
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal unsafe static bool MFilesFilePathExists(char* filePath)
    {
        try
        {
            return AlbeTor.MFiles.Service.FilePathExists(new string(filePath));
        }
        catch (Exception exception)
        {
            return false;
        }
    }

    /// <summary>
    /// Unlike the other copy bridges, this one returns CopyToWideBuffer's own bool from inside the
    /// try. A null or empty path from the service is passed along rather than rejected first, and
    /// an exception from the buffer write also ends as false.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal unsafe static bool MFilesCopyFile(char* wszSrc, char* wszDst, [MarshalAs(UnmanagedType.U1)] bool dstIsFolder, [MarshalAs(UnmanagedType.U1)] bool failIfExists, [MarshalAs(UnmanagedType.U1)] bool createFolders, char* wszFilePathNameOut, ulong countOfFilePathNameOut)
    {
        try
        {
            string wszDstStr = new string(wszDst);
            return CopyToWideBuffer(AlbeTor.MFiles.Service.CopyFileW(new string(wszSrc), wszDstStr, dstIsFolder, failIfExists, createFolders), wszFilePathNameOut, countOfFilePathNameOut);
        }
        catch (Exception exception)
        {
            return false;
        }
    }

    /// <summary>
    /// SplitMultiString splits the native source list on '\0' characters into the list of sources.
    /// The copied paths the service returns are packed back into the output with '\0' separators by
    /// CopyMultiStringToBuffer, and its bool becomes the result.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal unsafe static bool MFilesCopyFiles(char* wszSrcs, char* wszDst, [MarshalAs(UnmanagedType.U1)] bool dstIsFolder, [MarshalAs(UnmanagedType.U1)] bool failIfExists, [MarshalAs(UnmanagedType.U1)] bool createFolders, char* wszFilePathNamesOut, ulong countOfFilePathNamesOut)
    {
        try
        {
            return CopyMultiStringToBuffer(AlbeTor.MFiles.Service.CopyFiles(SplitMultiString(wszSrcs, '\0'), new string(wszDst), dstIsFolder, failIfExists, createFolders), wszFilePathNamesOut, countOfFilePathNamesOut, '\0');
        }
        catch (Exception exception)
        {
            return false;
        }
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal unsafe static bool MFilesCreateDirectory(char* wszFilePathIn, char* wszFilePathOut, ulong countOfFilePathOut)
    {
        string text = null;
        try
        {
            text = AlbeTor.MFiles.Service.CreateDirectoryW(new string(wszFilePathIn));
        }
        catch (Exception exception)
        {
            return false;
        }
        if (string.IsNullOrEmpty(text))
        {
            return false;
        }
        CopyToWideBuffer(text, wszFilePathOut, countOfFilePathOut);
        return true;
    }

    /// <summary>
    /// Builds one command record from the nine native strings and queues it with the telemetry
    /// manager. The record is built before the manager is looked up. If Instance() returns null,
    /// the result is false and nothing is queued.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal unsafe static bool RecordCommandTelemetry(char* appName, char* acadName, char* marketArea, char* langName, char* appVer, char* commandName, char* commandDesc, char* licNotice, char* licSerial)
    {
        AlbeTor.Telemetry.McacaCommandTelemetryData mcacaCommandTelemetryData = new AlbeTor.Telemetry.McacaCommandTelemetryData();
        mcacaCommandTelemetryData.Application = new string(appName);
        // The acadName argument fills Platform, and commandDesc below fills CommandName, so the
        // field names do not line up with the parameter names.
        mcacaCommandTelemetryData.Platform = new string(acadName);
        // Comes from the running process's view of the OS, not from any caller argument: "yes" or
        // "no".
        mcacaCommandTelemetryData.OSIs64bit = (Environment.Is64BitOperatingSystem ? "yes" : "no");
        mcacaCommandTelemetryData.MarketArea = new string(marketArea);
        mcacaCommandTelemetryData.Locale = new string(langName);
        mcacaCommandTelemetryData.Version = new string(appVer);
        mcacaCommandTelemetryData.Command = new string(commandName);
        mcacaCommandTelemetryData.CommandName = new string(commandDesc);
        mcacaCommandTelemetryData.ProductId = new string(licNotice);
        mcacaCommandTelemetryData.ActivationId = new string(licSerial);
        // Always the literal string "False", whatever build is running.
        mcacaCommandTelemetryData.Debug = "False";
        AlbeTor.Telemetry.TelemetryManager telemetryManager = AlbeTor.Telemetry.TelemetryManager.Instance();
        if (telemetryManager == null)
        {
            return false;
        }
        telemetryManager.AddCommand(mcacaCommandTelemetryData);
        return true;
    }

    /// <summary>
    /// Multiplying by 0.0009765625 is the same as dividing by 1024. The result is formatted with
    /// two decimals and the invariant culture, so the separator is always a period. For example,
    /// 1536 gives "1.50" and 1000 gives "0.98".
    /// </summary>
    internal static string FormatFileSize(long fileSize)
    {
        return ((double)fileSize * 0.0009765625).ToString("0.00", global::System.Globalization.CultureInfo.InvariantCulture);
    }

    /// <summary>
    /// Joins the two counts with a semicolon and no spaces. For example, 12 and 3 give "12;3".
    /// </summary>
    internal static string FormatPlatformCommandCounts(int platformCommandCount, int platformMepCommandCount)
    {
        return $"{platformCommandCount};{platformMepCommandCount}";
    }

    /// <summary>
    /// Two checks can return false without queuing anything: CreateProjectBaseData returning null,
    /// and the telemetry manager instance being null.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal unsafe static bool RecordProjectTelemetry(AlbeTor.Telemetry.McacaProject.Data* data)
    {
        AlbeTor.Telemetry.McacaProject.BaseData baseData = CreateProjectBaseData(data);
        if (baseData == null)
        {
            return false;
        }
        AlbeTor.Telemetry.TelemetryManager telemetryManager = AlbeTor.Telemetry.TelemetryManager.Instance();
        if (telemetryManager == null)
        {
            return false;
        }
        telemetryManager.AddCommand(baseData);
        return true;
    }

    /// <summary>
    /// Registry.GetValue returns null when the key does not exist, and here the default is null
    /// when the value is missing, so both cases give null. An exception also gives null, after an
    /// optional message box when showWarning is set.
    /// </summary>
    internal static object ReadRegistryValue(string keyName, string valueName, [MarshalAs(UnmanagedType.U1)] bool showWarning)
    {
        try
        {
            return Registry.GetValue(keyName, valueName, null);
        }
        catch (Exception ex)
        {
            if (showWarning)
            {
                string caption = "Windows registry handling error";
                // This is modal: the calling thread waits until the user dismisses it.
                global::System.Windows.Forms.MessageBox.Show(ex.Message, caption, MessageBoxButtons.OK);
            }
        }
        return null;
    }

    /// <summary>
    /// Values that are not strings, such as a DWORD, fail the cast, and the default is returned
    /// instead.
    /// </summary>
    internal static string ReadRegistryString(string keyName, string valueName, [MarshalAs(UnmanagedType.U1)] bool showWarning, string defValue)
    {
        object obj = ReadRegistryValue(keyName, valueName, showWarning);
        if (obj == null)
        {
            return defValue;
        }
        try
        {
            return (string)obj;
        }
        catch (Exception ex)
        {
            return defValue;
        }
    }

    /// <summary>
    /// The unboxing cast only succeeds for a boxed int, which is what a DWORD value produces. A
    /// QWORD (boxed long) or a string value fails the cast and yields defValue.
    /// </summary>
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

    /// <summary>
    /// Lists each screen's bounds as WIDTHxHEIGHT, joined by the delimiter. For example, two
    /// monitors at 1920×1080 and 1280×1024 with ";" give "1920x1080;1280x1024". A null or empty
    /// delimiter joins the entries with nothing between them.
    /// </summary>
    internal static string GetScreenSizesText(string delimeter)
    {
        string text = string.Empty;
        Screen[] allScreens = Screen.AllScreens;
        if (allScreens == null)
        {
            return text;
        }
        for (int i = 0; i < allScreens.Length; i++)
        {
            Screen screen = allScreens[i];
            // The text is empty only before the first screen, so this puts the delimiter between
            // entries and never before the first one.
            if (!string.IsNullOrEmpty(text) && !string.IsNullOrEmpty(delimeter))
            {
                text += delimeter;
            }
            text += $"{screen.Bounds.Width}x{screen.Bounds.Height}";
        }
        return text;
    }

    /// <summary>
    /// Returns null both when the path has no parent, such as a drive root, and when
    /// Directory.GetParent throws on empty or invalid input.
    /// </summary>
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
        if (directoryInfo == null)
        {
            return null;
        }
        return directoryInfo.FullName;
    }

    /// <summary>
    /// Returns null when the path has no directory part, such as a root, and also when
    /// Path.GetDirectoryName throws.
    /// </summary>
    internal static string GetDirectoryNameOrNull(string filePathName)
    {
        try
        {
            return Path.GetDirectoryName(filePathName);
        }
        catch (Exception ex)
        {
        }
        return null;
    }

    /// <summary>
    /// Same layout as DestroyStringBuffer: the first 8 bytes hold the storage address, zero means
    /// empty, and freeing goes through Release.
    /// </summary>
    internal unsafe static void ReleaseStdString(std.StdRef8* t)
    {
        ulong num = (ulong)(*(long*)t);
        if (num != 0L)
        {
            Release((void*)num);
        }
    }

    /// <summary>
    /// Keeps both the original load failure and the exception raised during cleanup, so neither one
    /// is lost.
    /// </summary>
    internal static void ThrowNestedLoadException(Exception innerException, Exception nestedException)
    {
        throw new ModuleLoadExceptionHandlerException("A nested exception occurred after the primary exception that caused the C++ module to fail to load.\n", innerException, nestedException);
    }

    internal static void ThrowModuleLoadException(string errorMessage)
    {
        throw new ModuleLoadException(errorMessage);
    }

    internal static void ThrowModuleLoadExceptionWithInner(string errorMessage, Exception innerException)
    {
        throw new ModuleLoadException(errorMessage, innerException);
    }

    /// <summary>
    /// Handlers registered here run when the module uninitialises. RegisterUnloadEvents uses this
    /// to hook OnAppDomainUnload.
    /// </summary>
    internal static void AddUninitializeHandler(EventHandler handler)
    {
        b.ModuleUninitializer._ModuleUninitializer.AddHandler(handler);
    }

    /// <summary>
    /// Reason values 0 and 1 return false, and any other value returns true.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool __scrt_is_safe_for_managed_code()
    {
        switch (__scrt_native_dllmain_reason)
        {
            case 0:
            case 1:
                return false;
        }
        return true;
    }

    /// <summary>
    /// Ignores cookie and always returns 0.
    /// </summary>
    [SecuritySafeCritical]
    internal unsafe static int KeepAliveCookie(void* cookie)
    {
        GC.KeepAlive(int.MaxValue);
        return 0;
    }

    /// <summary>
    /// True while native initialisation is needed but not yet done, or while default-domain
    /// initialisation is needed, not done, and native startup is still in its not_initialized
    /// state.
    /// </summary>
    [SecuritySafeCritical]
    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool IsStartupPending()
    {
        return (NeedsNativeInitialization() && !NativeInitialized) || (NeedsDefaultDomainInitialization() && !DefaultDomainInitialized && __scrt_current_native_startup_state == __scrt_native_startup_state.not_initialized);
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool IsLoaded()
    {
        return ModuleLoaded;
    }

    internal static void ResetExitRegistrations()
    {
        ExitRegistrations = 0;
    }

    internal static void ResetExitClaim()
    {
        ExitClaimed = 0;
    }

    internal static void ResetLoadFlag()
    {
        LoadFlag = false;
    }

    internal static void ResetStartupProgress()
    {
        StartupProgress = Progress.Unknown;
    }

    internal static void ResetDomainProgress()
    {
        DomainProgress = Progress.Unknown;
    }

    internal static void ResetUnloadProgress()
    {
        UnloadProgress = Progress.Unknown;
    }

    internal static void ResetShutdownProgress()
    {
        ShutdownProgress = Progress.Unknown;
    }

    [SecuritySafeCritical]
    internal unsafe static void OnDefaultDomainInitFailed(LanguageSupport* this0)
    {
        // The message is set before the domain init runs, so a failure inside it is reported with
        // this text.
        SetHandleMessage((NativeHandleBlock8*)this0, "The C++ module failed to load while attempting to initialize the default appdomain.\n");
        RunDefaultDomainInit();
    }

    [SecurityCritical]
    [DebuggerStepThrough]
    internal unsafe static void RegisterUnloadEvents(LanguageSupport* this0)
    {
        // Updates the failure message before registering, so a failure during registration reports
        // this stage.
        SetHandleMessage((NativeHandleBlock8*)this0, "The C++ module failed to load during registration for the unload events.\n");
        AddUninitializeHandler(OnAppDomainUnload);
    }

    [SecurityCritical]
    internal static void RunAppExitCallback()
    {
        _app_exit_callback();
    }

    /// <summary>
    /// Runs the exit callback first, then clears the native flag. The runtime shutdown through
    /// _cexit happens only if CrtInitialized was set, and the startup state and flag are reset
    /// afterwards so a later startup starts again from not_initialized.
    /// </summary>
    [SecurityCritical]
    internal unsafe static int OnExitCallback(void* cookie)
    {
        _exit_callback();
        NativeInitialized = false;
        if (CrtInitialized)
        {
            _cexit();
            __scrt_current_native_startup_state = __scrt_native_startup_state.not_initialized;
            CrtInitialized = false;
        }
        DefaultDomainInitialized = false;
        return 0;
    }

    [SecurityCritical]
    [ReliabilityContract(Consistency.WillNotCorruptState, Cer.Success)]
    [PrePrepareMethod]
    internal static void OnAppDomainUnload(object A_0, EventArgs A_1)
    {
        // Two guards apply: the exit-registration count must be nonzero, and only the call that
        // swaps ExitClaimed from 0 to 1 goes on. Later or concurrent calls see 1 and return.
        if (ExitRegistrations != 0 && System.Threading.Interlocked.Exchange(ref ExitClaimed, 1) == 0)
        {
            // The decrement happens before the callback, and its result is captured. The module
            // that takes the count to zero then tears down the default domain after its own
            // callback has run.
            bool flag = System.Threading.Interlocked.Decrement(ref ActiveModuleCount) == 0;
            RunAppExitCallback();
            if (flag)
            {
                UninitializeDefaultDomain();
            }
        }
    }

    /// <summary>
    /// Undoes the increment made in InitializeModule and runs the exit callback. If this cleanup
    /// itself throws, both exceptions are wrapped together through ThrowNestedLoadException.
    /// </summary>
    [SecurityCritical]
    [ReliabilityContract(Consistency.WillNotCorruptState, Cer.Success)]
    [DebuggerStepThrough]
    internal unsafe static void HandleInitializeFailure(LanguageSupport* t, Exception innerException)
    {
        try
        {
            bool flag = System.Threading.Interlocked.Decrement(ref ActiveModuleCount) == 0;
            RunAppExitCallback();
            if (flag)
            {
                UninitializeDefaultDomain();
            }
        }
        catch (Exception ex)
        {
            ThrowNestedLoadException(innerException, ex);
        }
    }

    /// <summary>
    /// Allocates the message handle into the object's first 8 bytes. It has to be paired with
    /// FreeManagedHandle, which frees the handle and zeroes the slot.
    /// </summary>
    [SecurityCritical]
    internal unsafe static LanguageSupport* CreateManagedHandle(LanguageSupport* this0)
    {
        AllocGcHandle((NativeHandleBlock8*)this0);
        return this0;
    }

    [SecurityCritical]
    internal unsafe static void FreeManagedHandle(LanguageSupport* this0)
    {
        FreeGcHandle((NativeHandleBlock8*)this0);
    }

    /// <summary>
    /// Sets the generic failure message, counts this module as active, and runs module
    /// initialisation. On any failure it undoes the count (only if it was taken) and rethrows as a
    /// ModuleLoadException carrying the message for the failing stage.
    /// </summary>
    [SecurityCritical]
    [ReliabilityContract(Consistency.WillNotCorruptState, Cer.Success)]
    [DebuggerStepThrough]
    internal unsafe static void InitializeModule(b.LanguageSupport* t)
    {
        bool flag = false;
        RuntimeHelpers.PrepareConstrainedRegions();
        try
        {
            SetHandleMessage((NativeHandleBlock8*)t, "The C++ module failed to load.\n");
            RuntimeHelpers.PrepareConstrainedRegions();
            // In a constrained region the finally block cannot be interrupted by a thread abort,
            // so the counter increment and the flag always change together. The catch relies on
            // this to know whether there is a count to undo.
            try
            {
            }
            finally
            {
                System.Threading.Interlocked.Increment(ref ActiveModuleCount);
                flag = true;
            }
            RunModuleInitialization(t);
        }
        catch (Exception ex)
        {
            if (flag)
            {
                HandleInitializeFailure(t, ex);
            }
            // Always runs after cleanup. It reads the message stored most recently, which later
            // stages may have replaced with a more specific one.
            ThrowModuleLoadExceptionWithInner(GetHandleMessage((NativeHandleBlock8*)t), ex);
        }
    }

    /// <summary>
    /// Reads the GCHandle from the first 8 bytes and returns its target as a string. AllocGcHandle
    /// must have filled the slot first, because a zero value is not a valid handle.
    /// </summary>
    [SecuritySafeCritical]
    internal unsafe static string GetHandleMessage(NativeHandleBlock8* t)
    {
        System.Runtime.InteropServices.GCHandle gCHandle = (System.Runtime.InteropServices.GCHandle)(nint)(*(long*)t);
        return (string)gCHandle.Target;
    }

    [SecurityCritical]
    [DebuggerStepThrough]
    internal unsafe static NativeHandleBlock8* SetHandleMessage(NativeHandleBlock8* t, string data)
    {
        // Only changes the handle's target. The slot keeps the same handle value, so other readers
        // see the new message.
        System.Runtime.InteropServices.GCHandle gCHandle = (System.Runtime.InteropServices.GCHandle)(nint)(*(long*)t);
        gCHandle.Target = data;
        return t;
    }

    [SecurityCritical]
    [DebuggerStepThrough]
    internal unsafe static void FreeGcHandle(NativeHandleBlock8* t)
    {
        // After freeing, the slot is zeroed so it reads as empty.
        System.Runtime.InteropServices.GCHandle gCHandle = (System.Runtime.InteropServices.GCHandle)(nint)(*(long*)t);
        gCHandle.Free();
        *(long*)t = 0L;
    }

    [SecuritySafeCritical]
    [DebuggerStepThrough]
    internal unsafe static NativeHandleBlock8* AllocGcHandle(NativeHandleBlock8* t)
    {
        // Creates a normal handle with no target. SetHandleMessage fills in the target later.
        System.IntPtr value = (System.IntPtr)System.Runtime.InteropServices.GCHandle.Alloc(null);
        *(long*)t = value.ToInt64();
        return t;
    }

    /// <summary>
    /// Returns the stored handle boxed as a GCHandle, or null when nothing is stored.
    /// </summary>
    [DebuggerStepThrough]
    [SecurityCritical]
    internal unsafe static ValueType GetStoredHandleValue()
    {
        if (StoredHandle != null)
        {
            System.IntPtr zero = new System.IntPtr(StoredHandle);
            return (ValueType)System.Runtime.InteropServices.GCHandle.FromIntPtr(zero);
        }
        return null;
    }

    [SecurityCritical]
    [DebuggerStepThrough]
    internal unsafe static void SetStoredHandleValue(object value)
    {
        // Clears the raw handle first, so the stored value never points at a handle from an
        // earlier lock object.
        StoredHandle = null;
        StoreLockObject(value);
    }

    [SecurityCritical]
    [DebuggerStepThrough]
    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool HasLockObject()
    {
        return GetLockObject() != null;
    }

    /// <summary>
    /// For example, the first call with no lock object creates one and moves the depth from 0 to 1.
    /// A nested call moves it to 2, and two DecrementLockDepth calls bring it back to 0 and release
    /// the object.
    /// </summary>
    [SecurityCritical]
    [DebuggerStepThrough]
    internal static void IncrementLockDepth()
    {
        if (!HasLockObject())
        {
            SetStoredHandleValue(new object());
            InitDepth = 0;
        }
        InitDepth++;
    }

    [DebuggerStepThrough]
    [SecurityCritical]
    internal static void DecrementLockDepth()
    {
        InitDepth--;
        if (InitDepth == 0)
        {
            ReleaseLockObject();
        }
    }

    /// <summary>
    /// Monitor.Enter throws ArgumentNullException on a null object, so use TryEnterLock when the
    /// lock object may not exist yet. Each EnterLock must be matched by ExitLock on the same
    /// thread.
    /// </summary>
    [SecurityCritical]
    [DebuggerStepThrough]
    internal static void EnterLock()
    {
        System.Threading.Monitor.Enter(GetLockObject());
    }

    [DebuggerStepThrough]
    [SecurityCritical]
    internal static void ExitLock()
    {
        System.Threading.Monitor.Exit(GetLockObject());
    }

    /// <summary>
    /// Enters the lock only if an object exists. The bool tells the caller whether a matching exit
    /// is owed.
    /// </summary>
    [SecurityCritical]
    [DebuggerStepThrough]
    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool TryEnterLock()
    {
        bool result = false;
        if (HasLockObject())
        {
            EnterLock();
            result = true;
        }
        return result;
    }

    [SecurityCritical]
    [DebuggerStepThrough]
    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool TryExitLock()
    {
        bool result = false;
        if (HasLockObject())
        {
            ExitLock();
            result = true;
        }
        return result;
    }

    /// <summary>
    /// Adds one level of depth, which creates the object if needed, and reports whether a lock
    /// object now exists. Each call needs a matching LeaveLock.
    /// </summary>
    [DebuggerStepThrough]
    [SecurityCritical]
    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool EnterAndCheckLock()
    {
        IncrementLockDepth();
        return HasLockObject();
    }

    [SecurityCritical]
    [DebuggerStepThrough]
    internal static void LeaveLock()
    {
        DecrementLockDepth();
    }

    /// <summary>
    /// Sets up the module exit list when the lock object is available. Returns 1 on success and 0
    /// otherwise.
    /// </summary>
    [DebuggerStepThrough]
    [SecurityCritical]
    internal unsafe static int _initatexit_m()
    {
        bool value = true;
        int result = 0;
        if (EnterAndCheckLock() == value)
        {
            // 256 bytes gives 32 pointer slots at 8 bytes each, which matches ExitListSize. The
            // block is stored encoded, so readers must decode it.
            OnExitBegin = (delegate*<void>*)EncodePointer(System.Runtime.InteropServices.Marshal.AllocHGlobal(256).ToPointer());
            // Begin equal to end marks the list as empty.
            OnExitEnd = OnExitBegin;
            ExitListSize = 32uL;
            result = 1;
        }
        return result;
    }

    /// <summary>
    /// Returns 1 even when the lock object is missing and the list is not set up, unlike the
    /// module-level initialiser above.
    /// </summary>
    [DebuggerStepThrough]
    [SecurityCritical]
    internal unsafe static int _initatexit_app_domain()
    {
        bool value = true;
        if (EnterAndCheckLock() == value)
        {
            __onexitbegin_app_domain = (delegate*<void>*)EncodePointer(System.Runtime.InteropServices.Marshal.AllocHGlobal(256).ToPointer());
            __onexitend_app_domain = __onexitbegin_app_domain;
            __exit_list_size_app_domain = 32uL;
        }
        return 1;
    }

    [DebuggerStepThrough]
    internal static System.ModuleHandle GetThisModuleHandle()
    {
        // Identifies this module through the marker type b.ThisModule, so method tokens resolve in
        // this module's metadata.
        return typeof(b.ThisModule).Module.ModuleHandle;
    }

    /// <summary>
    /// Treats the bits of methodToken as a metadata token, resolves it to a method handle in this
    /// module, and returns the native entry point for that method.
    /// </summary>
    [SecurityCritical]
    [DebuggerStepThrough]
    internal unsafe static delegate*<void*> ResolveFunctionPointer(delegate*<void*> methodToken)
    {
        return (delegate*<void*>)GetThisModuleHandle().ResolveMethodHandle((int)(nint)methodToken).GetFunctionPointer().ToPointer();
    }
}
