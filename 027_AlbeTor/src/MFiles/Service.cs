using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Windows;
using MFilesAPI;
using static System.Net.Mime.MediaTypeNames;

namespace AlbeTor.MFiles
{
    class Service
    {
        class SplitPathResult
        {
            public Vault Vault { get; set; } = null;
            public string RelativePath { get; set; } = null;
            public ValueListItem FolderObj { get; set; }        = null;
        }

        class GetObjectVersionResult
        {
            public Vault Vault { get; set; } = null;
            public ObjectVersion ObjectVersion { get; set; } = null;
        }



        public Service()
        {

        }



        public static bool CheckOutFile(string filePathName)
        {
            try
            {
                var result = GetObjectVersion(filePathName);
                if (result == null)
                    return false;
                // Success is judged from the returned version's checkout flag, not just from the
                // call returning. Any exception, including an unresolvable path, gives false.
                var objectVersion = result.Vault.ObjectOperations.CheckOut(result.ObjectVersion.ObjVer.ObjID);

                if (objectVersion == null)
                    return false;
                if (!objectVersion.ObjectCheckedOut)
                    return false;
                return true;
            }
            catch (System.Exception)
            {
                return false;
            }
        }



        public static bool CheckInFile(string filePathName)
        {
            try
            {
                var result = GetObjectVersion(filePathName);
                if (result == null)
                    return false;
                // Check-in uses the exact version found. Success requires the returned version to
                // be no longer checked out.
                var objectVersion = result.Vault.ObjectOperations.CheckIn(result.ObjectVersion.ObjVer);

                if (objectVersion == null)
                    return false;
                if (objectVersion.ObjectCheckedOut)
                    return false;
                return true;
            }
            catch (System.Exception)
            {
                return false;
            }
        }



        public class FileProperties
        {
            public enum CheckoutState
            {
                NotCheckedOut,
                CheckedOutByMe,
                CheckedOutByOther
            }

            public CheckoutState FileCheckoutState {  get; set; } = CheckoutState.NotCheckedOut;
            public string CheckedOutBy { get; set; } = String.Empty;
            public string DriveName { get; set; }
        }

        /// <summary>
        /// The this-user-on-this-computer test must come first. Otherwise a file checked out by the
        /// current user would be reported as checked out by someone else.
        /// </summary>
        private static FileProperties.CheckoutState GetFileCheckoutState(ObjectVersion objectVersion)
        {
            if (objectVersion.ObjectCheckedOutToThisUserOnThisComputer)
                return FileProperties.CheckoutState.CheckedOutByMe;
            else if (objectVersion.ObjectCheckedOut)
                return FileProperties.CheckoutState.CheckedOutByOther;
            else
                return FileProperties.CheckoutState.NotCheckedOut;
        }



        public static FileProperties.CheckoutState GetFileCheckoutState(string filePathName)
        {
            var result = GetObjectVersion(filePathName);
            // A path with no vault object reads as NotCheckedOut, the same as an unlocked vault
            // file.
            if (result == null)
                return FileProperties.CheckoutState.NotCheckedOut;
            return GetFileCheckoutState(result.ObjectVersion);
        }



        public static FileProperties? GetFileProperties(string filePathName)
        {
            var result = GetObjectVersion(filePathName);
            if (result == null)
                return null;
            var fileProps = new FileProperties();
            fileProps.FileCheckoutState = GetFileCheckoutState(result.ObjectVersion);
            // This replaces the String.Empty default with the user name reported by the vault.
            fileProps.CheckedOutBy = result.ObjectVersion.CheckedOutToUserName;
            fileProps.DriveName = result.Vault.Name;
            return fileProps;
        }



        public static string? GetDriveName(string filePathName)
        {
            var result = GetObjectVersion(filePathName);
            if (result == null)
                return null;
            return result.Vault.Name;
        }



        /// <summary>
        /// Find the first instance of any file with the given file name.
        /// Start at the speicified directory; if the file name is not found, try the parent directory, and so on until we reach the Drive letter directory.
        /// This helps us find the project files, since they are usually at the root of the M-Files vault or perhaps one or two directories down.
        /// </summary>
        /// <param name="startFilePathName">This startFilePathName is the origin point. We are looking for <paramref name="fileName"/> starthing from the directory where this file is stored.</param>
        /// <param name="fileName">Name of the file we are searching for.</param>
        /// <returns>The file's FilePath, or null if the file is not found.</returns>
        public static string? FindFileInSpecifiedOrUpperFolders(string startFilePathName, string fileName)
        {
            // The start path is mapped to its traditional-folder location before the walk, and an
            // unresolved path is used as given. The first file found wins, searching from the
            // start folder upward.
            var converted = ConvertFilePathName(startFilePathName, true, false);
            if (converted == null)
                return null;
            var dirName = System.IO.Path.GetDirectoryName(converted);
            if (String.IsNullOrEmpty(dirName))
                return null;
            while (true)
            {
                    var files = System.IO.Directory.GetFiles(dirName);
                    for (var i=0; i<files.Length; ++i)
                    {
                        var path = files[i];
                        // Names are compared by their file-system form and case-insensitively. The
                        // path returned is the one from the directory listing, not the converted
                        // one.
                        var testFilename = System.IO.Path.GetFileName(ConvertFilePathName(path, true, true));
                        if (testFilename.Equals(fileName, StringComparison.OrdinalIgnoreCase))
                            return path;
                    }
                    // At a root such as "Z:\" this yields null, which ends the walk after the root
                    // has been searched.
                    dirName = System.IO.Path.GetDirectoryName(dirName);
                if (String.IsNullOrEmpty(dirName))
                    break;
            }
            return null;
        }



        public static string? ConvertFilePathName(string filePathName, bool preferTraditionalFolderLocation, bool useFileSystemName)
        {
            // When finding the actual path, we might need to check whether the file is one of the multi files.
            // For example, for some file paths, users may be referring to the revit central model file, while other file paths
            // may be for references, which was also checked into M-Files.
            GetObjectVersionResult result = GetObjectVersion(filePathName);
            // Any path that cannot be resolved, or that has no matching file, comes back
            // unchanged, so callers never get null from this path.
            if (result == null)
                return filePathName;
            var objVer = result.ObjectVersion;
            if (objVer == null)
                return filePathName;
            var files = objVer.Files;
            if (files != null && files.Count > 0)
            {
                var foundFileName = System.IO.Path.GetFileName(filePathName);

                var fileOps = result.Vault.ObjectFileOperations;
                foreach (ObjectFile file in files)
                {
                    var fileId = file.ID;
                    var objId = objVer.ObjVer.ObjID;
                    string path = fileOps.GetPathInDefaultViewEx(objId, -1, fileId, -1, MFLatestSpecificBehavior.MFLatestSpecificBehaviorSpecific, preferTraditionalFolderLocation, false);

                    string nameUsedByFileSystem = file.GetNameForFileSystem();
                    // A file matches by its default-view name or by its file-system name. Both
                    // comparisons are case-sensitive.
                    if (foundFileName.Equals(System.IO.Path.GetFileName(path)) || foundFileName.Equals(nameUsedByFileSystem))
                    {
                        if (useFileSystemName)
                            path = System.IO.Path.Combine(System.IO.Path.GetDirectoryName(path), nameUsedByFileSystem);
                        return path;
                    }
                
                }
                return filePathName;
            }
            return filePathName;
        }



        public static System.DateTime LastModifiedUtc(string filePathName)
        {
            var result = GetObjectVersion(filePathName);
            // Returns default(DateTime) (year 1) when no object is found, which sorts before any
            // real time.
            if (result == null)
                return new DateTime();
            var objVer = result.ObjectVersion;
            if (objVer == null)
                return new DateTime();
            if (objVer.SingleFile == false)
            {
                // If multi-file object, get the specific file.
                try
                {
                    var files = objVer.Files;
                    var fileName = System.IO.Path.GetFileName(filePathName);
                    // In a multi-file object each file keeps its own write time. If this lookup
                    // fails or throws, the version's time is used instead.
                    var file = files.GetObjectFileByNameForFileSystem(fileName);
                    if (file is not null)
                    {
                        // Some objects require more than a second to save (e.g. a large Revit project).
                        // Microsoft says the resolution of an NTFS LastWriteTime is 100 nanoseconds at https://learn.microsoft.com/en-us/windows/win32/sysinfo/file-times.
                        var twoSecondAgo = file.LastWriteTimeUtc;
                        return twoSecondAgo;
                    }
                }
                catch (System.Exception)
                {

                }
            }

            // Single-file object, use the version.
            return objVer.LastModifiedUtc;

        }



        public static bool FileExists(string filePathName)
        {
            return (GetObjectVersion(filePathName) != null);
        }



        public static bool FilePathExists(string filePath)
        {
            var result = SplitPath(filePath, true);
            return (result?.FolderObj != null);
        }



        public static string CopyFileW(string src, string dst, bool dstIsFolder, bool failIfExists, bool createFolders)
        {
            var srcs = new List<String>();
            srcs.Add(src);
            var copiedFiles = CopyFiles(srcs, dst, dstIsFolder, failIfExists, createFolders);
            // Returns null unless exactly one path came back, including when a failure returned
            // null.
            if ((copiedFiles != null) && (copiedFiles.Count == 1))
                return copiedFiles[0];
            return null;
        }



        public static List<string>? CopyFiles(List<string> srcs, string dst, bool dstIsFolder, bool failIfExists, bool createFolders)
        {
            // An empty source list returns null before any vault access.
            if (srcs.Count <= 0)
                return null;

            // Name: dst (we will discard )
            // Workflow: Content type based on that used by the first src file., might not matter, since we are setting Source files in constructor, so they will all be the workflow selected by the first file (if we are calling this for CopyFileW). [See CreateNewObjectExInternal_2].
            // Class: Unspecified
            // If any sub folder does not exist, create it.
            string dstFolderPath;
            string dstFileName;
            if (dstIsFolder)
            {
                dstFolderPath = dst;
                // With a folder destination, the first source file gives the object's title. For
                // "C:\x\plan.rvt" the title is "plan".
                dstFileName = srcs[0];
            }
            else
            {
                dstFolderPath = System.IO.Path.GetDirectoryName(dst);
                dstFileName = dst;
            }

            var objFileName = System.IO.Path.GetFileNameWithoutExtension(System.IO.Path.GetFileName(dstFileName));

            var folderResult = SplitPath(dstFolderPath, true);
            if (folderResult == null)
                return null;
            // The destination folder must already exist as a traditional folder. This method never
            // creates it, even when createFolders is set.
            if (folderResult.FolderObj == null)
                return null;

            // The author of the file will be the current user, by default.

            // Choose a class because some of these are mandatory. People may need to select the other desired properties later.
            var propertyValues = new PropertyValuesClass();

            // StandardClassUnspecified = 1,
            var classPropertyValue = new PropertyValueClass();
            classPropertyValue.PropertyDef = (int)MFBuiltInPropertyDef.MFBuiltInPropertyDefClass;
            // The class lookup is set because, as noted above, some class properties are
            // mandatory.
            classPropertyValue.TypedValue.SetValue(MFDataType.MFDatatypeLookup, 1);
            propertyValues.Add(-1, classPropertyValue);

            var titlePropertyValue = new PropertyValueClass();
            titlePropertyValue.PropertyDef = (int)MFBuiltInPropertyDef.MFBuiltInPropertyDefNameOrTitle;
            titlePropertyValue.TypedValue.SetValue(MFDataType.MFDatatypeText, objFileName);
            propertyValues.Add(-1, titlePropertyValue);

            var folderPropertyValue = new PropertyValueClass();
            folderPropertyValue.PropertyDef = (int)MFBuiltInPropertyDef.MFBuiltInPropertyDefTraditionalFolder;
            // This places the new object in the destination traditional folder.
            folderPropertyValue.TypedValue.SetValue(MFDataType.MFDatatypeLookup, folderResult.FolderObj.ID);
            propertyValues.Add(-1, folderPropertyValue);

            var objSrcFiles = new SourceObjectFilesClass();
            foreach (string src in srcs)
            {
                var objSrcFile = new SourceObjectFileClass();
                objSrcFile.SourceFilePath = src;
                // Notice that when copying multiple source files directly into a folder with a single operation M-Files will ignore
                // the titles provided in the parameter and instead use the original file names as the titles.
                string objSrcFileName;
                if (dstIsFolder)
                    objSrcFileName = src;
                else
                    objSrcFileName = dst;

                objSrcFile.Title = System.IO.Path.GetFileNameWithoutExtension(objSrcFileName);
                {
                    string dstFile;
                    // With several sources, each file keeps its own extension, even when the
                    // destination is a single file path.
                    if (dstIsFolder || srcs.Count > 1)
                        dstFile = src;
                    else
                        dstFile = dst;
                    var extension = System.IO.Path.GetExtension(dstFile);
                    // If you have any user selected extensions that do not have the value list name after the initial dot metadata granalization process has defined
                    // the actual object file extension based on the value lists, you will see the error "The ObjectFile extension can be set only once": use  extension.Substring(1);
                    objSrcFile.Extension = String.IsNullOrEmpty(extension) ? String.Empty : extension.Substring(1);
                }

                objSrcFiles.Add(-1, objSrcFile);
            }

            // Only one object version (with multiple files only if this is a multi-file object) with the default author, but should be a single revision!
            bool singleFile = (objSrcFiles.Count == 1);
            // singleFile (so if false, then allowMultiObjectCreation is false); currentWorkflowDefinition is null [untested]; requestedRevision is "new object revision"
            var objectResult = folderResult.Vault.ObjectOperations.CreateNewObjectEx((int)MFBuiltInObjectType.MFBuiltInObjectTypeDocument, propertyValues, objSrcFiles, singleFile, true /* checkIn */);

            if (objectResult == null)
                return null;

            /////////////////////
            // Get the pathnames of the newly created file(s)
            // If this is a single file version, want me to return a single file.
            var copiedFiles = new List<String>();
            foreach (ObjectFile copiedFile in objectResult.VersionData.Files)
            {
                // The paths returned are default-view paths for every file of the new version,
                // read in the vault's file order.
                var dstFileName2 = folderResult.Vault.ObjectFileOperations.GetPathInDefaultViewEx(objectResult.VersionData.ObjVer.ObjID, -1, copiedFile.ID, -1, MFLatestSpecificBehavior.MFLatestSpecificBehaviorSpecific, false, false);
                copiedFiles.Add(dstFileName2);
            }
            return copiedFiles;
        }



        public static string CreateDirectoryW(string filePath)
        {
            var result = SplitPath(filePath);
            Vault? vault = result?.Vault;    // Assume all folders are on the same vault.
            if (vault == null)
                return null;

            // Build a file path that lists all of the directories we need to create.
            ValueListItem? folderObj = null;
            var foldersToCreate = new Stack<string>();

            // Try creating parents more than once, to handle the case where the parent folder "ABC" exists but the child "ABC 001" does not.
            // The SplitPath function only searches for the parent folder one time; we need it to create the child in this case.
            var folderPath = filePath;
            // Walks upward until an existing traditional folder is found, pushing each missing
            // name. For "Z:\V\a\b\c" where only "a" exists, the stack holds c, then b on top.
            while (!String.IsNullOrEmpty(folderPath))
            {
                var result2 = SplitPath(folderPath, true);
                folderObj = result2?.FolderObj;
                if (folderObj != null)
                    break;

                foldersToCreate.Push(System.IO.Path.GetFileName(folderPath));
                folderPath = System.IO.Path.GetDirectoryName(folderPath);
            }

            // If no ancestor resolves, nothing is created and null is returned.
            if (folderObj == null)
                return null;

            // The full path already exists, so it is returned without any change.
            if (foldersToCreate.Count <= 0)
                return filePath;


            // Our foldersToCreate stack has the folder we want to create last in the stack, since we pushed it last.
            foreach(var f in foldersToCreate)
            {
                // Iterating the stack yields the folders from the outermost missing one down to the innermost,
                // so nothing needs to be popped.
                var folderName = f;

                // Look for an existing traditional folder with the specified name right away, in case, e.g., someone calls CreateDirectoryW but M-Files is already searching for the folder.
                var subFolderObj = GetSubFolderObj(vault, folderObj, folderName);
                // A folder that now exists is reused, so repeated or concurrent calls do not
                // create duplicates at this level.
                if (subFolderObj != null)
                {
                    // We got a subfolder, so need to keep checking until we create all the parents we need.
                    // We use, e.g., c as our parent folder, and create the folder for "d," then move to folder d and create "e" inside of d.
                    folderObj = subFolderObj;
                    continue;
                }

                // Else, create the subfolder.
                var newFolderObj = CreateTraditionalFolder(vault, folderObj, folderName);
                // One failed creation stops the walk. Any folders already created stay in the
                // vault.
                if (newFolderObj == null)
                    return null;
                folderObj = newFolderObj;

            }
            return filePath;
        }



        /// <summary>
        /// We store one M-Files client application per thread.
        /// C# code can be re-entrant if the M-Files form has a modal dialog box open.
        /// </summary>
        private static Dictionary<uint, MFilesClientApplication> threadAppDict_ = null;
        private static readonly object threadAppLock_ = new object();
        private static MFilesClientApplication? GetClientApp()
        {
            MFilesClientApplication? mfilesApp = null;
            lock (threadAppLock_)
            {
                if (threadAppDict_ == null)
                    threadAppDict_ = new Dictionary<uint, MFilesClientApplication>();
                uint threadId = AlbeTor.Module1.GetCurrentThreadId();
                mfilesApp = null;
                // One client application is kept per native thread ID and reused on later calls
                // from that thread. Calls made on different threads never share an instance.
                if (!threadAppDict_.TryGetValue(threadId, out mfilesApp))
                {
                    mfilesApp = new MFilesClientApplicationClass();
                    threadAppDict_.Add(threadId, mfilesApp);
                }
            }
            return mfilesApp;
        }



        /// <summary>
        /// Find the highest folder (closest to the root) on M-Files that has the outermost directory's name.
        /// Then, break the remainder after this folder into a list of subfolders.
        /// Confirm that all of these subfolders exist not.
        /// This gives us the object for path relative to M-Files that absolutely exist.
        /// </summary>
        private static SplitPathResult? SplitPath(string filePath, bool getFolderObj = false)
        {
            MFilesClientApplication? mfilesApp = GetClientApp();
            if (mfilesApp == null)
                return null;

            // Example of filePath: "Z:\Traditional Folders\Other\Filename.ext"

            // Look for drive letter. e.g. "Z:\\"
            var drivePath = mfilesApp.GetDriveLetter() + ":\\";
            // Matching the client's drive root (for example "Z:\") is case-insensitive. Any path
            // on another drive returns null before a vault connection is attempted.
            if (!filePath.StartsWith(drivePath, StringComparison.OrdinalIgnoreCase))
                return null;

            // Determine which vault.
            var vaultNameStart = filePath.IndexOf('\\');
            if (vaultNameStart < 0)
                return null;
            vaultNameStart += 1;
            var vaultNameEnd = filePath.IndexOf('\\', vaultNameStart);
            if (vaultNameEnd < 0)
                return null;
            vaultNameEnd += 1;
            var vaultName = filePath.Substring(vaultNameStart, (vaultNameEnd - vaultNameStart - 1));
            var vaultConnection = mfilesApp.GetVaultConnection(vaultName);
            // Later calls read folders and objects through this bound vault, so a null bind ends
            // the lookup.
            var vault = vaultConnection.BindToVault(IntPtr.Zero, false, true);
            if (vault == null)
                return null;

            var relativePath = filePath.Substring(vaultNameEnd);


            ValueListItem? folderObj = null;
            if (getFolderObj)
            {
                // Keep searching down from the root folder, for traditional folders with a name that matches the relative path.
                var traditionalFolderType = vault.ValueListOperations.GetBuiltInValueList(MFBuiltInValueList.MFBuiltInValueListTraditionalFolders);
                if (traditionalFolderType == null)
                    return null;
                var traditionalFolderItems = vault.ValueListItemOperations.GetValueListItems(traditionalFolderType.ID);
                if (traditionalFolderItems == null)
                    return null;

                // Traditional folders are matched from the root, which has parent ID 0. Each
                // segment must be a child of the previous match, so "A\B" finds only a B whose
                // parent is that A.
                const int rootFolderParentId = 0;
                int folderParentId = rootFolderParentId;
                // Every segment is treated as a folder, including a trailing file name or an empty
                // segment. A path with no parent folder to resolve therefore fails here.
                var traditionalFolderDirs = relativePath.Split('\\');
                for (int i = 0; i<traditionalFolderDirs.Length; ++i)
                {
                    var dirName = traditionalFolderDirs[i];
                    folderObj = FindFolder(traditionalFolderItems, dirName, folderParentId);
                    // One missing segment fails the whole path. No partial folder is returned, and
                    // CreateDirectoryW relies on this by retrying with shorter paths.
                    if (folderObj == null)
                    {
                        return null;
                    }
                    folderParentId = folderObj.ID;
                }
            }

            var result = new SplitPathResult();
            result.Vault = vault;
            result.RelativePath = relativePath;
            result.FolderObj = folderObj;
            return result;
        }



        private static Vault? GetVault(string filePath)
        {
            var result = SplitPath(filePath);
            return result?.Vault;
        }



        private static GetObjectVersionResult? GetObjectVersion(string filePathName)
        {
            var mfilesApp = GetClientApp();
            if (mfilesApp == null)
                return null;

            // First, see if the file exists on the file system, so that we can find the corresponding M-Files object that is checked out on the file system.
            // See if the file is an M-Files object (e.g. because M-Files is configured to expose a certain kind of file in the native file system).
            try
            {
                // A path the client can map directly (for example a checked-out file on the drive)
                // is resolved here. Any exception is swallowed so the vault search below still
                // runs.
                var objectVersionAndProperties = mfilesApp.FindObjectVersionAndProperties(filePathName);
                if (objectVersionAndProperties != null)
                {
                    var result = new GetObjectVersionResult();
                    result.Vault = objectVersionAndProperties.Vault;
                    result.ObjectVersion = objectVersionAndProperties.VersionData;
                    return result;
                }
            }
            catch (System.Exception)
            {

            }

            // If the file still is mot found, it might not exist on the file system at all (e.g. if the file is checked-in to M-Files).
            // In this case, use the SplitPath function that queries the M-Files Vault that has not yet been directly mounted as a drive on the file system.
            var relativePath = System.IO.Path.GetDirectoryName(filePathName);
            // Only the parent folder is resolved to a traditional folder. The file name itself is
            // matched against the search results below.
            var result2 = SplitPath(relativePath, true);
            if (result2 == null)
                return null;
            SearchConditions searchConds = new SearchConditionsClass();

            // Since the parent folder seems to be guaranteed to parse correctly when provided in SplitPath, we will filter by Traditional Folder directory name first, which will speed up performance.
            var propExpr = new ExpressionClass();
            propExpr.SetPropertyValueExpression((int)MFBuiltInPropertyDef.MFBuiltInPropertyDefTraditionalFolder, MFParentChildBehavior.MFParentChildBehaviorNone, null);
            var propVal = new TypedValueClass();
            propVal.SetValue(MFDataType.MFDatatypeLookup, result2.FolderObj.ID);
            var searchCond = new SearchConditionClass();
            searchCond.ConditionType = MFConditionType.MFConditionTypeEqual;
            searchCond.Set(propExpr, MFConditionType.MFConditionTypeEqual, propVal);
            searchConds.Add(-1, searchCond);

            // Skip deleted objects
            propExpr = new ExpressionClass();
            propExpr.SetStatusValueExpression(MFStatusType.MFStatusTypeDeleted, null);
            propVal = new TypedValueClass();
            propVal.SetValue(MFDataType.MFDatatypeBoolean, false);
            searchCond = new SearchConditionClass();
            searchCond.ConditionType = MFConditionType.MFConditionTypeEqual;
            searchCond.Set(propExpr, MFConditionType.MFConditionTypeEqual, propVal);
            searchConds.Add(-1, searchCond);

            // Results are limited to non-deleted objects whose traditional folder is exactly that
            // parent. Objects in subfolders are excluded because no parent-child expansion is
            // requested.
            var searchResults = result2.Vault.ObjectSearchOperations.SearchForObjectsByConditions(searchConds, MFSearchFlags.MFSearchFlagNone, false);

            var fileName = System.IO.Path.GetFileName(filePathName);
            foreach (ObjectVersion objVer in searchResults)
            {
                string checkFileName = String.Empty;
                // Single-file objects are compared by the object's file-system name. Multi-file
                // objects are compared by the file inside them with the requested name.
                if (objVer.SingleFile)
                    checkFileName = objVer.GetNameForFileSystem(false);
                else
                {
                    try
                    {
                        var file = objVer.Files.GetObjectFileByNameForFileSystem(fileName);
                        if (file != null)
                            checkFileName = file.GetNameForFileSystem();
                    }
                    catch (System.Exception)
                    {

                    }
                }
                // The comparison is case-insensitive, and the first matching object wins.
                if (checkFileName.Equals(fileName, StringComparison.OrdinalIgnoreCase))
                {
                    var result = new GetObjectVersionResult();
                    // The vault is resolved again from the same folder path, so this is the vault
                    // that was searched.
                    result.Vault = SplitPath(relativePath)?.Vault;    // The Vault is the same that we originally called here.
                    result.ObjectVersion = objVer;
                    return result;
                }
            }
            return null;
        }



        private static ValueListItem? FindFolder(ValueListItems traditionalFolderItems, string name, int parentFolderId)
        {
            foreach (ValueListItem item in traditionalFolderItems)
            {
                // Only direct children of the given parent are considered. The name match is
                // case-sensitive, and the first item found is returned.
                if (item.ParentID != parentFolderId)
                    continue;
                if (item.Name.Equals(name))
                    return item;
            }
            return null;
        }



        private static ValueListItem? GetFolderObj(string filePath)
        {
            var result = SplitPath(filePath, true);
            return result?.FolderObj;
        }



        private static ValueListItem? GetSubFolderObj(Vault vault, ValueListItem folderObj, string subFolderName)
        {
            var traditionalFolderType = vault.ValueListOperations.GetBuiltInValueList(MFBuiltInValueList.MFBuiltInValueListTraditionalFolders);
            if (traditionalFolderType == null)
                return null;
            var traditionalFolderItems = vault.ValueListItemOperations.GetValueListItems(traditionalFolderType.ID);
            if (traditionalFolderItems == null)
                return null;
            else
                return FindFolder(traditionalFolderItems, subFolderName, folderObj.ID);
        }



        private static ValueListItem? CreateTraditionalFolder(Vault vault, ValueListItem parentFolder, string newFolderName)
        {
            var mfilesApp = GetClientApp();
            if (mfilesApp == null)
                return null;

            var newFolderItem = new ValueListItemClass();
            newFolderItem.Name = newFolderName;
            newFolderItem.HasParent = true;
            // HasParent and ParentID link the new folder under its parent, which is what
            // FindFolder uses to locate it later.
            newFolderItem.ParentID = parentFolder.ID;   // Once we create the object, this is how we retrieve the children of the parent.

            var traditionalFolderType = vault.ValueListOperations.GetBuiltInValueList(MFBuiltInValueList.MFBuiltInValueListTraditionalFolders);
            if (traditionalFolderType == null)
                return null;
            // Update new item with the response. i.e. The returned item, because it has been updated with the auto-generated values, e.g. the unique ID.
            return vault.ValueListItemOperations.AddValueListItem(traditionalFolderType.ID, newFolderItem);
        }
    }
}
