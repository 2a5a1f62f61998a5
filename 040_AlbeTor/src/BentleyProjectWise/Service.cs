/*
 * Offers static file operations on documents kept on a document server, reached through the
 * Wrapper interop class. They cover workspace membership, check-out and check-in, sync and
 * check-out state, properties, copying, folder creation and selection dialogs. Most public methods
 * first call AssertUserLoggedIn, then map a local path to a document GUID with
 * Wrapper.GetFirstGuidFromFileName, or a folder to a project id, and treat an empty GUID or a
 * non-positive id as not found. Property reads select a document or project first and then read
 * index 0 of that selection, so the select must come right before the read. Server-side failures
 * come back as false, null or a default value rather than as exceptions.
 */
using System;
using System.Collections.Generic;
using System.Text;
using MagiBPWWrapper;
using System.Runtime.InteropServices;
using System.IO;
using System.Collections;

namespace AlbeTor.BentleyProjectWise
{
    internal partial class Service
    {
        public Service()
        {
        }

        /// <summary>
        /// The return is marshaled as a one-byte boolean, as on the other bool methods here, so
        /// unmanaged callers read the result from a single byte.
        /// </summary>
        [return: MarshalAs(UnmanagedType.U1)]
        public static bool IsFileInWorkspace(string filePathName)
        {
            AssertUserLoggedIn();

            string wd = Wrapper.aaApi_GetWorkingDirectory();
            // A trailing backslash is added so the prefix test matches whole folder names only:
            // with a working directory of C:\pw, the value becomes C:\pw\, which matches
            // C:\PW\a.dgn case-insensitively but not C:\pwx\a.dgn.
            if (!wd.EndsWith(@"\"))
            {
                wd += @"\";
            }
            return (filePathName.StartsWith(wd, StringComparison.OrdinalIgnoreCase)) ? true : false;
        }

        [return: MarshalAs(UnmanagedType.U1)]
        public static bool CheckOutFile(string filePathName)
        {
            AssertUserLoggedIn();

            // A path that the server does not know yields Guid.Empty, which is reported as a
            // failed check-out.
            Guid documentGuid = Wrapper.GetFirstGuidFromFileName(filePathName);
            if (documentGuid == Guid.Empty)
            {
                return false;
            }

            // The 1024-character buffer receives the local working path of the checked-out copy,
            // and its capacity is passed so the API knows how much it may write; the empty folder
            // string leaves the working folder choice to the API.
            StringBuilder localWorkingFilePath = new StringBuilder(1024);
            int workingPathCapacity = localWorkingFilePath.Capacity;
            string optionalLocalWorkingFolderOfCheckedoutDocument = string.Empty;

            bool result = Wrapper.aaApi_GUIDCheckOutDocument(ref documentGuid, optionalLocalWorkingFolderOfCheckedoutDocument, localWorkingFilePath, workingPathCapacity);

            if (!(result))
            {
                int lastErrorID = Wrapper.aaApi_GetLastErrorId();
                string lastErrorMessage = Wrapper.aaApi_GetLastErrorMessage();
                string lastErrorDetail = Wrapper.aaApi_GetLastErrorDetail();
                return false;
            }

            return true;
        }

        [return: MarshalAs(UnmanagedType.U1)]
        public static bool CheckInFile(string filePathName)
        {
            AssertUserLoggedIn();

            Guid documentGuid = Wrapper.GetFirstGuidFromFileName(filePathName);
            if (documentGuid == Guid.Empty)
            {
                return false;
            }

            StringBuilder localWorkingFilePath = new StringBuilder(1024);

            // Check-in works only from the GUID, so the local path matters only for finding the
            // document.
            bool result = Wrapper.aaApi_GUIDCheckInDocument(ref documentGuid);
            if (!(result))
            {
                int lastErrorID = Wrapper.aaApi_GetLastErrorId();
                string lastErrorMessage = Wrapper.aaApi_GetLastErrorMessage();
                string lastErrorDetail = Wrapper.aaApi_GetLastErrorDetail();
                return false;
            }
            return true;
        }

        /// <summary>
        /// Turns a GUID into one of three states; an empty GUID or a failed GUID-to-id conversion
        /// counts as NotCheckedOut instead of an error.
        /// </summary>
        private static FileProperties.CheckoutState GetFileCheckoutState(Guid docGuid)
        {
            if (docGuid == Guid.Empty)
            {
                return FileProperties.CheckoutState.NotCheckedOut;
            }

            int projID = 0, docID = 0;
            projID = 0; docID = 0;
            // The server calls below take a project id and document id pair, so the GUID string is
            // converted into both first.
            if (!(Wrapper.GetIdsFromGuidString(docGuid.ToString(), ref projID, ref docID)))
            {
                int lastErrorID = Wrapper.aaApi_GetLastErrorId();
                string lastErrorMessage = Wrapper.aaApi_GetLastErrorMessage();
                string lastErrorDetail = Wrapper.aaApi_GetLastErrorDetail();
                return FileProperties.CheckoutState.NotCheckedOut;
            }
            if (Wrapper.aaApi_IsDocumentCheckedOut(projID, docID))
            {
                bool isCheckedOutToMe = false;
                // If the checked-out-to-me query itself fails, the document counts as
                // CheckedOutByOther, because it is known to be checked out but not known to be
                // ours.
                if (Wrapper.aaApi_IsDocumentCheckedOutToMe(projID, docID, ref isCheckedOutToMe) && isCheckedOutToMe)
                {
                    return FileProperties.CheckoutState.CheckedOutByMe;
                }
                return FileProperties.CheckoutState.CheckedOutByOther;
            }
            return FileProperties.CheckoutState.NotCheckedOut;
        }

        // input: full path with filename
        public static FileProperties.CheckoutState GetFileCheckoutState(string filePathName)
        {
            AssertUserLoggedIn();
            // An unknown path gives Guid.Empty, which the overload above maps to NotCheckedOut.
            return GetFileCheckoutState(Wrapper.GetFirstGuidFromFileName(filePathName));
        }

        [return: MarshalAs(UnmanagedType.U1)]
        public static bool IsFileSynced(string filePathName)
        {
            AssertUserLoggedIn();

            Guid docGuid = Wrapper.GetFirstGuidFromFileName(filePathName);
            if (docGuid == Guid.Empty)
            {
                return false;
            }

            int projID = 0, docID = 0;
            projID = 0; docID = 0;
            if (!(Wrapper.GetIdsFromGuidString(docGuid.ToString(), ref projID, ref docID)))
            {
                int lastErrorID = Wrapper.aaApi_GetLastErrorId();
                string lastErrorMessage = Wrapper.aaApi_GetLastErrorMessage();
                string lastErrorDetail = Wrapper.aaApi_GetLastErrorDetail();
                return false;
            }

            bool isCheckedOutToMe = false;
            // A document checked out to the current user counts as synced without comparing
            // copies, because the local copy is the working copy; otherwise the server decides
            // whether the local copy is up to date.
            if (Wrapper.aaApi_IsDocumentCheckedOutToMe(projID, docID, ref isCheckedOutToMe) && isCheckedOutToMe)
            {
                return true;
            }
            return (Wrapper.aaApi_GUIDIsDocumentCopyUpToDate(ref docGuid)) ? true : false;
        }

        /// <summary>
        /// Returns null when the path has no document GUID, so callers must check for null before
        /// reading the properties.
        /// </summary>
        public static FileProperties GetFileProperties(string filePathName)
        {
            AssertUserLoggedIn();

            Guid docGuid = Wrapper.GetFirstGuidFromFileName(filePathName);
            if (docGuid == Guid.Empty)
            {
                return null;
            }

            var properties = new FileProperties();
            properties.FileCheckoutState = GetFileCheckoutState(docGuid);
            if (properties.FileCheckoutState != FileProperties.CheckoutState.NotCheckedOut)
            {
                // Selecting the document makes it the current selection, so the numeric property
                // read at index 0 refers to this document; the user name is only looked up when
                // someone holds a check-out.
                Wrapper.aaApi_GUIDSelectDocument(ref docGuid);
                // CheckedOutByUserId
                int userId = Wrapper.aaApi_GetDocumentNumericProperty(Wrapper.DocumentProperty.DMSCheckedOutByUserIndex, 0);
                properties.CheckedOutBy = Wrapper.GetUserName(userId);
            }
            AssertUserLoggedIn();
            // DriveName is set to an empty string here, because the constructor leaves it null.
            properties.DriveName = string.Empty;

            return properties;
        }

        public static string GetDriveName(string filePathName)
        {
            // not supported by API
            AssertUserLoggedIn();
            return string.Empty;
        }

        // only if file exists
        public static string FindFileInSpecifiedOrUpperFolders(string startFilePathName, string fileName)
        {
            AssertUserLoggedIn();

            // The search begins in the folder that contains the start file and climbs one parent
            // at a time until GetParentDirectory returns null or empty.
            string folderPath = Module1.GetDirectoryNameOrNull(startFilePathName);
            if (!(string.IsNullOrEmpty(folderPath)))
            {
                string[] availFilesPaths;
                string availFileName;
                while (true)
                {
                    // This lists the local file system, not the server, so only files that are
                    // present locally are found; any exception from Directory.GetFiles, such as
                    // for a missing folder, reaches the caller.
                    availFilesPaths = Directory.GetFiles(folderPath);
                    {
                        int idx = 0;
                        int iTo = availFilesPaths.Length;
                        if (0 < iTo)
                        {
                            do
                            {
                                availFileName = availFilesPaths[idx];
                                // Only the name part is compared, ignoring case, and the first
                                // match in the nearest folder wins, so a file in the start folder
                                // hides a file of the same name in a parent.
                                if (Path.GetFileName(availFileName).Equals(fileName, StringComparison.OrdinalIgnoreCase))
                                {
                                    return availFileName;
                                }
                                idx += 1;
                            } while (idx < iTo);
                        }
                    }
                    folderPath = Module1.GetParentDirectory(folderPath);
                    if (string.IsNullOrEmpty(folderPath))
                    {
                        break;
                    }
                }
            }
            return null;
        }

        public static string ConvertFilePathName(string filePathName, [MarshalAs(UnmanagedType.U1)] bool preferTraditionalFolderLocation, [MarshalAs(UnmanagedType.U1)] bool useFileSystemName)
        {
            AssertUserLoggedIn();

            // When preferTraditionalFolderLocation is false, the input path comes back unchanged;
            // otherwise it is replaced by the path the server gives for the document, or null if
            // the document is unknown or the server returns nothing.
            if (preferTraditionalFolderLocation)
            {
                Guid docGuid = Wrapper.GetFirstGuidFromFileName(filePathName);
                if (docGuid == Guid.Empty)
                {
                    return null;
                }
                string docFilename = Wrapper.GetDocumentNamePath(docGuid);
                if (string.IsNullOrEmpty(docFilename))
                {
                    int lastErrorID = Wrapper.aaApi_GetLastErrorId();
                    string lastErrorMessage = Wrapper.aaApi_GetLastErrorMessage();
                    string lastErrorDetail = Wrapper.aaApi_GetLastErrorDetail();
                    return null;
                }
                else
                {
                    return docFilename;
                }
            }
            return filePathName;
        }

        /// <summary>
        /// Gives default(DateTime), which is 0001-01-01 00:00, both for an unknown document and for
        /// a date string that cannot be parsed, so callers cannot tell these cases apart by the
        /// value.
        /// </summary>
        private static DateTime LastModified(Guid docGuid)
        {
            if (docGuid == Guid.Empty)
            {
                DateTime dummy = default(DateTime);
                return dummy;
            }

            // The select must come before the string property read, since index 0 of the read
            // refers to the current selection.
            Wrapper.aaApi_GUIDSelectDocument(ref docGuid);
            string modifiedDate = Wrapper.aaApi_GetDocumentStringProperty(Wrapper.DocumentProperty.DMSModificationDate, 0);

            DateTime result;
            // TryParse uses the current culture, so the date string the server returns must be in
            // a form that culture accepts.
            if (DateTime.TryParse(modifiedDate, out result))
            {
                return result;
            }
            return default(DateTime);
        }

        public static DateTime LastModified(string filePathName)
        {
            AssertUserLoggedIn();
            return LastModified(Wrapper.GetFirstGuidFromFileName(filePathName));
        }

        [return: MarshalAs(UnmanagedType.U1)]
        public static bool FileExists(string filePathName)
        {
            // Existence here means the server knows a document for this path; the local file
            // system is not checked.
            Guid docGuid = Wrapper.GetFirstGuidFromFileName(filePathName);

            if (docGuid == Guid.Empty)
            {
                int lastErrorID = Wrapper.aaApi_GetLastErrorId();
                string lastErrorMessage = Wrapper.aaApi_GetLastErrorMessage();
                string lastErrorDetail = Wrapper.aaApi_GetLastErrorDetail();
                return false;
            }
            else
            {
                return true;
            }
        }

        [return: MarshalAs(UnmanagedType.U1)]
        public static bool FilePathExists(string filePath)
        {
            // A folder exists when the path maps to a project with a positive id.
            int projectID = Wrapper.GetProjectIdFromFilePath(filePath);
            if (projectID <= 0)
            {
                int lastErrorID = Wrapper.aaApi_GetLastErrorId();
                string lastErrorMessage = Wrapper.aaApi_GetLastErrorMessage();
                string lastErrorDetail = Wrapper.aaApi_GetLastErrorDetail();
                return false;
            }
            return true;
        }

        // copies file to given directory
        public static string CopyFileW(string src, string dst, [MarshalAs(UnmanagedType.U1)] bool dstIsFolder, [MarshalAs(UnmanagedType.U1)] bool failIfExists, [MarshalAs(UnmanagedType.U1)] bool createFolders)
        {
            AssertUserLoggedIn();

            // Example: with src C:\a\x.dgn and dst C:\pw\p, dstIsFolder true gives the target
            // C:\pw\p\x.dgn; with dst C:\pw\p\y.dgn and dstIsFolder false, the folder is C:\pw\p
            // and the target is C:\pw\p\y.dgn.
            string targetDirPath = (dstIsFolder) ? dst : Module1.GetDirectoryNameOrNull(dst);

            // Missing server folders on the way to the target are created first; a null result
            // means no part of the path maps to an existing project, and the copy stops.
            string targetDirPath2 = CreateDirectoryW(targetDirPath);
            if (string.IsNullOrEmpty(targetDirPath2))
            {
                return null;
            }

            string sourceFilename;
            if (dstIsFolder)
            {
                sourceFilename = src;
            }
            else
            {
                sourceFilename = dst;
            }
            string targetFileName = Path.GetFileName(sourceFilename);
            // The target is built from the path that CreateDirectoryW returns, which is the
            // server's path for the folder and not necessarily the text that was passed in.
            string targetFile = Path.Combine(targetDirPath2, targetFileName);

            // If the document already exists on the server, it is overwritten only through
            // File.Copy on the local path, replacing that local file if it is already there.
            if (Wrapper.GetFirstGuidFromFileName(targetFile) != Guid.Empty)
            {
                // An existing target makes the call fail only when failIfExists is set; otherwise
                // the source replaces the local file at the target path.
                if (failIfExists)
                {
                    return null;
                }
                File.Copy(src, targetFile, true);
            }
            else
            {
                // The new document needs the id of its folder project, which exists by now because
                // CreateDirectoryW succeeded for that folder.
                int projectID = Wrapper.GetProjectIdFromFilePathName(targetFile);
                if (projectID <= 0)
                {
                    int lastErrorID = Wrapper.aaApi_GetLastErrorId();
                    string lastErrorMessage = Wrapper.aaApi_GetLastErrorMessage();
                    string lastErrorDetail = Wrapper.aaApi_GetLastErrorDetail();
                    return null;
                }
                // The vault ID is read from the target project, which is selected from projectID
                // first.
                Wrapper.aaApi_SelectProject(projectID);
                int vaultId = Wrapper.aaApi_GetProjectNumericProperty(Wrapper.ProjectProperty.DMPropVaultId, 0);

                StringBuilder localWorkingFilePath = new StringBuilder(1024);

                int newDocID = 0;
                int createFlags = 0;
                // The document is created in the target project from the local src file with
                // targetFileName as its name, without showing a dialog; newDocID and createFlags
                // receive values from the API.
                if (!(Wrapper.aaApi_CreateDocument(ref newDocID, projectID, vaultId, 0, Wrapper.DocumentType.LocalFile, 0, 0, 0, src, targetFileName, targetFileName, null, null, false, Wrapper.DocumentCreationFlag.DCF_NoDialog, localWorkingFilePath, localWorkingFilePath.Capacity, ref createFlags)))
                {
                    int lastErrorID = Wrapper.aaApi_GetLastErrorId();
                    string lastErrorMessage = Wrapper.aaApi_GetLastErrorMessage();
                    string lastErrorDetail = Wrapper.aaApi_GetLastErrorDetail();
                    return null;
                }

                // After creation, SyncFile is called on the target path, and a false result makes
                // the whole copy return null even though the document was already created.
                if (!SyncFile(targetFile))
                {
                    int lastErrorID = Wrapper.aaApi_GetLastErrorId();
                    string lastErrorMessage = Wrapper.aaApi_GetLastErrorMessage();
                    string lastErrorDetail = Wrapper.aaApi_GetLastErrorDetail();
                    return null;
                }
            }
            return targetFile;
        }

        // create directory or directories in given path
        public static string CreateDirectoryW(string filePath)
        {
            // Returns the server path of the deepest folder, creating the missing folders along
            // the way; it returns null when no ancestor of filePath is a known project, which
            // includes a null or empty filePath.
            AssertUserLoggedIn();

            int lastExistingFolderProjId = 0;

            string testFilePath = filePath;
            var notExistingFolderNames = new Stack();
            if (!(string.IsNullOrEmpty(filePath)))
            {
                // This walks upward until a path maps to a project, pushing each missing folder
                // name; for C:\pw\A\B\C where only C:\pw\A exists, it pushes C and then B, and the
                // loop stops at A.
                do
                {
                    lastExistingFolderProjId = Wrapper.GetProjectIdFromFilePath(testFilePath);
                    if (lastExistingFolderProjId > 0)
                    {
                        break;
                    }
                    else
                    {
                        notExistingFolderNames.Push(Path.GetFileName(testFilePath));
                    }
                    testFilePath = Module1.GetParentDirectory(testFilePath);
                } while (!(string.IsNullOrEmpty(testFilePath)));
            }

            if (lastExistingFolderProjId <= 0)
            {
                return null;
            }
            // If the path already exists, the input string comes back as it was, not the server's
            // own form of the path.
            if (notExistingFolderNames.Count == 0)
            {
                return filePath;
            }

            // The vault, parent and catalog ids are read once from the deepest existing folder and
            // passed to every folder created below it.
            Wrapper.aaApi_SelectProject(lastExistingFolderProjId);
            int wcVaultId = Wrapper.aaApi_GetProjectNumericProperty(Wrapper.ProjectProperty.DMPropVaultId, 0);
            int wcParentProjId = Wrapper.aaApi_GetProjectNumericProperty(Wrapper.ProjectProperty.DMPropParentId, 0);
            int wcCatalogId = Wrapper.aaApi_GetProjectNumericProperty(Wrapper.ProjectProperty.DMPropCatalogId, 0);

            // A Stack enumerates from the most recently pushed item, so in the example above B is
            // created before C and each new folder goes inside the one before it.
            IEnumerator notExistingFolderNamesEnumerator = notExistingFolderNames.GetEnumerator();

            while (notExistingFolderNamesEnumerator.MoveNext())
            {
                var folderName = (string)notExistingFolderNamesEnumerator.Current;
                // A child found by name is reused, which covers a folder that a path lookup missed
                // but that already exists under its parent.
                int childProjId = Wrapper.GetChildProjectId(lastExistingFolderProjId, folderName);
                if (childProjId > 0)
                {
                    lastExistingFolderProjId = childProjId;
                }
                else
                {
                    // The first argument is passed by ref, so after a successful create it holds
                    // the new project's id and becomes the parent for the next name.
                    if (!(Wrapper.aaApi_CreateProject(ref lastExistingFolderProjId, lastExistingFolderProjId, wcVaultId, wcParentProjId, 0, 0, wcCatalogId, 0, folderName, string.Empty)))
                    {
                        LogLastError();
                        return null;
                    }
                }
            }

            return Wrapper.GetProjectFilePath(lastExistingFolderProjId);
        }

        // is interface available?
        [return: MarshalAs(UnmanagedType.U1)]
        public static bool IsAvailable()
        {
            // A non-zero DisableBentleyProjectWiseIntegration value under the current user's
            // registry key switches the integration off before any login is tried.
            int value = Module1.ReadRegistryInt("HKEY_CURRENT_USER\\Software\\Welvidor Oy\\BelviLix", "DisableBentleyProjectWiseIntegration", false, 0);
            if (value != 0)
            {
                return false;
            }

            AssertUserLoggedIn();

            // clear last error
            int lastErrorID = Wrapper.aaApi_GetLastErrorId();
            return true;
        }

        public static string SelectFileDlg(IntPtr hWnd, string initialFolder, string title, [MarshalAs(UnmanagedType.U1)] bool isForSavingFile, string filePathName)
        {
            AssertUserLoggedIn();

            // The dialog opens at the project for initialFolder, or at the last project a dialog
            // here returned when that folder is unknown; on the first use that is 0.
            int lastSelectedProjectId = Wrapper.GetProjectIdFromFilePath(initialFolder);
            if (lastSelectedProjectId <= 0)
            {
                lastSelectedProjectId = Service.lastUsedPrjId_;
            }

            string outFilePath;

            int documentId = 0;
            if (isForSavingFile)
            {
                StringBuilder filePathNameBuilder = new StringBuilder(filePathName);
                // The buffer starts with filePathName as the suggested name; a dialog result other
                // than 1 counts as cancel or failure and gives null.
                if (Wrapper.aaApi_SaveDocumentDlg(hWnd, title, /*aaWindowFlags*/0, ref lastSelectedProjectId, ref documentId, filePathNameBuilder, filePathNameBuilder.Length) != 1)
                {
                    int lastErrorID = Wrapper.aaApi_GetLastErrorId();
                    string lastErrorMessage = Wrapper.aaApi_GetLastErrorMessage();
                    string lastErrorDetail = Wrapper.aaApi_GetLastErrorDetail();
                    return null;
                }
            }
            else
            {
                if (Wrapper.aaApi_SelectDocumentDlg(hWnd, title, /*aaWindowFlags*/0, ref lastSelectedProjectId, ref documentId) != 1)
                {
                    int lastErrorID = Wrapper.aaApi_GetLastErrorId();
                    string lastErrorMessage = Wrapper.aaApi_GetLastErrorMessage();
                    string lastErrorDetail = Wrapper.aaApi_GetLastErrorDetail();
                    return null;
                }
            }

            // Only a positive project id is remembered, so a failed lookup never resets the shared
            // last-used project.
            if (lastSelectedProjectId > 0)
            {
                lastUsedPrjId_ = lastSelectedProjectId;
            }

            // The chosen document is fetched to a local path, and that local path is what the
            // caller gets.
            outFilePath = FetchDocumentFromServer(lastSelectedProjectId, documentId);
            if (string.IsNullOrEmpty(outFilePath))
            {
                return null;
            }

            // File might not exist if it's selected for saving
            if (!isForSavingFile && !File.Exists(outFilePath))
            {
                return null;
            }

            return outFilePath;
        }

        public static IList<string> SelectFilesDlg(IntPtr hWnd, string initialFolder, string title)
        {
            AssertUserLoggedIn();

            int lastSelectedProjectId = Wrapper.GetProjectIdFromFilePath(initialFolder);
            if (lastSelectedProjectId <= 0)
            {
                lastSelectedProjectId = Service.lastUsedPrjId_;
            }

            int count = 0;
            Wrapper.AaDocItem[] items = null;
            // The window handle is narrowed to int because this wrapper call takes it that way;
            // count and items receive the selection.
            if (Wrapper.aaApi_SelectDocumentsDlg((int)hWnd, title, lastSelectedProjectId, 0, out count, out items) != 1)
            {
                int lastErrorID = Wrapper.aaApi_GetLastErrorId();
                string lastErrorMessage = Wrapper.aaApi_GetLastErrorMessage();
                string lastErrorDetail = Wrapper.aaApi_GetLastErrorDetail();
                return null;
            }

            // An empty selection gives null rather than an empty list.
            if (count <= 0)
            {
                return null;
            }

            var filePaths = new List<string>();
            {
                int idx = 0;
                int iTo = count;
                if (0 < iTo)
                {
                    do
                    {
                        Wrapper.AaDocItem item = items[idx];
                        // Documents that cannot be fetched are skipped without error, so the list
                        // can be shorter than count, or even empty.
                        var outFilePath = FetchDocumentFromServer(item.lProjectId, item.lDocumentId);
                        if (!(string.IsNullOrEmpty(outFilePath)))
                        {
                            filePaths.Add(outFilePath);
                        }
                        idx += 1;
                    } while (idx < iTo);
                }
            }
            return filePaths;
        }

        public static string SelectFolderDlg(IntPtr hWnd, string initialFolder, string title)
        {
            AssertUserLoggedIn();

            int selectedProjectFolderId = Wrapper.GetProjectIdFromFilePath(initialFolder);
            if (selectedProjectFolderId <= 0)
            {
                selectedProjectFolderId = Service.lastUsedPrjId_;
            }

            // Success needs both a dialog result of 1 and a positive project id.
            if (Wrapper.aaApi_SelectProjectDlg2(hWnd, title, title, 0, IntPtr.Zero, ref selectedProjectFolderId) == 1 && selectedProjectFolderId > 0)
            {
                lastUsedPrjId_ = selectedProjectFolderId;

                // The project's documents are selected so that their GUID properties can be read
                // by index; the loop stops at the first non-empty GUID.
                int count = Wrapper.aaApi_SelectDocumentsByProjectId(selectedProjectFolderId);
                int idx = 0;
                if (0 < count)
                {
                    Guid docGuid;
                    do
                    {
                        docGuid = Wrapper.aaApi_GetDocumentGuidProperty(Wrapper.DocumentProperty.DMSFileFullPath, idx);
                        if (docGuid != Guid.Empty)
                        {
                            break;
                        }
                        idx += 1;
                    } while (idx < count);
                    if (docGuid != Guid.Empty)
                    {
                        // When a document is found, the folder is taken from its local file name;
                        // a project without one falls back to the server's path for the project.
                        return Module1.GetDirectoryNameOrNull(Wrapper.GetDocumentFileName(ref docGuid));
                    }
                }
                return Wrapper.GetProjectFilePath(selectedProjectFolderId);
            }

            int lastErrorID = Wrapper.aaApi_GetLastErrorId();
            string lastErrorMessage = Wrapper.aaApi_GetLastErrorMessage();
            string lastErrorDetail = Wrapper.aaApi_GetLastErrorDetail();
            return null;
        }

        /// <summary>
        /// Shared by the three selection dialogs so that each opens where the last successful one
        /// ended; it is only ever set to positive ids.
        /// </summary>
        private static int lastUsedPrjId_ = 0;

        /// <summary>
        /// Used by CreateDirectoryW after a failed folder create, just before it returns null.
        /// </summary>
        private static void LogLastError()
        {
            int lastErrorID = Wrapper.aaApi_GetLastErrorId();
            string lastErrorMessage = Wrapper.aaApi_GetLastErrorMessage();
            string lastErrorDetail = Wrapper.aaApi_GetLastErrorDetail();
        }

        private static string FetchDocumentFromServer(int prjId, int docId)
        {
            StringBuilder sb = new StringBuilder(1024);
            int capacity = sb.Capacity;
            string destinationFolder = string.Empty;

            // An empty destination folder is passed, and the buffer receives the local path of the
            // fetched copy.
            if (!(Wrapper.aaApi_FetchDocumentFromServer(Wrapper.FetchDocumentFlags.FD_NoManager, prjId, docId, destinationFolder, sb, capacity)))
            {
                int lastErrorID = Wrapper.aaApi_GetLastErrorId();
                string lastErrorMessage = Wrapper.aaApi_GetLastErrorMessage();
                string lastErrorDetail = Wrapper.aaApi_GetLastErrorDetail();

                // This happens if the file is not fetched but it exists in the current working folder. Let's ignore this error
                if (!(Wrapper.aaApi_GetDocumentFileName(prjId, docId, sb, sb.Capacity)))
                {
                    int lastErrorID1 = Wrapper.aaApi_GetLastErrorId();
                    string lastErrorMessage1 = Wrapper.aaApi_GetLastErrorMessage();
                    string lastErrorDetail1 = Wrapper.aaApi_GetLastErrorDetail();
                    return null;
                }
            }
            return sb.ToString();
        }

        // try to recognise user, otherwise ask login
        [return: MarshalAs(UnmanagedType.U1)]
        private static bool AssertUserLoggedIn()
        {
            // A positive current user id means a session exists, so no dialog is shown.
            if (Wrapper.aaApi_GetCurrentUserId() > 0)
            {
                // already logged in
                return true;
            }

            int value = Module1.ReadRegistryInt("HKEY_CURRENT_USER\\Software\\Welvidor Oy\\BelviLix", "DisableBentleyProjectWiseIntegration", false, 0);
            if (value != 0)
            {
                // Interface integration disabled
                return false;
            }

            // The login dialog is shown only when the integration is not disabled, and a return
            // value of 1 counts as a successful login.
            if (Wrapper.aaApi_LoginDlg(Wrapper.DataSourceType.BPW, null, 0, null, null, null) == 1)
            {
                return true;
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// Holds the check-out state, the name of the user who holds the check-out, and a drive
        /// name; GetFileProperties fills it in.
        /// </summary>
        public class FileProperties
        {
            public enum CheckoutState
            {
                NotCheckedOut = 0,
                CheckedOutByMe = 1,
                CheckedOutByOther = 2
            };
            private CheckoutState fileCheckoutState;
            private string checkedOutBy;
            private string driveName;

            public FileProperties()
            {
                // By default a file is not checked out and has an empty user name, while driveName
                // stays null until it is set.
                fileCheckoutState = CheckoutState.NotCheckedOut;
                string value = string.Empty;
                checkedOutBy = value;
            }
            public CheckoutState FileCheckoutState
            {
                get { return fileCheckoutState; }
                set { fileCheckoutState = value; }
            }
            public string CheckedOutBy
            {
                get { return checkedOutBy; }
                set { checkedOutBy = value; }
            }
            public string DriveName
            {
                get { return driveName; }
                set { driveName = value; }
            }
        }
    }
}
