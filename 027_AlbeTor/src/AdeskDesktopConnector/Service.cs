/*
 * Wraps the desktop connector API in static, path-based calls that native callers can use to
 * check, lock, unlock, sync, inspect and copy workspace files. Each public static method of
 * Service creates one shared ServiceImpl on first use and forwards to it. ServiceImpl turns a
 * workspace path into an Item through GetItem, then queries or acts on that item's ItemId. Most
 * connector failures surface as ApiException and become a fallback value such as false, null,
 * "NotApplicable" or the input path. Lock, unlock and copy end with WaitForSync, so they can block
 * the calling thread for up to about ten seconds.
 */
using System;
using System.IO;
using System.Diagnostics;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Runtime.InteropServices;
using System.Runtime.CompilerServices;
using Autodesk.DesktopConnector.API;

using AlbeTor;
using AlbeTor.Utility;

namespace AlbeTor.AdeskDesktopConnector
{

    /// <summary>
    /// Static facade: every public method lazily creates impl_ and then delegates, so no instance
    /// of Service is needed, and the public constructor creates no state.
    /// </summary>
    class Service
    {
        ///<summary>
        /// static implementation
        ///</summary>
        static ServiceImpl impl_ = null;

        /// <summary>
        /// Snapshot of one item's lock, local state, status, locker and drive, filled in by
        /// ServiceImpl.GetFileProperties.
        /// </summary>
        public class FileProperties
        {
            /// <summary>
            /// Backing fields for the properties below, in declaration order: lr for FileLockState,
            /// ls for FileLocalState, lt for LockedBy, lu for Status, lv for DriveName.
            /// </summary>
            LockState lr;
            string ls, lt, lu, lv;

            /// <summary>
            /// Starts as Unlocked with empty strings; lv (DriveName) is not assigned here and stays
            /// null until set.
            /// </summary>
            public FileProperties()
            {
                lr = LockState.Unlocked;
                ls = lt = lu = String.Empty;
            }

            public LockState FileLockState
            {
                get => lr;
                set => lr = value;
            }

            /// <summary>  Io::FileLocalState  </summary>
            public string FileLocalState
            {
                get => ls;
                set => ls = value;
            }

            public string LockedBy
            {
                get => lt;
                set => lt = value;
            }

            public string Status
            {
                get => lu;
                set => lu = value;
            }

            public string DriveName
            {
                get => lv;
                set => lv = value;
            }
        }

        /// <summary>Service constructor implementation</summary>
        public Service()
        {
        }

        /// <summary>
        /// U1 marshals the bool return as a single byte for native callers; the same attribute is
        /// used on every bool-returning method below.
        /// </summary>
        [return: MarshalAs(UnmanagedType.U1)]
        public static bool IsFileInWorkspace(string filePathName)
        {
            // create impl if non existing
            if (impl_ == null)
                impl_ = new ServiceImpl();

            // Because impl_ was just assigned, the ?? fallback takes effect only when the
            // delegated call itself yields null.
            return impl_?.IsFileInWorkspace(filePathName) ?? false;
        }

        [return: MarshalAs(UnmanagedType.U1)]
        public static bool LockFile(string filePathName)
        {
            // create impl if non existing
            if (impl_ == null)
                impl_ = new ServiceImpl();

            return impl_?.LockFile(filePathName)??false ;
        }

        [return: MarshalAs(UnmanagedType.U1)]
        public static bool UnlockFile(string filePathName)
        {
            // create impl if non existing
            if (impl_ == null)
                impl_ = new ServiceImpl();

            return impl_?.UnlockFile(filePathName) ?? false;
        }

        [return: MarshalAs(UnmanagedType.U1)]
        public static bool SyncFile(string filePathName)
        {
            // create impl if non existing
            if (impl_ == null)
                impl_ = new ServiceImpl();

            return impl_?.SyncFile(filePathName) ?? false;
        }

        public static string GetFileLocalState(string filePathName)
        {
            // create impl if non existing
            if (impl_ == null)
                impl_ = new ServiceImpl();

            // "NotApplicable" is the same text ServiceImpl returns when no item or local-state
            // property is found.
            return impl_?.GetFileLocalStateAsString(filePathName) ?? "NotApplicable";
        }

        /// <summary>
        /// Returns null when the path does not map to a workspace item.
        /// </summary>
        public static FileProperties GetFileProperties(string filePathName)
        {
            // create impl if non existing
            if (impl_ == null)
                impl_ = new ServiceImpl();

            return impl_?.GetFileProperties(filePathName);
        }

        public static string GetDriveName(string filePathName)
        {
            // create impl if non existing
            if (impl_ == null)
                impl_ = new ServiceImpl();

            // Falls back to the input path only if the implementation returns null;
            // ServiceImpl.GetDriveName can return null itself when the drive lookup fails.
            return impl_?.GetDriveName(filePathName) ?? filePathName;
        }

        
        public static string FindFileInSpecifiedOrUpperFolders(string startFilePathName, string fileName)
        {
            // create impl if non existing
            if (impl_ == null)
                impl_ = new ServiceImpl();

            return impl_?.FindFileInSpecifiedOrUpperFolders(startFilePathName, fileName);
        }

        public static string GetRelativeFilePathName(string filePathName)
        {
            // create impl if non existing
            if (impl_ == null)
                impl_ = new ServiceImpl();

            return impl_?.GetRelativeFilePathName(filePathName) ?? filePathName;
        }

        public static DateTime LastModifiedDate(string filePathName)
        {
            // create impl if non existing
            if (impl_ == null)
                impl_ = new ServiceImpl();

            // default(DateTime) is the minimum date, matching what ServiceImpl returns for an
            // unknown path.
            return impl_?.LastModifiedDate(filePathName) ?? default(DateTime);
        }

        [return: MarshalAs(UnmanagedType.U1)]
        public static bool FileExists(string filePathName)
        {
            // create impl if non existing
            if (impl_ == null)
                impl_ = new ServiceImpl();

            return impl_?.FileExists(filePathName) ?? false;
        }

        /// <summary>
        /// Returns the destination workspace path on success and null on any handled failure; the
        /// flags are marshalled as one-byte bools.
        /// </summary>
        public static string CopyFileW(string src, string dst, [MarshalAs(UnmanagedType.U1)] bool dstIsFolder, [MarshalAs(UnmanagedType.U1)] bool failIfExists, [MarshalAs(UnmanagedType.U1)] bool createFolders)
        {
            // create impl if non existing
            if (impl_ == null)
                impl_ = new ServiceImpl();

            return impl_?.CopyFileW(src, dst, dstIsFolder, failIfExists, createFolders);
        }

        public static string CreateDirectoryW(string filePath)
        {
            // create impl if non existing
            if (impl_ == null)
                impl_ = new ServiceImpl();

            return impl_?.CreateDirectoryW(filePath);
        }



        /// <summary>
        /// Gives access to the shared implementation with the same lazy creation; the path argument
        /// is not used.
        /// </summary>
        static ServiceImpl GetService(string filePathName)
        {
            // create impl if non existing
            if (impl_ == null)
                impl_ = new ServiceImpl();

            return impl_;
        }


        /// <summary>Service interface </summary>.
        private class ServiceImpl
        {
            /// <summary>
            /// Connector session shared by every method of this instance; the null checks below
            /// guard each use of it.
            /// </summary>
            protected DesktopConnectorService service_ = new DesktopConnectorService();

            public ServiceImpl()
            {
            }

            [return: MarshalAs(UnmanagedType.U1)]
            public bool IsFileInWorkspace(string filePathName)
            {
                if (service_ == null)
                    return false;

                try
                {
                    // AreFilesInWorkspace is called as a static member, so the result does not
                    // depend on service_.
                    var areFilesTrackedInDesktopConnector = DesktopConnectorService.AreFilesInWorkspace(new[] { filePathName });
                    foreach (var result in areFilesTrackedInDesktopConnector)
                    {
                        // The returned key must equal the input path under ordinary string
                        // equality, so a path that differs only in case or separators counts as
                        // not in the workspace.
                        if (result.Key.Equals(filePathName) && result.Value)
                            return true;
                    }
                }
                catch (ApiException)
                {
                    return false;
                }
                return false;
            }

            [return: MarshalAs(UnmanagedType.U1)]
            public bool LockFile(string filePathName)
            {
                // find first available valid command
                var result = ExecuteFirstValidCommand(filePathName, GetLockCommandIds());

                // wait for sync in case operation was done with success
                if (result != null && result.IsSuccess)
                {
                    // Blocks until the local state reads as synced or ten one-second waits pass;
                    // true is returned after the wait either way.
                    WaitForSync(filePathName);
                    return true;
                }

                return false;
            }

            [return: MarshalAs(UnmanagedType.U1)]
            public bool UnlockFile(string filePathName)
            {
                // find first available valid command
                var result = ExecuteFirstValidCommand(filePathName, GetUnlockCommandIds());

                // wait for sync in case operation was done with success
                if (result != null && result.IsSuccess)
                {
                    // Same bounded wait as for locking before the file is reported as closed.
                    WaitForSync(filePathName);

                    // Reports the file as closed by this process. The result is ignored, so a
                    // failure here does not change the true return.
                    MarkFileAsClosed(filePathName);

                    return true;
                }

                return false;
            }

            /// <summary>
            /// Every failure path (no service, null id, exception, no matching status) yields
            /// Unlocked, so callers cannot tell "unlocked" from "unknown".
            /// </summary>
            protected LockState GetLockState(ItemId itemId)
            {
                if (service_ == null)
                    return LockState.Unlocked;

                if (itemId == null)
                    return LockState.Unlocked;

                try
                {
                    var ist = service_.GetLockStatus(new[] { itemId });
                    foreach (var item_status in ist.Status)
                    {
                        // The status list may hold several entries; only the one whose ItemId
                        // equals the queried id is used.
                        if (item_status.ItemId.Equals(itemId))
                            return item_status.State;
                    }
                }
                catch (ApiException)
                {
                    return LockState.Unlocked;
                }
                return LockState.Unlocked;
            }

            /// <summary>
            /// An unknown path gives a null id, which the overload above maps to Unlocked.
            /// </summary>
            public LockState GetLockState(string filePathName)
            {
                return GetLockState(GetItem(filePathName)?.Id);
            }



            /// <summary>
            /// Starts a sync and returns its immediate success flag; unlike LockFile it does not
            /// wait for the local state to settle.
            /// </summary>
            [return: MarshalAs(UnmanagedType.U1)]
            public bool SyncFile(string filePathName)
            {
                if (service_ == null)
                    return false;

                // get item corresposding to specified file name
                var item = GetItem(filePathName);
                if (item == null)
                    return false;


                CommandResult result = null;
                try
                {
                    // sync item
                    result = service_.SyncFiles(new[] { item.Id });
                }
                catch (ApiException)
                {
                    return false;
                }

                // notifying caller if we succeeded or not
                return result.IsSuccess;
            }

            /// <summary>
            /// Reads the first available local-state property and returns its raw Value as text;
            /// this is the string WaitForSync checks with AlbeTor.IsSyncedFileState.
            /// </summary>
            protected string GetFileLocalStateAsString(ItemId itemId)
            {
                if (service_ == null)
                    return "NotApplicable";

                if (itemId == null)
                    return "NotApplicable";

                // get item's local status
                var localStatus = GetFirstValidPropertyValue(itemId, GetLocalStatePropertyIds());
                // A property that exists but has a null Value is treated the same as a missing
                // one.
                if (localStatus == null || localStatus.Value == null)
                    return "NotApplicable";


                // convert local status to a string representing a FileLocalState
                // and return it
                return localStatus.Value.ToString();
            }

            /// <summary>  Io::FileLocalState  </summary>
            public string GetFileLocalStateAsString(string filePathName)
            {
                return GetFileLocalStateAsString(GetItem(filePathName)?.Id);
            }

            /// <summary>
            /// Builds a FileProperties from one GetItem lookup plus separate lock, drive and
            /// property queries; fields whose queries find nothing keep their constructor defaults.
            /// </summary>
            public FileProperties GetFileProperties(string filePathName)
            {
                if (service_ == null)
                    return null;

                var item = GetItem(filePathName);
                if (item == null)
                    return null;

                FileProperties fileProps = new FileProperties();
                fileProps.FileLockState = GetLockState(item.Id);
                // If the drive is not found, DriveName becomes null.
                fileProps.DriveName = GetDrive(item.DriveId)?.Name;

                // The same local-state property feeds two fields: its Value becomes FileLocalState
                // and its DisplayValue becomes Status.
                var prop = GetFirstValidPropertyValue(item.Id, GetLocalStatePropertyIds());
                if (prop != null)
                {
                    if (prop.Value != null)
                        fileProps.FileLocalState = prop.Value.ToString();
                    if (prop.DisplayValue != null)
                        fileProps.Status = prop.DisplayValue.ToString();
                }

                // LockedBy is only set when the property has a non-null Value, otherwise it stays
                // empty.
                prop = GetFirstValidPropertyValue(item.Id, GetLockedByPropertyIds());
                if (prop != null && prop.Value != null)
                {
                    fileProps.LockedBy = prop.Value.ToString();
                }

                return fileProps;
            }

            /// <summary>
            /// Unknown path returns the path itself, but a known item on an unlisted drive returns
            /// null.
            /// </summary>
            public string GetDriveName(string filePathName)
            {
                var item = GetItem(filePathName);
                if (item == null)
                    return filePathName;

                var drive = GetDrive(item.DriveId);
                return drive?.Name;
            }

            /// <summary>
            /// Walks from the folder of startFilePathName upward, listing each folder's workspace
            /// contents until a file named fileName is found. It returns that file's WorkspacePath,
            /// or null when the walk reaches an empty path.
            /// </summary>
            public string FindFileInSpecifiedOrUpperFolders(string startFilePathName, string fileName)
            {
                if (service_ == null)
                    return null;

                // AlbeTor.FileDirectoryPath and AlbeTor.ParentDirectoryPath drive the walk, and it
                // ends once one of them returns null or empty.
                var filePath = AlbeTor.FileDirectoryPath(startFilePathName);
                while (!string.IsNullOrEmpty(filePath))
                {
                    // for each folder get folder item
                    var item = GetItem(filePath)?.Id;

                    // then query folder's contents
                    if (item != null)
                    {
                        try
                        {
                            // An ApiException while listing one folder is swallowed so the search
                            // still continues with the parent folder.
                            var folderContent = service_.GetFolderContents(item);
                            foreach (var elt in folderContent)
                            {
                                // for each item a indicator of folder or not will be provided, for each file its
                                // file extension can be used to know its type. We should search what files are
                                // in the folder and execute a test on the file's name.
                                if (!elt.IsFolder && Path.GetFileName(elt.WorkspacePath).Equals(fileName, StringComparison.OrdinalIgnoreCase))
                                    return elt.WorkspacePath;
                            }
                        }
                        catch (ApiException)
                        {
                        }
                    }

                    // if not found go to next upper level folder
                    filePath = AlbeTor.ParentDirectoryPath(filePath);
                }
                return null;

            }

            /// <summary>
            /// Rebuilds a path from the item's drive name and its drive-relative path. For example,
            /// drive name "D" and relative path "x\y.dat" give "D\x\y.dat" under Windows
            /// separators. An unknown item or drive gives back the input unchanged.
            /// </summary>
            public string GetRelativeFilePathName(string filePathName)
            {
                // get item from workspace path
                var item = GetItem(filePathName);
                if (item == null)
                    return filePathName;

                // item item's drive then its corresponding folder 
                var drive = GetDrive(item.DriveId);
                if (drive == null)
                    return filePathName;

                // If RelativePath is rooted, Path.Combine returns it as is and drops the drive
                // name.
                var relativePath = item.RelativePath;

                // now we can retrieve full path of the scene
                return System.IO.Path.Combine(drive.Name, relativePath);
            }

            /// <summary>
            /// An unknown path returns new DateTime(), the minimum date.
            /// </summary>
            public DateTime LastModifiedDate(string filePathName)
            {
                var item = GetItem(filePathName);
                if (item == null)
                    return new DateTime();

                return item.LastModifiedDate;
            }

            /// <summary>
            /// Existence means the connector resolves the path to an item, not that a file is
            /// present on local disk.
            /// </summary>
            [return: MarshalAs(UnmanagedType.U1)]
            public bool FileExists(string filePathName)
            {
                return GetItem(filePathName) != null;
            }

            /// <summary>
            /// Registers the destination with the workspace first and only then copies the bytes,
            /// then closes, syncs and waits on the new file. If adding the file fails, nothing is
            /// copied.
            /// </summary>
            public string CopyFileW(string src, string dst, [MarshalAs(UnmanagedType.U1)] bool dstIsFolder, [MarshalAs(UnmanagedType.U1)] bool failIfExists, [MarshalAs(UnmanagedType.U1)] bool createFolders)
            {
                if (service_ == null)
                    return null;

                // Example: src "C:\t\m.dat" with dst "W:\p" and dstIsFolder true gives dst_folder
                // "W:\p" and dst "W:\p\m.dat".
                string dst_folder;
                // When dst names a file, the item looked up is its containing folder; with
                // dstIsFolder the new file keeps the name of src inside dst.
                if (dstIsFolder)
                {
                    dst_folder = dst;
                    dst = Path.Combine(dst, Path.GetFileName(src));
                }
                else
                    dst_folder = AlbeTor.FileDirectoryPath(dst);

                // find dst's folder item
                var item = GetItem(dst_folder);
                // Folders are created only when createFolders is set and CreateDirectoryW
                // succeeds; the folder is then looked up again to get its Item.
                if (item == null && createFolders && CreateDirectoryW(dst_folder) != null)
                    item = GetItem(dst_folder);
                if (item == null)
                {
                    return null;
                }

                // AddFiles takes a list, so the single destination path is wrapped in one.
                List<string> lst = new List<string>();
                lst.Add(dst);

                // add destination file to workspace
                CommandResult add_ret = null;
                try
                {
                    // The file is added under the folder's ItemId before it exists at dst, so the
                    // copy below lands on an entry the workspace already tracks.
                    add_ret = service_.AddFiles(item.Id, lst);
                }
                catch (ApiException)
                {
                    return null;
                }

                // if cannot add file to workspace, do not copy file to speicified folder
                if (add_ret.IsSuccess == false)
                {
                    // A non-successful add returns null before File.Copy runs, leaving dst
                    // untouched.
                    return null;
                }

                // now let's copy file in workspace

                File.Copy(src, dst, !failIfExists);

                // remove from context to copy file , i.e "close file" so that operation add & copy are complete

                MarkFileAsClosed(dst);

                // wait for file to be synced
                SyncFile(dst);
                // The SyncFile result is ignored; the wait below is bounded, so dst is returned
                // even if the file never shows as synced.
                WaitForSync(dst);

                // The returned path is dst after the dstIsFolder rewrite, so callers get the full
                // file path.
                return dst;
            }

            /// <summary>
            /// Finds the deepest existing ancestor in the workspace and asks the connector to
            /// create the remaining sub-path beneath it. It returns the resulting folder's
            /// workspace path, or filePath unchanged when the whole path already exists.
            /// </summary>
            public string CreateDirectoryW(string filePath)
            {
                if (service_ == null)
                    return null;

                if (String.IsNullOrEmpty(filePath))
                    return null;

                // starting from end of string, find sub folder existing in workspace
                var pathName = filePath;
                Item folder_item = null;
                var existing_folder = String.Empty;
                Item item = null;

                // Walks up with AlbeTor.FileDirectoryPath until GetItem resolves a path or the
                // path becomes empty.
                if (String.IsNullOrEmpty(filePath) == false)
                {
                    do
                    {
                        item = GetItem(pathName);
                        if (item != null)
                        {
                            folder_item = item;
                            // Takes pathName as a prefix of filePath followed by one separator.
                            // Example: filePath "W:\a\b\c" with "W:\a" found gives existing_folder
                            // "b\c", the part still to create.
                            if (pathName.Length < filePath.Length)
                                existing_folder = filePath.Substring(pathName.Length + 1);
                            break;
                        }
                        else
                            pathName = AlbeTor.FileDirectoryPath(pathName);
                    } while (!String.IsNullOrEmpty(pathName));
                }


                if (folder_item == null)
                {
                    return null;
                }

                // No missing part means the full path was already a workspace item.
                if (String.IsNullOrEmpty(existing_folder))
                    return filePath;

                Item new_folder = null;
                try
                {
                    // GetOrCreateFolder receives the remaining sub-path relative to the found
                    // ancestor's id, not a full path.
                    new_folder = service_.GetOrCreateFolder(folder_item.Id, existing_folder);
                }
                catch (ApiException)
                {
                    return null;
                }

                if (new_folder == null)
                {
                    return null;
                }

                // Starts a sync on the new folder; its result is not checked and there is no wait
                // here.
                SyncFile(new_folder.WorkspacePath);

                // if we succeeded return folder's path
                return new_folder.WorkspacePath;
            }

            /// <summary>
            /// Returns the first command in the service's own list whose Id equals any entry of
            /// commandIds. The connector's order decides, not the order of commandIds: if "Lock" is
            /// listed before the other id, "Lock" is returned.
            /// </summary>
            protected Command FindFirstValidCommand(CommandContext commandContext, IEnumerable<string> commandIds)
            {
                // let's retrieve desktop connector commands available for this item
                var commands = service_?.GetCommands(commandContext);
                if (commands == null)
                    return null;

                // search in the list commands returned if our command to lock file is available (ex.: we cannot lock items in a folder)
                foreach (var command in commands)
                {
                    foreach (var id in commandIds)
                    {
                        if (command.Id.Equals(id))
                        {
                            return command;
                        }
                    }
                }
                return null;
            }

            /// <summary>
            /// Runs a lock or unlock style command on one file: it resolves the file and its parent
            /// folder to ids, builds one context, picks the first offered matching command and
            /// executes it. It returns null if the file is unknown, no command matches, or the API
            /// throws.
            /// </summary>
            protected CommandResult ExecuteFirstValidCommand(string filePathName, IEnumerable<string> commandIds)
            {
                var itemId = GetItem(filePathName)?.Id;

                // if file is unknown in desktop connector 'keep' then it cannot be locked!
                if (itemId == null)
                    return null;

                var parentFolder = AlbeTor.FileDirectoryPath(filePathName);

                // The parent id may be null when the folder does not resolve; the context is built
                // with it regardless.
                var parentItem = GetItem(parentFolder)?.Id;

                // build command context for file to lock
                var commandContext = new CommandContext(parentItem, new[] { itemId });

                // find first available valid command
                // An ApiException while listing or executing the command gives null, so LockFile
                // or UnlockFile returns false.
                try
                {
                    var command = FindFirstValidCommand(commandContext, commandIds);
                    if (command == null)
                        return null;

                    // try lock command; at this point command should be valid
                    return service_.ExecuteCommand(command, commandContext);
                }
                catch (ApiException)
                {
                    return null;
                }
            }

            /// <summary>
            /// Polls the file's local state at most ten times. A synced state breaks out at once
            /// without sleeping, so the worst case is ten one-second sleeps, about ten seconds.
            /// Nothing tells the caller whether the loop ended by success or by running out of
            /// tries.
            /// </summary>
            protected void WaitForSync(string filePathName)
            {
                // wait for file locking is fully synced
                var nb_retry = 0;
                do
                {
                    if (AlbeTor.IsSyncedFileState(GetFileLocalStateAsString(GetItem(filePathName)?.Id)))
                        break;
                    // Each retry re-resolves the item, so a file that appears in the workspace
                    // during the wait is picked up.
                    Thread.Sleep(1000);

                    ++nb_retry;
                }
                while (nb_retry < 10);
            }

            /// <summary>
            /// Central path-to-item lookup used by nearly every method here; connector errors, a
            /// null result and non-Success entries all give null.
            /// </summary>
            protected Item GetItem(string filePathName)
            {
                if (service_ == null)
                    return null;

                IEnumerable<WorkspacePathToItemResult> items = null;
                try
                {
                    items = service_.GetItemsByWorkspacePaths(new[] { filePathName });
                }
                catch (ApiException)
                {
                    return null;
                }

                if (items == null)
                    return null;

                foreach (WorkspacePathToItemResult workspacePathToItemResult in items)
                {
                    // Only the first Success entry is returned; failed entries are skipped.
                    if (workspacePathToItemResult.Result == Result.Success)
                    {
                        return workspacePathToItemResult.Item;
                    }
                }
                return null;
            }

            /// <summary>
            /// Shortcut to the ItemId of GetItem, null when the path does not resolve.
            /// </summary>
            protected ItemId GetItemId(string filePathName)
            {
                var item = GetItem(filePathName);
                return item?.Id;
            }

            /// <summary>
            /// Lists all drives on each call and matches by Guid; null if the service or a matching
            /// drive is missing.
            /// </summary>
            protected Drive GetDrive(System.Guid driveId)
            {
                // get drive containing item
                var drives = service_?.GetDrives();
                if (drives == null)
                    return null;

                foreach (var drive in drives)
                {
                    System.Guid id = drive.Id;
                    if (id == driveId)
                    {
                        return drive;
                    }
                }
                return null;
            }

            /// <summary>
            /// defDriveName is returned only for a null item; a known item whose drive is not found
            /// gives null.
            /// </summary>
            protected string GetDriveNameOr(Item item, string defDriveName)
            {
                if (item == null)
                    return defDriveName;

                var drive = GetDrive(item.DriveId);
                return drive?.Name;
            }

            /// <summary>
            /// Reports the file as closed by the current process; used after unlocking and after a
            /// copy. It returns false only when the service is missing or the API throws.
            /// </summary>
            [return: MarshalAs(UnmanagedType.U1)]
            protected bool MarkFileAsClosed(string filePathName)
            {
                if (service_ == null)
                    return false;

                try
                {
                    // The current process id tells the connector which process released the file.
                    var processId = System.Diagnostics.Process.GetCurrentProcess().Id;
                    service_.FileClosedWithinRunningProcess(processId, filePathName);
                }
                catch (ApiException)
                {
                    return false;
                }
                return true;
            }

            /// <summary>
            /// Tries property definition ids in order, one query each, and returns the first value
            /// whose PropertyDefinitionId matches. A null response or null Values stops the whole
            /// search, so later ids are not tried.
            /// </summary>
            protected PropertyValue GetFirstValidPropertyValue(ItemId itemId, IEnumerable<string> propDefIds)
            {
                if (service_ == null)
                    return null;

                if (itemId == null)
                    return null;

                if (propDefIds == null)
                    return null;

                // get local status
                foreach (var propDefId in propDefIds)
                {
                    // Each id is queried on its own, so a property missing under the first id can
                    // still be found under the next one.
                    var propertyValues = service_.GetProperties(new[] { itemId }, new[] { propDefId });
                    if (propertyValues == null || propertyValues.Values == null)
                        break;

                    foreach (var value in propertyValues.Values)
                    {
                        if (value.PropertyDefinitionId.Equals(propDefId))
                        {
                            return value;
                        }
                    }
                }

                return null;
            }

            /// <summary>
            /// Convenience wrappers over GetFirstValidPropertyValue with the fixed id lists below.
            /// </summary>
            protected PropertyValue GetLocalStateProperty(ItemId itemId)
            {
                return GetFirstValidPropertyValue(itemId, GetLocalStatePropertyIds());
            }

            protected PropertyValue GetLockedByProperty(ItemId itemId)
            {
                return GetFirstValidPropertyValue(itemId, GetLockedByPropertyIds());
            }

            /// <summary>
            /// Lock and unlock ids come as pairs of a qualified and a plain name;
            /// FindFirstValidCommand accepts whichever the connector offers first.
            /// </summary>
            protected string[] GetLockCommandIds()
            {
                return new string[] { "BIM360Docs.Lock", "Lock" };
            }
            protected string[] GetUnlockCommandIds()
            {
                return new string[] { "BIM360Docs.Unlock", "Unlock" };
            }

            /// <summary>
            /// Property ids are likewise tried as a plain name followed by a qualified one, in
            /// array order.
            /// </summary>
            protected string[] GetLocalStatePropertyIds()
            {
                return new string[] { "LocalState", "DesktopConnector.Core.LocalState" };
            }

            protected string[] GetLockedByPropertyIds()
            {
                return new string[] { "LockedBy", "Autodesk.DesktopConnector.Docs.LockedBy" };
            }
        }
    }
}
