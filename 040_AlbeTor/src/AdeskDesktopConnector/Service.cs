/*
 * Wraps the Autodesk Desktop Connector API behind static, path-based calls that check, lock,
 * unlock, sync, copy and create files and folders in its workspace. Each public static method of
 * Service gets the one shared ServiceImpl through GetService, which creates it on first use, and
 * passes the path to the ServiceImpl method with the same purpose. ServiceImpl resolves the path
 * to an Item with GetItem and then queries or commands the DesktopConnectorService it holds. It
 * catches ApiException and turns it into false, null, Unlocked, "NotApplicable" or the input path.
 * After lock, unlock and copy, WaitForSync polls the file's local state until
 * Module1.IsSyncedOrCached accepts it or the retries run out.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.InteropServices;
using Autodesk.DesktopConnector.API;

namespace AlbeTor.AdeskDesktopConnector
{
    #region C# API to AD Desktop Connector (aka Public interface)
    #region Service
    /// <summary>
    /// Every public method follows one pattern: get the shared ServiceImpl, pass the arguments on
    /// and return its answer, with a fixed fallback value beside it; the path given to GetService
    /// does not pick the instance.
    /// </summary>
    class Service
    {
        #region FileProperties
        /// <summary>
        /// Plain holder filled by ServiceImpl.GetFileProperties; a fresh instance reads Unlocked
        /// with empty strings for local state, locked-by and status.
        /// </summary>
        public class FileProperties
        {
            #region member data
            LockState lockState;

            private string fileLocalState;
            private string lockedBy;
            private string status;

            /// <summary>
            /// Not set in the constructor, so DriveName is null unless GetFileProperties finds the
            /// item's drive.
            /// </summary>
            private string driveName;
            #endregion

            #region constructor & finalizer
            public FileProperties()
            {
                lockState = LockState.Unlocked;
                fileLocalState = string.Empty;
                lockedBy = string.Empty;
                status = string.Empty;
            }
            #endregion

            #region public properties
            public LockState FileLockState { get { return lockState; } set { lockState = value; } }
            public string FileLocalState { get { return fileLocalState; } set { fileLocalState = value; } }
            public string LockedBy { get { return lockedBy; } set { lockedBy = value; } }
            public string Status { get { return status; } set { status = value; } }
            public string DriveName { get { return driveName; } set { driveName = value; } }
            #endregion
        }
        #endregion

        #region member data
        /// <summary>
        /// The single ServiceImpl shared by all static calls; null until the first call to
        /// GetService.
        /// </summary>
        private static ServiceImpl impl_ = null;
        #endregion

        #region public methods of class Service
        // check if the File resides in a local drive, defined for AD Desktop Connector
        [return: MarshalAs(UnmanagedType.U1)]
        public static bool IsFileInWorkspace(string filePathName)
        {
            // A path outside any workspace still gets the shared instance, so the answer comes
            // from ServiceImpl.IsFileInWorkspace.
            ServiceImpl impl = GetService(filePathName);
            if (impl != null)
                return impl.IsFileInWorkspace(filePathName);
            return false;
        }

        /// <summary>
        /// The result is marshalled as a one-byte boolean, as are the other bool results and
        /// parameters here.
        /// </summary>
        [return: MarshalAs(UnmanagedType.U1)]
        public static bool LockFile(string filePathName)
        {
            // True only when the lock command ran successfully; the wait for sync that follows
            // does not change the result.
            ServiceImpl impl = GetService(filePathName);
            if (impl != null)
                return impl.LockFile(filePathName);
            return false;
        }

        [return: MarshalAs(UnmanagedType.U1)]
        public static bool UnlockFile(string filePathName)
        {
            ServiceImpl impl = GetService(filePathName);
            if (impl != null)
                return impl.UnlockFile(filePathName);
            return false;
        }

        [return: MarshalAs(UnmanagedType.U1)]
        public static bool SyncFile(string filePathName)
        {
            ServiceImpl impl = GetService(filePathName);
            if (impl != null)
                return impl.SyncFile(filePathName);
            return false;
        }

        public static string GetFileLocalState(string filePathName)
        {
            ServiceImpl impl = GetService(filePathName);
            if (impl != null)
                return impl.GetFileLocalStateAsString(filePathName);
            // Same text that ServiceImpl returns for an unresolved path, so callers see one value
            // for both cases.
            return "NotApplicable";
        }

        public static FileProperties GetFileProperties(string filePathName)
        {
            ServiceImpl impl = GetService(filePathName);
            if (impl != null)
                return impl.GetFileProperties(filePathName);
            return null;
        }

        /// <summary>
        /// Falls back to the input path, but ServiceImpl can return null when the item resolves and
        /// its drive does not.
        /// </summary>
        public static string GetDriveName(string filePathName)
        {
            ServiceImpl impl = GetService(filePathName);
            if (impl != null)
                return impl.GetDriveName(filePathName);
            return filePathName;
        }

        // Starts the search in the folder of the specified file and goes up the folder tree,
        // returns the workspace path of the first found file or null.
        public static string FindFileInSpecifiedOrUpperFolders(string startFilePathName, string fileName)
        {
            ServiceImpl impl = GetService(startFilePathName);
            if (impl != null)
                return impl.FindFileInSpecifiedOrUpperFolders(startFilePathName, fileName);
            return null;
        }

        public static string GetRelativeFilePathName(string filePathName)
        {
            ServiceImpl impl = GetService(filePathName);
            if (impl != null)
                return impl.GetRelativeFilePathName(filePathName);
            return filePathName;
        }

        public static DateTime LastModifiedDate(string filePathName)
        {
            ServiceImpl impl = GetService(filePathName);
            if (impl != null)
                return impl.LastModifiedDate(filePathName);
            // new DateTime() is DateTime.MinValue, the same value ServiceImpl returns for an
            // unresolved path.
            return new DateTime();
        }

        // Checks whether the item exists in the AD Desktop Connector workspace,
        // can be used before any SaveAs or Open operation
        [return: MarshalAs(UnmanagedType.U1)]
        public static bool FileExists(string filePathName)
        {
            ServiceImpl impl = GetService(filePathName);
            if (impl != null)
                return impl.FileExists(filePathName);
            return false;
        }

        public static string CopyFileW(string src, string dst, [MarshalAs(UnmanagedType.U1)] bool dstIsFolder, [MarshalAs(UnmanagedType.U1)] bool failIfExists, [MarshalAs(UnmanagedType.U1)] bool createFolders)
        {
            // Only src is passed to GetService; dst and the three flags go through unchanged.
            ServiceImpl impl = GetService(src);
            if (impl != null)
                return impl.CopyFileW(src, dst, dstIsFolder, failIfExists, createFolders);
            return null;
        }

        public static string CreateDirectoryW(string filePath)
        {
            ServiceImpl impl = GetService(filePath);
            if (impl != null)
                return impl.CreateDirectoryW(filePath);
            return null;
        }
        #endregion

        #region private methods of class Service
        #region private method GetService
        /// <summary>
        /// Lazily creates the shared instance on the first call and returns it from then on;
        /// filePathName plays no part in the choice.
        /// </summary>
        private static ServiceImpl GetService(string filePathName)
        {
            if (impl_ == null)
                impl_ = new ServiceImpl();
            return impl_;
        }
        #endregion
        #endregion

        #region private class ServiceImpl
        /// <summary>
        /// Holds one DesktopConnectorService and turns path-based requests into calls keyed by item
        /// ids; most methods start by resolving the path with GetItem.
        /// </summary>
        private class ServiceImpl
        {
            #region member data
            /// <summary>
            /// Created together with the ServiceImpl and used by most methods below for their API
            /// calls.
            /// </summary>
            protected DesktopConnectorService service_ = new DesktopConnectorService();
            #endregion

            #region constructor & destructor
            public ServiceImpl()
            {
            }
            #endregion

            #region protected methods which are important
            // Checks if a specific file is in a workspace
            [return: MarshalAs(UnmanagedType.U1)]
            public bool IsFileInWorkspace(string filePathName)
            {
                if (service_ == null)
                    return false;
                IDictionary<string, bool> isFileInWorkspace = null;
                try
                {
                    string[] filePathNames = new string[] { filePathName };
                    // AreFilesInWorkspace is called on the type, not on service_; a one-element
                    // array goes in and the answer comes back keyed by path.
                    isFileInWorkspace = DesktopConnectorService.AreFilesInWorkspace(filePathNames);
                }
                catch (ApiException)
                {
                    return false;
                }

                foreach (KeyValuePair<string, bool> pr in isFileInWorkspace)
                {
                    // The key must equal the input exactly (case-sensitive string Equals), so a
                    // key returned in another spelling yields false.
                    if (pr.Key.Equals(filePathName) && pr.Value)
                        return true;
                }
                return false;
            }

            /// <summary>
            /// Locks the file in the cloud and waits for the sync
            /// </summary>
            /// <param name="filePathName"></param>
            /// <returns>True if successfull</returns>
            [return: MarshalAs(UnmanagedType.U1)]
            public bool LockFile(string filePathName)
            {
                // Resolves the file, finds a lock command the connector offers for it and runs it;
                // a failure at any step gives null here.
                CommandResult result = ExecuteFirstValidCommand(filePathName, GetLockCommandIds());
                if (result != null && result.IsSuccess)
                {
                    // Blocks while WaitForSync polls, at most ten checks, and returns true even if
                    // the state never reached synced or cached.
                    WaitForSync(filePathName);
                    return true;
                }
                return false;
            }

            [return: MarshalAs(UnmanagedType.U1)]
            public bool UnlockFile(string filePathName)
            {
                CommandResult result = ExecuteFirstValidCommand(filePathName, GetUnlockCommandIds());
                if (result != null && result.IsSuccess)
                {
                    WaitForSync(filePathName);
                    // The result of MarkFileAsClosed is not checked, so a failure here still
                    // leaves the unlock reported as successful.
                    MarkFileAsClosed(filePathName); // just in case
                    return true;
                }
                return false;
            }

            /// <summary>
            /// A missing service, a null id, an ApiException and an id absent from the response all
            /// map to Unlocked, so a caller cannot tell an unknown state from a real Unlocked.
            /// </summary>
            protected LockState GetLockState(ItemId itemId)
            {
                if (service_ == null)
                    return LockState.Unlocked;
                if (itemId == null)
                    return LockState.Unlocked;
                LockStatusResponse lockStatusResponse = null;
                try
                {
                    ItemId[] itemIds = new ItemId[] { itemId };
                    lockStatusResponse = service_.GetLockStatus(itemIds);
                }
                catch (ApiException)
                {
                    return LockState.Unlocked;
                }

                foreach (LockStatus lockStatus in lockStatusResponse.Status)
                {
                    // Only the entry whose ItemId equals the requested id counts.
                    if (lockStatus.ItemId.Equals(itemId))
                        return lockStatus.State;
                }
                return LockState.Unlocked;
            }
            #endregion

            /// <summary>
            /// A path that does not resolve passes a null id, which the overload above answers with
            /// Unlocked.
            /// </summary>
            public LockState GetLockState(string filePathName)
            {
                Item item = GetItem(filePathName);
                return GetLockState(item?.Id);
            }

            [return: MarshalAs(UnmanagedType.U1)]
            public bool SyncFile(string filePathName)
            {
                if (service_ == null)
                    return false;

                Item item = GetItem(filePathName);
                // An unresolved path returns false without calling the API.
                if (item == null)
                    return false;

                CommandResult result = null;
                try
                {
                    ItemId[] itemIds = new ItemId[1];
                    ItemId id = item.Id;
                    itemIds[0] = id;
                    result = service_.SyncFiles(itemIds);
                }
                catch (ApiException)
                {
                    return false;
                }
                // Reflects only whether the connector accepted the sync request; it does not wait
                // for the file to finish syncing.
                return result.IsSuccess;
            }

            /// <summary>
            /// Reads the raw Value of the first local-state property found; a missing service, a
            /// null id, no property or a null value all yield "NotApplicable".
            /// </summary>
            protected string GetFileLocalStateAsString(ItemId itemId)
            {
                if (service_ == null)
                    return "NotApplicable";

                if (itemId == null)
                    return "NotApplicable";

                PropertyValue prval = GetFirstValidPropertyValue(itemId, GetLocalStatePropertyIds());
                if (prval == null || prval.Value == null)
                    return "NotApplicable";
                return prval.Value.ToString();
            }

            public string GetFileLocalStateAsString(string filePathName)
            {
                Item item = GetItem(filePathName);
                return GetFileLocalStateAsString(item?.Id);
            }

            /// <summary>
            /// Fills a FileProperties from separate lookups: lock state, drive name, then the
            /// local-state and locked-by properties, each issuing its own API calls; any lookup
            /// that finds nothing leaves the constructor default in place.
            /// </summary>
            public FileProperties GetFileProperties(string filePathName)
            {
                if (service_ == null)
                    return null;

                Item item = GetItem(filePathName);
                if (item == null)
                    return null;

                FileProperties fileProps = new FileProperties();
                fileProps.FileLockState = GetLockState(item.Id);

                Guid item_DriveId = item.DriveId;
                Drive drive = GetDrive(item_DriveId);
                fileProps.DriveName = drive?.Name;

                ItemId item_Id = item.Id;
                // One property feeds two fields: its Value becomes FileLocalState and its
                // DisplayValue becomes Status.
                PropertyValue prVal = GetFirstValidPropertyValue(item_Id, GetLocalStatePropertyIds());
                if (prVal != null)
                {
                    if (prVal.Value != null)
                        fileProps.FileLocalState = prVal.Value.ToString();
                    if (prVal.DisplayValue != null)
                        fileProps.Status = prVal.DisplayValue.ToString();
                }

                ItemId item_Id2 = item.Id;
                prVal = GetFirstValidPropertyValue(item_Id2, GetLockedByPropertyIds());
                if (prVal != null && prVal.Value != null)
                    fileProps.LockedBy = prVal.Value.ToString();

                return fileProps;
            }

            /// <summary>
            /// Returns the input path when the item does not resolve, but null when the item
            /// resolves and its drive does not.
            /// </summary>
            public string GetDriveName(string filePathName)
            {
                Item item = GetItem(filePathName);
                if (item == null)
                    return filePathName;
                Guid item_DriveId = item.DriveId;
                Drive drive = GetDrive(item_DriveId);
                return drive?.Name;
            }

            #region method FindFileInSpecifiedOrUpperFolders
            /// <summary>
            /// Walks from the folder of startFilePathName upward, listing each folder that resolves
            /// and returning the WorkspacePath of the first non-folder item whose name matches
            /// fileName, ignoring case.
            /// </summary>
            public string FindFileInSpecifiedOrUpperFolders(string startFilePathName, string fileName)
            {
                if (service_ == null)
                    return null;

                string startPath = Module1.GetDirectoryNameOrNull(startFilePathName);
                while (!string.IsNullOrEmpty(startPath))
                {
                    Item startItem = GetItem(startPath);
                    ItemId itemId = startItem?.Id;
                    // Folders that do not resolve are skipped rather than ending the search.
                    if (itemId != null)
                    {
                        try
                        {
                            // Only direct children are checked, not subfolders; an ApiException on
                            // one folder is caught and the search moves on to its parent.
                            var itm = service_.GetFolderContents(itemId);
                            foreach (Item item in itm)
                            {
                                if (!item.IsFolder)
                                {
                                    string fname = System.IO.Path.GetFileName(item.WorkspacePath);
                                    // Example: searching for "config.json" matches an item whose
                                    // path ends in "Config.JSON".
                                    if (fname.Equals(fileName, StringComparison.OrdinalIgnoreCase))
                                        return item.WorkspacePath;
                                }
                            }
                        }
                        catch (ApiException)
                        {
                        }
                    }
                    // The loop ends once Module1.GetParentDirectory yields null or an empty
                    // string.
                    startPath = Module1.GetParentDirectory(startPath);
                }
                // GC.KeepAlive(this) keeps this instance reachable up to this point; the same call
                // comes before several returns below.
                GC.KeepAlive(this);
                return null;
            }
            #endregion

            #region method GetRelativeFilePathName
            /// <summary>
            /// Joins the drive name and the item's RelativePath with Path.Combine, so drive "Docs"
            /// and "Proj\a.rvt" give "Docs\Proj\a.rvt"; an unresolved item or drive returns the
            /// input unchanged.
            /// </summary>
            public string GetRelativeFilePathName(string filePathName)
            {
                Item item = GetItem(filePathName);
                if (item == null)
                    return filePathName;

                Guid item_DriveId = item.DriveId;
                Drive drive = GetDrive(item_DriveId);
                if (drive == null)
                    return filePathName;

                string relativePath = item.RelativePath;
                return System.IO.Path.Combine(drive.Name, relativePath);
            }

            public DateTime LastModifiedDate(string filePathName)
            {
                Item item = GetItem(filePathName);
                if (item == null)
                    return new DateTime();

                // Returns the LastModifiedDate the connector reports for the item.
                return item.LastModifiedDate;
            }
            #endregion

            #region method FileExists
            /// <summary>
            /// Checks whether the path resolves to an item in the workspace
            /// </summary>
            /// <param name="filePathName">
            /// Item path, for example: BIM360DOCS:test project/Source/Arch/Arch_R22.rvt
            /// </param>
            /// <returns></returns>
            [return: MarshalAs(UnmanagedType.U1)]
            public bool FileExists(string filePathName)
            {
                // Any path GetItem resolves counts, so a folder path also returns true.
                return GetItem(filePathName) != null;
            }

            /// <summary>
            /// Registers dst with the connector first and only then copies the bytes locally, after
            /// which the file is marked closed, synced and waited on. It returns the final
            /// destination path, or null when the folder cannot be found or created or the
            /// registration fails.
            /// </summary>
            public string CopyFileW(string src,
                                    string dst,
                                    [MarshalAs(UnmanagedType.U1)] bool dstIsFolder,
                                    [MarshalAs(UnmanagedType.U1)] bool failIfExists,
                                    [MarshalAs(UnmanagedType.U1)] bool createFolders)
            {
                if (service_ == null)
                    return null;

                string destFolder;
                // With dstIsFolder set, dst names the target folder and the new file keeps the
                // name of src inside it; otherwise dst names the new file's path.
                if (dstIsFolder)
                {
                    destFolder = dst;
                    // Example: src "C:\tmp\a.rvt" with dst "W:\proj" gives destFolder "W:\proj"
                    // and dst "W:\proj\a.rvt".
                    dst = System.IO.Path.Combine(dst, System.IO.Path.GetFileName(src));
                }
                else
                    destFolder = Module1.GetDirectoryNameOrNull(dst);

                Item folderItem = GetItem(destFolder);
                // The folder is created only when it is missing and createFolders is set; a
                // non-null result from CreateDirectoryW is followed by a fresh lookup because that
                // method returns a path, not an Item.
                if (folderItem == null && createFolders && CreateDirectoryW(destFolder) != null)
                    folderItem = GetItem(destFolder);
                if (folderItem == null)
                {
                    GC.KeepAlive(this);
                    return null;
                }

                List<string> lstDestFiles = new List<string>(); // new copies of the files
                lstDestFiles.Add(dst);
                CommandResult result = null;
                try
                {
                    // A single destination path goes to AddFiles under the folder's id.
                    result = service_.AddFiles(folderItem.Id, lstDestFiles);
                }
                catch (ApiException)
                {
                    GC.KeepAlive(this);
                    return null;
                }
                // failIfExists decides whether an existing destination file is overwritten;
                // createFolders decides whether a missing destination folder is created.
                if (!result.IsSuccess)
                {
                    GC.KeepAlive(this);
                    return null;
                }
                // copy the file
                System.IO.File.Copy(src, dst, !failIfExists);
                // now we sync the file:
                MarkFileAsClosed(dst);
                // File.Copy above overwrites only when failIfExists is false; with overwriting off
                // and an existing file it throws IOException, which nothing here catches, so
                // marking, syncing and waiting run only after a completed copy.
                SyncFile(dst);
                WaitForSync(dst);  // time consuming operation
                GC.KeepAlive(this);
                return dst;
            }
            #endregion

            #region method createDirectoryW
            /// <summary>
            /// Creates the missing folders below the nearest existing folder of the path
            /// and returns the WorkspacePath of the last created folder
            /// </summary>
            /// <param name="filePath"></param>
            /// <returns></returns>
            public string CreateDirectoryW(string filePath)
            {
                // Works in two phases: walk up from filePath until GetItem resolves an existing
                // item, then ask GetOrCreateFolder to build the rest below it in one call.
                Item parentItem = null;
                if (service_ == null)
                    return null;

                if (string.IsNullOrEmpty(filePath))
                    return null;

                string tmpPath = filePath;
                Item item = null;
                string remainingPath = string.Empty;

                if (!string.IsNullOrEmpty(filePath))
                {
                    while (true)
                    {
                        // Each pass tries the current path and then moves to
                        // Module1.GetDirectoryNameOrNull of it; the loop ends on a hit or when
                        // that yields null or an empty string.
                        item = GetItem(tmpPath);
                        if (item != null)
                            break;
                        tmpPath = Module1.GetDirectoryNameOrNull(tmpPath);
                        if (string.IsNullOrEmpty(tmpPath)) break;
                    }
                    if (item != null)
                    {
                        parentItem = item;
                        // remainingPath skips the found prefix plus one separator: for filePath
                        // "W:\p\a\b" and an existing "W:\p" it becomes "a\b".
                        if (tmpPath.Length < filePath.Length)
                            remainingPath = filePath.Substring(tmpPath.Length + 1);
                    }
                }
                if (parentItem == null)
                {
                    GC.KeepAlive(this);
                    return null;
                }
                // When filePath itself already resolves, nothing is created and filePath is
                // returned as is.
                if (string.IsNullOrEmpty(remainingPath))
                {
                    GC.KeepAlive(this);
                    return filePath;
                }

                Item resItem = null;
                try
                {
                    // remainingPath may hold several segments; they are passed in one request
                    // relative to the nearest existing folder.
                    resItem = service_.GetOrCreateFolder(parentItem.Id, remainingPath);
                }
                catch (ApiException)
                {
                    GC.KeepAlive(this);
                    return null;
                }

                if (resItem == null)
                {
                    GC.KeepAlive(this);
                    return null;
                }
                // The new folder is synced but, unlike copied files, not waited on, and the result
                // of SyncFile is not checked.
                SyncFile(resItem.WorkspacePath);
                GC.KeepAlive(this);
                return resItem.WorkspacePath;
            }
            #endregion



            #region protected methods of inner class
            #region method findFirstValidCommand
            // Returns the first command available in the context whose id matches one of commandIds
            protected Command FindFirstValidCommand(CommandContext commandContext, IEnumerable<string> commandIds)
            {
                // The outer loop runs over the commands the connector lists, so when several ids
                // match, the connector's order decides and the order of commandIds does not.
                if (service_ == null)
                    return null;
                var commands = service_.GetCommands(commandContext);
                if (commands == null)
                    return null;

                foreach (Command command in commands)
                {
                    foreach (string commandId in commandIds)
                    {
                        if (command.Id.Equals(commandId))
                            return command;
                    }
                }
                return null;
            }
            #endregion

            #region method ExecuteFirstValidCommand
            // Used for lock and unlock of a file
            protected CommandResult ExecuteFirstValidCommand(string filePathName, IEnumerable<string> commandIds)
            {
                // The file must resolve; its parent folder need not, in which case the context
                // carries a null folder id.
                ItemId itemId = GetItem(filePathName)?.Id;
                if (itemId == null)
                    return null;

                string folderName = Module1.GetDirectoryNameOrNull(filePathName);
                Item folder = GetItem(folderName);
                ItemId folderId = folder?.Id;
                ItemId[] itemIds = new ItemId[1];
                itemIds[0] = itemId;
                CommandContext commandContext = new CommandContext(folderId, itemIds); // Folder AND Item=File
                Command first;
                try
                {
                    // An ApiException while listing commands ends the attempt with null, as does
                    // finding no matching id.
                    first = FindFirstValidCommand(commandContext, commandIds);
                }
                catch (ApiException)
                {
                    GC.KeepAlive(this);
                    return null;
                }
                if (first == null)
                {
                    GC.KeepAlive(this);
                    return null;
                }
                GC.KeepAlive(this);

                // An ApiException from ExecuteCommand gives null, so LockFile or UnlockFile
                // returns false.
                try
                {
                    return service_.ExecuteCommand(first, commandContext);
                }
                catch (ApiException)
                {
                    return null;
                }
            }
            #endregion

            #region method waitForSync
            /// <summary>
            /// Polls up to ten times, resolving the path again each round and calling
            /// Module1.Sleep(1000) after each failed check; on timeout it returns without any
            /// signal, so callers cannot tell whether syncing finished.
            /// </summary>
            protected void WaitForSync(string filePathName)
            {
                int cnt = 0;
                while (true)
                {
                    ItemId itemId = GetItem(filePathName)?.Id;
                    if (Module1.IsSyncedOrCached(GetFileLocalStateAsString(itemId)))
                        break;
                    Module1.Sleep(1000);
                    if (++cnt >= 10)
                        break;
                }
                GC.KeepAlive(this);
            }
            #endregion

            #region method getItem
            /// <summary>
            /// Resolves path to item. Which can be a file or a folder in the AD Desktop Connector workspace
            /// </summary>
            /// <param name="filePathName"></param>
            /// <returns></returns>
            protected Item GetItem(string filePathName)
            {
                // Sends the single path to GetItemsByWorkspacePaths and returns the Item of the
                // first result marked Success; an exception, a null answer or no success all give
                // null.
                if (service_ == null)
                    return null;
                IEnumerable<WorkspacePathToItemResult> itemResult = null;
                try
                {
                    itemResult = service_.GetItemsByWorkspacePaths(new string[] { filePathName });
                }
                catch (ApiException)
                {
                    return null;
                }
                if (itemResult == null)
                    return null;
                foreach (WorkspacePathToItemResult ir in itemResult)
                {
                    if (ir.Result == Result.Success)
                        return ir.Item;
                }
                return null;
            }

            protected ItemId GetItemId(string filePathName)
            {
                Item item = GetItem(filePathName);
                return item?.Id;
            }
            #endregion

            #region method GetDrive
            /// <summary>
            /// Fetches the full drive list on every call and returns the drive whose Id equals
            /// driveId, or null.
            /// </summary>
            protected Drive GetDrive(Guid driveId)
            {
                if (service_ == null)
                    return null;

                IEnumerable<Drive> drives = service_.GetDrives();
                if (drives == null)
                    return null;

                // Get the first valid drive with id driveId
                foreach (Drive drive in drives)
                {
                    if (drive.Id == driveId)
                        return drive;
                }
                return null;
            }

            /// <summary>
            /// defDriveName is returned only for a null item; a resolved item whose drive is
            /// missing gives null.
            /// </summary>
            protected string GetDriveNameOr(Item item, string defDriveName)
            {
                if (item == null)
                    return defDriveName;
                Guid driveId = item.DriveId;
                Drive drive = GetDrive(driveId);
                return drive?.Name;
            }
            #endregion

            #region method MarkFileAsClosed()
            [return: MarshalAs(UnmanagedType.U1)]
            protected bool MarkFileAsClosed(string filePathName)
            {
                if (service_ == null)
                    return false;

                try
                {
                    // Reports the path as closed by the current process, identified by its process
                    // id; an ApiException turns into false.
                    service_.FileClosedWithinRunningProcess(System.Diagnostics.Process.GetCurrentProcess().Id, filePathName);
                }
                catch (ApiException)
                {
                    return false;
                }

                return true;
            }
            #endregion

            /// <summary>
            /// Tries each id in order, one GetProperties request per id, and returns the first
            /// value whose PropertyDefinitionId matches the id asked for. With the local-state ids,
            /// "LocalState" is tried first and "DesktopConnector.Core.LocalState" only if that
            /// gives no match. A null response or null Values stops the whole search, not just that
            /// id.
            /// </summary>
            protected PropertyValue GetFirstValidPropertyValue(ItemId itemId, IEnumerable<string> propDefIds)
            {

                if (service_ == null)
                    return null;
                if (itemId == null)
                    return null;
                if (propDefIds == null)
                    return null;

                // unfortunately we need to run through all propDefIds
                // as we do not know which one is the default
                foreach (string propDefId in propDefIds)
                {
                    string[] propertyDefinition = new string[1];
                    propertyDefinition[0] = propDefId;

                    ItemId[] itemIds = new ItemId[1];
                    itemIds[0] = itemId;
                    var properties = service_.GetProperties(itemIds, propertyDefinition);
                    if (properties == null)
                        break;
                    if (properties.Values == null)
                        break;

                    foreach (PropertyValue propertyValue in properties.Values)
                    {
                        if (propertyValue.PropertyDefinitionId.Equals(propDefId))
                            return propertyValue;
                    }
                }

                return null;
            }

            protected PropertyValue GetLocalStateProperty(ItemId itemId)
            {
                return GetFirstValidPropertyValue(itemId, GetLocalStatePropertyIds());
            }

            protected PropertyValue GetLockedByProperty(ItemId itemId)
            {
                return GetFirstValidPropertyValue(itemId, GetLockedByPropertyIds());
            }
            #endregion

            #region protected methods for configured values
            protected string[] GetLockCommandIds()
            {
                // Both ids are candidates; FindFirstValidCommand picks whichever the connector
                // lists first.
                string[] commandIds = new string[2]
                { "BIM360Docs.Lock",
                  "Lock" };
                return commandIds;
            }

            protected string[] GetUnlockCommandIds()
            {
                string[] commandIds = new string[2]
                { "BIM360Docs.Unlock",
                  "Unlock" };
                return commandIds;
            }
            /// <summary>
            /// Returns the property ids of the local file state
            /// </summary>
            /// <returns></returns>
            protected string[] GetLocalStatePropertyIds()
            {
                // Order matters here: GetFirstValidPropertyValue tries these ids from first to
                // last, and the same holds for the locked-by ids below.
                string[] propertyId = new string[2]
                    { "LocalState",
                      "DesktopConnector.Core.LocalState"
                    };

                return propertyId;
            }

            protected string[] GetLockedByPropertyIds()
            {
                string[] propDefIds = new string[2]
                { "LockedBy",
                  "Autodesk.DesktopConnector.Docs.LockedBy"
                };
                return propDefIds;
            }
            #endregion
        }
        #endregion
    }
    #endregion
    #endregion
}
