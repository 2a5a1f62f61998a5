/*
 * Wraps a document vault API, reached through the static Wrapper calls, for the rest of the
 * program. Local paths are mapped to document GUIDs or project ids, and from those to checkout
 * state, existence, modification time and copies. Most public entries start with
 * AssertUserLoggedIn, which may show a login dialog when no user id is current. CopyFileW relies
 * on CreateDirectoryW to find or create the vault folders for its target. Both selection dialogs
 * turn the chosen documents into local paths through FetchDocumentFromServer, and they share the
 * static lastUsedPrjId_ as their fallback starting project.
 */
using System;
using System.IO;
using System.Collections;
using System.Collections.Generic;
using System.Windows.Interop;
using System.Linq;
using System.Text;
using System.Windows;
using System.Runtime.InteropServices;
using MagiBPWWrapper;
using static AlbeTor.RegistryTool;
using static AlbeTor.ComCallable;

#pragma warning disable CA1416

namespace AlbeTor.BentleyProjectWise
{
    partial class Service
    {
        /// <summary>
        /// Compares prefixes as text, ignoring case, after the working directory gets a trailing
        /// backslash. With working directory C:\pw, the file C:\pw\a.dgn matches but C:\pwx\a.dgn
        /// does not, although a bare prefix test would have accepted it.
        /// </summary>
        public static bool IsFileInWorkspace(string filePathName)
        {
            AssertUserLoggedIn();

            bool b = false;

            var s = Wrapper.aaApi_GetWorkingDirectory();
            if (!s.EndsWith(@"\"))
                s += @"\";

            if (filePathName.StartsWith(s, StringComparison.OrdinalIgnoreCase))
                b = true;

            return b;
        }

        /// <summary>
        /// Holds a file's checkout state, the user holding the checkout and a drive name. A new
        /// instance starts as NotCheckedOut with an empty CheckedOutBy, while DriveName stays null
        /// until it is set.
        /// </summary>
        public class FileProperties
        {
            public enum CheckoutState
            {
                NotCheckedOut,
                CheckedOutByMe,
                CheckedOutByOther
            }

            CheckoutState fileCheckoutState_;
            string checkedOutBy_;
            string driveName_;

            public FileProperties()
            {
                fileCheckoutState_ = FileProperties.CheckoutState.NotCheckedOut;
                var checkedOutBy = string.Empty;
                checkedOutBy_ = checkedOutBy;
            }

            public CheckoutState FileCheckoutState
            {
                get { return fileCheckoutState_; }
                set { fileCheckoutState_ = value; }
            }

            public string CheckedOutBy
            {
                get { return checkedOutBy_; }
                set { checkedOutBy_ = value; }
            }

            public string DriveName
            {
                get { return driveName_; }
                set { driveName_ = value; }
            }
        };

        /// <summary>
        /// Resolves the GUID to its project and document id pair and then queries the checkout. An
        /// empty GUID or a failed id lookup counts as NotCheckedOut. A checked-out document is
        /// CheckedOutByMe only if the second query succeeds and reports true; if that query fails,
        /// the result falls back to CheckedOutByOther.
        /// </summary>
        static FileProperties.CheckoutState GetFileCheckoutState(Guid docGuid)
        {
            if (Guid.Empty == docGuid)
                return FileProperties.CheckoutState.NotCheckedOut;

            int lPrjId = 0, lDocId = 0;

            if (!Wrapper.GetIdsFromGuidString(docGuid.ToString(), ref lPrjId, ref lDocId))
            {
                var lErrId = Wrapper.aaApi_GetLastErrorId();
                var szErrMsg = Wrapper.aaApi_GetLastErrorMessage();
                var szErrDetail = Wrapper.aaApi_GetLastErrorDetail();
                return FileProperties.CheckoutState.NotCheckedOut;
            }

            if (Wrapper.aaApi_IsDocumentCheckedOut(lPrjId, lDocId))
            {
                bool bCheckedOutToMe = false;
                if (Wrapper.aaApi_IsDocumentCheckedOutToMe(lPrjId, lDocId, ref bCheckedOutToMe))
                {
                    if (bCheckedOutToMe)
                        return FileProperties.CheckoutState.CheckedOutByMe;
                }

                return FileProperties.CheckoutState.CheckedOutByOther;
            }

            return FileProperties.CheckoutState.NotCheckedOut;
        }

        /// <summary>
        /// Uses the first GUID mapped to the path; if the empty GUID comes back, the overload
        /// answers NotCheckedOut.
        /// </summary>
        public static FileProperties.CheckoutState GetFileCheckoutState(string filePathName)
        {
            AssertUserLoggedIn();

            var docGuid = Wrapper.GetFirstGuidFromFileName(filePathName);
            return GetFileCheckoutState(docGuid);
        }

        public static string GetDriveName(string filePathName)
        {
            AssertUserLoggedIn();

            return string.Empty;
        }

        /// <summary>
        /// Starts in the parent folder of startFilePathName and climbs one level per pass until
        /// GetParentFolderPath gives null or empty. Only the name part of each file is compared
        /// with fileName, ignoring case. For start C:\a\b\c.txt it checks C:\a\b, then C:\a, and so
        /// on upward, returning the first full path found or null. Directory.GetFiles throws for a
        /// folder that does not exist on disk.
        /// </summary>
        public static string FindFileInSpecifiedOrUpperFolders(string startFilePathName, string fileName)
        {
            AssertUserLoggedIn();

            var searchFolder = PathOperations.GetParentFolderPath(startFilePathName);
            while (!string.IsNullOrEmpty(searchFolder))
            {
                var fileList = Directory.GetFiles(searchFolder);
                for (int i = 0; fileList.Length > i; ++i)
                {
                    var filePathName = fileList[i];
                    if (Path.GetFileName(filePathName).Equals(fileName, StringComparison.OrdinalIgnoreCase))
                        return filePathName;
                }

                searchFolder = PathOperations.GetParentFolderPath(searchFolder);
            }

            return null;
        }

        /// <summary>
        /// With preferTraditionalFolderLocation set, the path is replaced by the vault's document
        /// name path for the file's first GUID. The result is null when no GUID is found or the
        /// name path comes back empty. With the flag off, the input is returned unchanged.
        /// </summary>
        public static string ConvertFilePathName(string filePathName, bool preferTraditionalFolderLocation, bool useFileSystemName)
        {
            AssertUserLoggedIn();

            string convertedFilePathName;
            if (preferTraditionalFolderLocation)
            {
                var docGuid = Wrapper.GetFirstGuidFromFileName(filePathName);
                if (Guid.Empty == docGuid)
                    return null;

                convertedFilePathName = Wrapper.GetDocumentNamePath(docGuid);
                if (string.IsNullOrEmpty(convertedFilePathName))
                {
                    var lErrId = Wrapper.aaApi_GetLastErrorId();
                    var szErrMsg = Wrapper.aaApi_GetLastErrorMessage();
                    var szErrDetail = Wrapper.aaApi_GetLastErrorDetail();
                    return null;
                }
            }
            else
                convertedFilePathName = filePathName;

            return convertedFilePathName;
        }

        /// <summary>
        /// Looks up the first GUID for the path and passes it to the GUID overload of LastModified.
        /// </summary>
        public static DateTime LastModified(string filePathName)
        {
            AssertUserLoggedIn();

            var docGuid = Wrapper.GetFirstGuidFromFileName(filePathName);
            return LastModified(docGuid);
        }

        /// <summary>
        /// Here, existing means the path maps to a document GUID in the vault, not that a local
        /// file is present. Unlike most methods here, it does not prompt for a login first.
        /// </summary>
        public static bool FileExists(string filePathName)
        {
            var docGuid = Wrapper.GetFirstGuidFromFileName(filePathName);
            if (Guid.Empty == docGuid)
            {
                Wrapper.aaApi_GetLastErrorId();
                Wrapper.aaApi_GetLastErrorMessage();
                Wrapper.aaApi_GetLastErrorDetail();
                return false;
            }
            else
                return true;
        }

        /// <summary>
        /// A folder exists when it maps to a positive project id; zero or a negative id counts as
        /// not found.
        /// </summary>
        public static bool FilePathExists(string filePath)
        {
            int lPrjId = Wrapper.GetProjectIdFromFilePath(filePath);
            if (lPrjId <= 0)
            {
                Wrapper.aaApi_GetLastErrorId();
                Wrapper.aaApi_GetLastErrorMessage();
                Wrapper.aaApi_GetLastErrorDetail();
                return false;
            }
            else
                return true;
        }

        /// <summary>
        /// Copies a local file into the vault and returns the destination path, or null on failure.
        /// The target folder is dst itself when dstIsFolder is set, otherwise dst's parent. The
        /// file name is taken from src or dst to match, so src C:\t\a.dgn with folder dst W:\p
        /// gives W:\p\a.dgn. If a document already sits at the target, failIfExists chooses between
        /// returning null and overwriting the local copy.
        /// </summary>
        public static string CopyFileW(string src, string dst, bool dstIsFolder, bool failIfExists, bool createFolders)
        {
            AssertUserLoggedIn();

            string dstFolderPathName;
            if (dstIsFolder)
                dstFolderPathName = dst;
            else
                dstFolderPathName = PathOperations.GetParentFolderPath(dst);

            // CreateDirectoryW returns null when no ancestor of the folder belongs to a vault
            // project, which ends the copy here.
            var dstFolder = CreateDirectoryW(dstFolderPathName);
            if (string.IsNullOrEmpty(dstFolder))
                return null;

            string fileNamePart;
            if (dstIsFolder)
                fileNamePart = src;
            else
                fileNamePart = dst;

            var fileName = Path.GetFileName(fileNamePart);
            var dstFilePathName = Path.Combine(dstFolder, fileName);

            // A non-empty GUID means the vault already holds a document at the destination path.
            var docGuid = Wrapper.GetFirstGuidFromFileName(dstFilePathName);
            if (Guid.Empty != docGuid)
            {
                if (failIfExists)
                    return null;

                // The target document already exists, so only the local file is written, replacing
                // the local copy if it is already present.
                File.Copy(src, dstFilePathName, true);
            }
            else
            {
                // The new document goes into the project that owns the destination folder, as
                // resolved after CreateDirectoryW.
                var lPrjId = Wrapper.GetProjectIdFromFilePathName(dstFilePathName);
                if (lPrjId <= 0)
                {
                    var lErrId = Wrapper.aaApi_GetLastErrorId();
                    var szErrMsg = Wrapper.aaApi_GetLastErrorMessage();
                    var szErrDetail = Wrapper.aaApi_GetLastErrorDetail();
                    return null;
                }

                // No document type id is given, so the vault default applies.
                var nDocTypeId = 0;
                System.Text.StringBuilder strPath = new System.Text.StringBuilder(1024);
                int nPathSize = 0;
                int newDocId = 0;
                // src is the file uploaded, and fileName serves as both the document name and the
                // file name. strPath and nPathSize are output buffers sized to the builder's
                // 1024-character capacity.
                if (!Wrapper.aaApi_CreateDocument(ref newDocId, lPrjId, nDocTypeId, 0, Wrapper.DocumentType.dctFile, 0, 0,
                    0, src, fileName, fileName, null, null, false, Wrapper.DocumentCreationFlag.dcfNone, strPath, strPath.Capacity, ref nPathSize))
                {
                    var lErrId = Wrapper.aaApi_GetLastErrorId();
                    var szErrMsg = Wrapper.aaApi_GetLastErrorMessage();
                    var szErrDetail = Wrapper.aaApi_GetLastErrorDetail();
                    return null;
                }

                // Creating the document is not enough to report success: SyncFile must also
                // succeed before the path is returned.
                if (!SyncFile(dstFilePathName))
                {
                    var lErrId = Wrapper.aaApi_GetLastErrorId();
                    var szErrMsg = Wrapper.aaApi_GetLastErrorMessage();
                    var szErrDetail = Wrapper.aaApi_GetLastErrorDetail();
                    return null;
                }
            }
            return dstFilePathName;
        }

        /// <summary>
        /// Walks up from filePath until a folder maps to a vault project, pushing each unmatched
        /// folder name onto a stack. It then creates the missing levels as child projects from the
        /// top down; enumerating the Stack yields the outermost missing name first. For W:\p\x\y
        /// where only W:\p is a project, the stack holds y then x, so x is made under p and then y
        /// under x. Returns null if no ancestor is a project or a creation fails, and filePath
        /// itself when nothing is missing.
        /// </summary>
        public static string CreateDirectoryW(string filePath)
        {
            AssertUserLoggedIn();

            int lPrjId = 0;
            var folder = filePath;

            Stack folderStack = new Stack();

            if (!string.IsNullOrEmpty(filePath))
            {
                while (true)
                {
                    lPrjId = Wrapper.GetProjectIdFromFilePath(folder);
                    if (lPrjId > 0)
                        break;

                    folderStack.Push(Path.GetFileName(folder));
                    folder = PathOperations.GetParentFolderPath(folder);
                    if (string.IsNullOrEmpty(folder))
                        break;
                }
            }

            if (lPrjId <= 0)
                return null;

            if (folderStack.Count <= 0)
                return filePath;

            // Selecting the existing ancestor makes the next three property reads return its
            // manager, workflow and security model, which are passed to each new child project.
            Wrapper.aaApi_SelectProject(lPrjId);

            int lUserId = Wrapper.aaApi_GetProjectNumericProperty(Wrapper.ProjectProperty.pjpManager, 0);
            int lWorkflowId = Wrapper.aaApi_GetProjectNumericProperty(Wrapper.ProjectProperty.pjpWorkflow, 0);
            int lModelId = Wrapper.aaApi_GetProjectNumericProperty(Wrapper.ProjectProperty.pjpSecurityModel, 0);

            foreach (string s in folderStack)
            {
                // A child of that name found by GetChildProjectId is reused rather than created
                // again.
                int newPrjId = Wrapper.GetChildProjectId(lPrjId, s);
                if (newPrjId > 0)
                    lPrjId = newPrjId;
                else
                {
                    // lPrjId is both the parent and the output id, so each following name is
                    // created beneath the project just made.
                    if (!Wrapper.aaApi_CreateProject(ref lPrjId, lPrjId, lUserId, lWorkflowId,
                        Wrapper.VaultType.vltLocal, 0, lModelId, 0, s, ""))
                    {
                        LogLastError();
                        return null;
                    }
                }
            }

            // Returns the file path the vault reports for the deepest project, not the input
            // string.
            return Wrapper.GetProjectFilePath(lPrjId);
        }

        /// <summary>
        /// Returns false when the per-user disable preference reads non-zero. Otherwise a login is
        /// attempted and true is returned.
        /// </summary>
        public static bool IsAvailable()
        {
            if (ReadPreferenceBoolean("HKEY_CURRENT_USER\\Software\\Welvidor Oy\\BelviLix", "DisableBentleyProjectWiseIntegration", false, 0) != 0)
                return false;

            AssertUserLoggedIn();

            int err = Wrapper.aaApi_GetLastErrorId();
            return true;
        }

        /// <summary>
        /// Project of the last single-file dialog selection, set only by SelectFileDlg. Both
        /// dialogs fall back to it when initialFolder maps to no project; it is zero until a
        /// positive id comes back.
        /// </summary>
        static int lastUsedPrjId_ = 0;

        /// <summary>
        /// Shows either the save or the open document dialog, starting in initialFolder's project
        /// or else in lastUsedPrjId_. It returns a local copy of the chosen document, fetched
        /// without checkout. Any dialog result other than 1 gives null, and a file picked for
        /// opening must exist locally after the fetch.
        /// </summary>
        public static string SelectFileDlg(IntPtr hWnd, string initialFolder, string title, bool isForSavingFile, string filePathName)
        {
            AssertUserLoggedIn();

            var prjId = Wrapper.GetProjectIdFromFilePath(initialFolder);
            if (prjId <= 0)
                prjId = lastUsedPrjId_;

            int nDocId = 0;
            if (isForSavingFile)
            {
                // filePathName is passed to the save dialog in this builder, together with its
                // current length.
                StringBuilder builder = new StringBuilder(filePathName);
                if (Wrapper.aaApi_SaveDocumentDlg(hWnd, title, 0, ref prjId, ref nDocId, builder, builder.Length) != 1)
                {
                    var lErrId = Wrapper.aaApi_GetLastErrorId();
                    var szErrMsg = Wrapper.aaApi_GetLastErrorMessage();
                    var szErrDetail = Wrapper.aaApi_GetLastErrorDetail();
                    return null;
                }
            }
            else
            {
                if (Wrapper.aaApi_SelectDocumentDlg(hWnd, title, 0, ref prjId, ref nDocId) != 1)
                {
                    var lErrId = Wrapper.aaApi_GetLastErrorId();
                    var szErrMsg = Wrapper.aaApi_GetLastErrorMessage();
                    var szErrDetail = Wrapper.aaApi_GetLastErrorDetail();
                    return null;
                }
            }

            if (prjId > 0)
                lastUsedPrjId_ = prjId;

            var localFile = FetchDocumentFromServer(prjId, nDocId);
            if (string.IsNullOrEmpty(localFile))
                return null;

            // A file chosen for saving need not exist yet.
            if (!isForSavingFile && !File.Exists(localFile))
                return null;

            return localFile;
        }

        /// <summary>
        /// Opens the multi-selection dialog and fetches each chosen document. Documents that cannot
        /// be fetched are left out, so the list can be shorter than the selection. Null comes back
        /// when the dialog does not return 1 or nothing is selected.
        /// </summary>
        public static IList<string> SelectFilesDlg(IntPtr hWnd, string initialFolder, string title)
        {
            AssertUserLoggedIn();

            Wrapper.AaDocItem[] docItems = null;

            var prjId = Wrapper.GetProjectIdFromFilePath(initialFolder);
            if (prjId <= 0)
                prjId = lastUsedPrjId_;

            int size = 0;
            docItems = null;

            if (Wrapper.aaApi_SelectMultipleDocumentsDlg(hWnd, title, prjId, 0, ref size, ref docItems) != 1)
            {
                var lErrId = Wrapper.aaApi_GetLastErrorId();
                var szErrMsg = Wrapper.aaApi_GetLastErrorMessage();
                var szErrDetail = Wrapper.aaApi_GetLastErrorDetail();
                return null;
            }

            if (size <= 0)
                return null;

            var selectedFilePathNames = new List<string>();

            for (int i = 0; i < size; ++i)
            {
                var docItem = docItems[i];
                var filePathName = FetchDocumentFromServer(docItem.lProjectId, docItem.lDocumentId);
                if (!string.IsNullOrEmpty(filePathName))
                    selectedFilePathNames.Add(filePathName);
            }

            return selectedFilePathNames;
        }

        static void LogLastError()
        {
            var err = Wrapper.aaApi_GetLastErrorId();
            var errMsg = Wrapper.aaApi_GetLastErrorMessage();
            var errDetail = Wrapper.aaApi_GetLastErrorDetail();
        }

        /// <summary>
        /// Copies the document to local storage without checking it out, using an empty write
        /// directory, and returns the path written into the 1024-character builder. If the fetch
        /// fails, the document's file name is read into the same builder instead, so a name can
        /// come back even though nothing was fetched. Null results only when both calls fail.
        /// </summary>
        static string FetchDocumentFromServer(int prjId, int docId)
        {
            StringBuilder builder = new StringBuilder(1024);

            var flags = Wrapper.FetchDocumentFlags.fedDontCheckOut;
            string writeDirPath = string.Empty;
            if (!Wrapper.aaApi_FetchDocumentFromServer(flags, prjId, docId, writeDirPath, builder, builder.Capacity))
            {
                var lErrId = Wrapper.aaApi_GetLastErrorId();
                var szErrMsg = Wrapper.aaApi_GetLastErrorMessage();
                var szErrDetail = Wrapper.aaApi_GetLastErrorDetail();

                if (!Wrapper.aaApi_GetDocumentFileName(prjId, docId, builder, builder.Capacity))
                {
                    var lErrId2 = Wrapper.aaApi_GetLastErrorId();
                    var szErrMsg2 = Wrapper.aaApi_GetLastErrorMessage();
                    var szErrDetail2 = Wrapper.aaApi_GetLastErrorDetail();
                    return null;
                }
            }

            return builder.ToString();
        }

        /// <summary>
        /// Returns true at once when a user id is current. Otherwise, unless the per-user disable
        /// preference is set, it shows the login dialog with an unknown data source and no preset
        /// values, and reports whether the dialog returned 1.
        /// </summary>
        static bool AssertUserLoggedIn()
        {
            if (Wrapper.aaApi_GetCurrentUserId() > 0)
                return true;

            if (ReadPreferenceBoolean("HKEY_CURRENT_USER\\Software\\Welvidor Oy\\BelviLix", "DisableBentleyProjectWiseIntegration", false, 0) != 0)
                return false;

            return Wrapper.aaApi_LoginDlg(Wrapper.DataSourceType.dstUnknown, null, 0, null, null, null) == 1;
        }
    }
}
