/*
 * Resolves paths on the M-Files client drive to vault objects and runs document operations on
 * them: check-out, check-in, state and timestamp queries, copying local files into the vault and
 * creating folders. Most public methods call GetObjectVersion, which first asks the client
 * application to resolve the path and otherwise searches the parent traditional folder for a
 * non-deleted object with a matching file-system name. Folder work goes through SplitPath, which
 * reads the vault name from the first segment after the drive and walks the remaining segments
 * through the traditional-folder value list. Each OS thread gets its own client application
 * object, cached in a static dictionary under a lock. Many failures come back as null, false or
 * default values rather than exceptions.
 */
using System;
using System.Runtime.InteropServices;
using System.Collections.Generic;
using System.IO;
using System.Collections;

using MFilesAPI;


// M-Files connector
namespace AlbeTor.MFiles
{
	// ==================================================================================================
	internal class Service
	{
		/// <summary>
		/// The constructor does nothing; every other member of Service is static.
		/// </summary>
		public Service()
		{
		}
		// ==================================================================================================
		[return: MarshalAs(UnmanagedType.U1)]
		public static bool CheckOutFile(string filePathName)
		{
			// Any exception, including one raised when the object is already checked out
			// elsewhere, becomes false, so callers cannot tell a refused check-out from a path
			// that did not resolve.
			try {
				GetObjectVersionResult objVerResult = GetObjectVersion(filePathName);
				if (objVerResult == null) {
					return false;
				}
				ObjectVersion objVer = objVerResult.ObjectVersion;
				// CheckOut is given the object ID, not a specific version, unlike CheckIn below.
				ObjectVersion objVerOut = objVerResult.Vault.ObjectOperations.CheckOut(
					objVer.ObjVer.ObjID);
				if (objVerOut == null) {
					return false;
				}
				// Success is judged by the returned version, not by the call merely completing.
				if (!objVerOut.ObjectCheckedOut) {
					return false;
				}
				return true;
			}
			catch (System.Exception) {
				return false;
			}
		}
		// ==================================================================================================
		[return: MarshalAs(UnmanagedType.U1)]
		public static bool CheckInFile(string filePathName)
		{
			try {
				GetObjectVersionResult docResult = GetObjectVersion(filePathName);
				if (docResult == null) {
					return false;
				}
				ObjectVersion objVer = docResult.ObjectVersion;
				// CheckIn takes the full version identifier of the version found by path.
				ObjectVersion objVerIn = docResult.Vault.ObjectOperations.CheckIn(objVer.ObjVer);
				if (objVerIn == null) {
					return false;
				}
				// A version that still reports being checked out counts as failure.
				if (objVerIn.ObjectCheckedOut) {
					return false;
				}
				return true;
			}
			catch (System.Exception) {
				return false;
			}
		}
		// ==================================================================================================
		private static FileProperties.CheckoutState GetFileCheckoutState(ObjectVersion objectVersion)
		{
			// This test runs first, so a check-out by the current user on this computer wins. A
			// check-out by the same user on another computer falls to the next test and reports
			// CheckedOutByOther.
			if (objectVersion.ObjectCheckedOutToThisUserOnThisComputer) {
				return FileProperties.CheckoutState.CheckedOutByMe;
			}
			else {
				return objectVersion.ObjectCheckedOut ? FileProperties.CheckoutState.CheckedOutByOther : FileProperties.CheckoutState.NotCheckedOut;
			}
		}
		// ==================================================================================================
		public static FileProperties.CheckoutState GetFileCheckoutState(string filePathName)
		{
			GetObjectVersionResult objectVersionResult = GetObjectVersion(filePathName);
			// A path that does not resolve reports NotCheckedOut, so a missing file looks the same
			// as an available one.
			if (objectVersionResult == null) {
				return FileProperties.CheckoutState.NotCheckedOut;
			}
			return GetFileCheckoutState(objectVersionResult.ObjectVersion);
		}
		// ==================================================================================================
		public static FileProperties GetFileProperties(string filePathName)
		{
			// Returns null for an unresolved path. Otherwise DriveName holds the vault name, the
			// same value GetDriveName returns.
			GetObjectVersionResult objectVersionResult = GetObjectVersion(filePathName);
			if (objectVersionResult == null) {
				return null;
			}
			FileProperties res = new FileProperties();
			res.FileCheckoutState = GetFileCheckoutState(objectVersionResult.ObjectVersion);
			res.CheckedOutBy = objectVersionResult.ObjectVersion.CheckedOutToUserName;
			res.DriveName = objectVersionResult.Vault.Name;
			return res;
		}
		// ==================================================================================================
		// ==================================================================================================
		public static string GetDriveName(string filePathName)
		{
			GetObjectVersionResult objectVersionResult = GetObjectVersion(filePathName);
			if (objectVersionResult == null) {
				return null;
			}
			return objectVersionResult.Vault.Name;
		}
		// ==================================================================================================
		public static string FindFileInSpecifiedOrUpperFolders(string startFilePathName, string fileName)
		{
			// The start path is converted with preferTraditionalFolderLocation true, so the search
			// runs through the traditional folder structure. The directory of that converted path
			// is searched first, then each parent until GetParentDirectory gives an empty value.
			// Example: a start of M:\V\A\B\x.doc searches M:\V\A\B, then M:\V\A, and so on upward.
			string startFolder = ConvertFilePathName(startFilePathName, true, false);
			if (startFolder == null) {
				return null;
			}
			string pathFolder = Module1.GetDirectoryNameOrNull(startFolder);
			if (!string.IsNullOrEmpty(pathFolder)) {
				string[] fileNames;
				string res;
				while (true) {
					fileNames = Directory.GetFiles(pathFolder);
					for (int i = 0; i < fileNames.Length; i++) {
						res = fileNames[i];
						// Each candidate is compared by its converted file-system name, ignoring
						// case, but the unconverted path from Directory.GetFiles is what gets
						// returned.
						if (Path.GetFileName(ConvertFilePathName(res, true, true)).Equals(fileName, StringComparison.OrdinalIgnoreCase)) {
							return res;
						}
					}
					//
					pathFolder = Module1.GetParentDirectory(pathFolder);
					if (string.IsNullOrEmpty(pathFolder)) {
						break;
					}
				}
			}
			return null;
		}
		// ==================================================================================================
		public static string ConvertFilePathName(string filePathName, [MarshalAs(UnmanagedType.U1)] bool preferTraditionalFolderLocation, [MarshalAs(UnmanagedType.U1)] bool useFileSystemName)
		{
			// Produces the default-view path of the file that the given path names. An unresolved
			// path comes back unchanged.
			GetObjectVersionResult objectVersionResult = GetObjectVersion(filePathName);
			if (objectVersionResult == null) {
				return filePathName;
			}
			ObjectVersion objVer = objectVersionResult.ObjectVersion;
			if ((objVer != null) && (objVer.Files != null)) {
				if (((objVer.Files).Count > 0)) {
					string fileName = Path.GetFileName(filePathName);
					foreach (ObjectFile item in objVer.Files) {
						int fileVerID = item.ID;
						ObjID objid = objVer.ObjVer.ObjID;
						// The default-view path is computed for every file of the object and then
						// tested. With several files, this costs one vault call per file until a
						// match is found.
						string pathInDefaultView = objectVersionResult.Vault.ObjectFileOperations.GetPathInDefaultViewEx(objid, -1, fileVerID, -1, MFLatestSpecificBehavior.MFLatestSpecificBehaviorNormal, preferTraditionalFolderLocation, false);
						string strLongFilePath = item.GetNameForFileSystem();
						// This is an ordinal, case-sensitive comparison, unlike the
						// case-insensitive matching used in FindFileInSpecifiedOrUpperFolders and
						// GetObjectVersion.
						if (fileName.Equals(Path.GetFileName(pathInDefaultView)) || fileName.Equals(strLongFilePath)) {
							if (useFileSystemName) {
								// Keeps the directory of the default-view path and swaps its file
								// name for the file-system name.
								pathInDefaultView = Path.Combine(Path.GetDirectoryName(pathInDefaultView), strLongFilePath);
							}
							return pathInDefaultView;
						}
					}
				}
			}
			// When no file matches, the input is returned as is, so callers cannot tell a
			// conversion from a no-op.
			return filePathName;
		}
		// ==================================================================================================
		public static DateTime LastModifiedUtc(string filePathName)
		{
			// An unresolved path gives default(DateTime) rather than an error.
			GetObjectVersionResult objectVersionResult = GetObjectVersion(filePathName);
			if (objectVersionResult == null) {
				return default(DateTime);
			}
			ObjectVersion objVer = objectVersionResult.ObjectVersion;
			if (objVer == null) {
				return default(DateTime);
			}
			// Only multi-file objects look up the file named by the path and use its own write
			// time. Lookup errors are swallowed and fall back to the object's timestamp, which
			// single-file objects always use.
			if (!objVer.SingleFile) {
				try {
					ObjectFiles objectFiles = objVer.Files;
					string fileName = Path.GetFileName(filePathName);
					ObjectFile objectFile = objectFiles.GetObjectFileByNameForFileSystem(fileName);
					if (objectFile != null) {
						return objectFile.LastWriteTimeUtc;
					}
				}
				catch (System.Exception) {
				}
			}
			return objVer.LastModifiedUtc;
		}
		// ==================================================================================================
		[return: MarshalAs(UnmanagedType.U1)]
		public static bool FileExists(string filePathName)
		{
			// The file exists when GetObjectVersion resolves it, either directly or through the
			// folder search.
			GetObjectVersionResult objVerResult = GetObjectVersion(filePathName);
			return objVerResult != null;
		}
		// ==================================================================================================
		[return: MarshalAs(UnmanagedType.U1)]
		public static bool FilePathExists(string filePath)
		{
			// True only when every segment after the vault name matches a traditional folder. A
			// trailing backslash adds an empty segment that must also match a folder name.
			SplitPathResult splitPathRes = SplitPath(filePath, true);
			ValueListItem folderObj = ((splitPathRes == null) ? null : splitPathRes.FolderObj);
			return folderObj != null;
		}
		// ==================================================================================================
		public static string CopyFileW(string src, string dst, [MarshalAs(UnmanagedType.U1)] bool dstIsFolder, [MarshalAs(UnmanagedType.U1)] bool failIfExists,
			[MarshalAs(UnmanagedType.U1)] bool createFolders)
		{
			// Returns the new path only when the created object holds exactly one file.
			List<string> lst = new List<string>();
			lst.Add(src);
			List<string> srcs = CopyFiles(lst, dst, dstIsFolder, failIfExists, createFolders);
			if (srcs != null && srcs.Count == 1) {
				return srcs[0];
			}
			else
				return null;
		}
		// ==================================================================================================
		public static List<string> CopyFiles(List<string> srcs, string dst, [MarshalAs(UnmanagedType.U1)] bool dstIsFolder, [MarshalAs(UnmanagedType.U1)] bool failIfExists,
			[MarshalAs(UnmanagedType.U1)] bool createFolders)
		{
			// All sources become files of one new object. An empty list gives null.
			if (srcs.Count <= 0) {
				return null;
			}
			string strDstFlName, path;
			// With dstIsFolder, dst is the target folder and the first source supplies the title.
			// Otherwise dst's directory is the folder and dst itself names the object. Example:
			// dst M:\V\Docs\b.doc gives folder M:\V\Docs and title b.
			if (dstIsFolder) {
				path = dst;
				strDstFlName = srcs[0];
			}
			else {
				path = Module1.GetDirectoryNameOrNull(dst);
				strDstFlName = dst;
			}
			string title = Path.GetFileNameWithoutExtension(Path.GetFileName(strDstFlName));
			// The target folder must already exist as a traditional folder; nothing is created
			// here.
			SplitPathResult splitPathRes = SplitPath(path, true);
			if (splitPathRes == null) {
				return null;
			}
			else if (splitPathRes.FolderObj == null) {
				return null;
			}
			// The new object gets three properties: its class, its name or title taken from the
			// computed title, and a parent-folder lookup pointing at the resolved traditional
			// folder.
			PropertyValuesClass properties = new PropertyValuesClass();

			PropertyValueClass objectType = new PropertyValueClass();
			objectType.PropertyDef = (int)MFBuiltInPropertyDef.MFBuiltInPropertyDefClass;
			objectType.TypedValue.SetValue(MFDataType.MFDatatypeLookup, (ValueType)1);
			properties.Add(-1, objectType);

			PropertyValueClass nameOrTitle = new PropertyValueClass();
			nameOrTitle.PropertyDef = (int)MFBuiltInPropertyDef.MFBuiltInPropertyDefNameOrTitle;
			nameOrTitle.TypedValue.SetValue(MFDataType.MFDatatypeText, title);
			properties.Add(-1, nameOrTitle);

			PropertyValueClass parentFolder = new PropertyValueClass();
			parentFolder.PropertyDef = (int)MFBuiltInPropertyDef.MFBuiltInPropertyDefParentFolder;
			parentFolder.TypedValue.SetValue(MFDataType.MFDatatypeLookup, (ValueType)splitPathRes.FolderObj.ID);
			properties.Add(-1, parentFolder);

			SourceObjectFiles sourceFiles = new SourceObjectFilesClass();
			foreach (string src in srcs) {
				SourceObjectFile sourceFile = new SourceObjectFileClass();
				sourceFile.SourceFilePath = src;
				// With dstIsFolder false, every file takes its title from dst, so several sources
				// all get the same title.
				sourceFile.Title = Path.GetFileNameWithoutExtension(dstIsFolder ? src : dst);
				// The extension comes from dst only for a single source copied to a named
				// destination. For example, a.txt copied to M:\V\Docs\b.doc is stored as doc,
				// while several sources keep their own extensions.
				string strPth = dstIsFolder || srcs.Count > 1 ? src : dst;
				string extension = Path.GetExtension(strPth);
				// Substring(1) drops the leading dot; a path with no extension gives an empty
				// extension.
				sourceFile.Extension = extension.Length > 0 ? extension.Substring(1) : string.Empty;
				sourceFiles.Add(-1, sourceFile);
			}
			// The new object is made single-file only when exactly one source was given, and it is
			// created with the check-in argument set.
			ObjectVersionAndProperties objVers = splitPathRes.Vault.ObjectOperations.CreateNewObjectEx(0, properties, sourceFiles, sourceFiles.Count == 1, true, null);
			if (objVers == null) {
				return null;
			}
			List<string> outPaths = new List<string>();
			// One default-view path is returned for each file of the new version.
			// preferTraditionalFolderLocation is false here, so the path may not lie under the
			// traditional folder that was used.
			foreach (var objFile in objVers.VersionData.Files) {
				ObjectFile objectFile = (ObjectFile)objFile;
				string outPath = splitPathRes.Vault.ObjectFileOperations.GetPathInDefaultViewEx(objVers.VersionData.ObjVer.ObjID, -1, objectFile.ID, -1, MFLatestSpecificBehavior.MFLatestSpecificBehaviorNormal, false, false);
				outPaths.Add(outPath);
			}
			return outPaths;
		}
		// ==================================================================================================
		public static string CreateDirectoryW(string filePath)
		{
			// The path must at least name a reachable vault, or null is returned.
			Vault vault = SplitPath(filePath, false)?.Vault;
			if (vault == null) {
				return null;
			}
			ValueListItem lastFolderObj = null;
			Stack stack = new Stack();
			string subPath = filePath;
			// Walks upward from the full path until a segment chain resolves to an existing
			// traditional folder, pushing each missing folder name. Example: if M:\V\A exists and
			// M:\V\A\B\C is requested, C and then B are pushed.
			if (!string.IsNullOrEmpty(filePath)) {
				while (true) {
					lastFolderObj = SplitPath(subPath, true)?.FolderObj;
					if (lastFolderObj != null) {
						break;
					}
					stack.Push(Path.GetFileName(subPath));
					subPath = Module1.GetParentDirectory(subPath);
					if (string.IsNullOrEmpty(subPath)) {
						break;
					}
				}
			}
			// At least one existing traditional folder must be found on the path; otherwise
			// nothing is created.
			if (lastFolderObj == null) {
				return null;
			}
			// An already existing folder returns the path without any change.
			if (stack.Count <= 0) {
				return filePath;
			}
			// A Stack enumerates the most recently pushed name first, so folders are created
			// top-down and each parent exists before its child. An existing child found by
			// GetSubFolderObj is reused instead of created again.
			foreach (string newFolder in stack) {
				ValueListItem subFolderObj = GetSubFolderObj(vault, lastFolderObj, newFolder);
				if (subFolderObj != null) {
					lastFolderObj = subFolderObj;
					continue;
				}
				lastFolderObj = CreateTraditionalFolder(vault, lastFolderObj, newFolder);
				// A failed creation returns null, and any folders already created stay in place.
				if (lastFolderObj == null) {
					return null;
				}
			}
			return filePath;
		}
		// ==================================================================================================
		private static MFilesClientApplication GetClientApp()
		{
			// Creates one client application per OS thread id, lazily and under threadAppLock_. No
			// member of this class removes an entry from the dictionary.
			MFilesClientApplication clientApp = null;
			lock (threadAppLock_) {
				if (threadAppDict_ == null) {
					threadAppDict_ = new Dictionary<uint, MFilesClientApplication>();
				}
				uint threadId = Module1.GetCurrentThreadId();
				clientApp = null;
				if (!threadAppDict_.TryGetValue(threadId, out clientApp)) {
					clientApp = new MFilesClientApplicationClass();
					threadAppDict_.Add(threadId, clientApp);
				}
			}
			return clientApp;
		}
		// ==================================================================================================
		private class SplitPathResult
		{
			/// <summary>
			/// Holds the vault named by the first path segment, the remainder of the path after it,
			/// and the deepest resolved folder. The folder is null when no folder lookup was
			/// requested.
			/// </summary>
			private Vault mvault;
			private string mrelativePath;
			private ValueListItem mfolderObj;
			//
			public SplitPathResult()
			{
				mvault = null;
				mrelativePath = null;
				mfolderObj = null;
			}
			public Vault Vault
			{
				get { return mvault; }
				set { mvault = value; }
			}
			public string RelativePath
			{
				get { return mrelativePath; }
				set { mrelativePath = value; }
			}
			public ValueListItem FolderObj
			{
				get { return mfolderObj; }
				set { mfolderObj = value; }
			}
		}

		// ==================================================================================================
		private static SplitPathResult SplitPath(string filePath, [MarshalAs(UnmanagedType.U1)] bool getFolderObj)
		{
			// Example with client drive letter M: M:\Sales\A\B gives vault name Sales and relative
			// path A\B. Folder lookup then needs A under the root and B under A.
			MFilesClientApplication clientApp = GetClientApp();
			if (clientApp == null) {
				return null;
			}
			string drLetter = clientApp.GetDriveLetter() + ":\\";
			// The drive prefix is matched ignoring case; a path on any other drive yields null.
			if (!filePath.StartsWith(drLetter, StringComparison.OrdinalIgnoreCase)) {
				return null;
			}
			int firstBackSlash = filePath.IndexOf('\\');
			if (firstBackSlash < 0) {
				return null;
			}
			int firstSubPathStart = firstBackSlash + 1;
			int firstSubPathEnd = filePath.IndexOf('\\', firstSubPathStart);
			// A path made of only the drive and vault name, with no backslash after the vault
			// name, yields null.
			if (firstSubPathEnd < 0) {
				return null;
			}
			++firstSubPathEnd;
			// The vault name is the text between the first and second backslashes; firstSubPathEnd
			// was advanced past the second one, hence the minus one.
			string strVltName = filePath.Substring(firstSubPathStart, firstSubPathEnd - firstSubPathStart - 1);
			Vault vlt = clientApp.GetVaultConnection(strVltName).BindToVault(IntPtr.Zero, false, true);
			if (vlt == null) {
				return null;
			}
			string relativePath = filePath.Substring(firstSubPathEnd);
			ValueListItem folderObj = null;
			if (getFolderObj) {
				ObjType traditionalFolderType = vlt.ValueListOperations.GetBuiltInValueList(MFBuiltInValueList.MFBuiltInValueListTraditionalFolders);
				if (traditionalFolderType == null) {
					return null;
				}
				// Every traditional-folder item is loaded once, and each path segment is searched
				// in memory.
				ValueListItems traditionalFolderItems = vlt.ValueListItemOperations.GetValueListItems(traditionalFolderType.ID, false);
				if (traditionalFolderItems == null) {
					return null;
				}
				char[] delimiters = { '\\' };
				// Lookup starts from parent id 0 for folders at the top level of the vault.
				int parentId = 0;
				string[] subFolderNames = relativePath.Split(delimiters);
				foreach (string subFolderName in subFolderNames) {
					folderObj = FindFolder(traditionalFolderItems, subFolderName, parentId);
					if (folderObj != null) {
						parentId = folderObj.ID;
						continue;
					}
					// Any unmatched segment fails the whole lookup; no partial result is returned.
					// As a result, FolderObj is non-null whenever a folder lookup succeeds.
					return null;
				}
			}
			SplitPathResult res = new SplitPathResult();
			res.Vault = vlt;
			res.RelativePath = relativePath;
			res.FolderObj = folderObj;
			return res;
		}
		// ==================================================================================================
		private static Vault GetVault(string filePath)
		{
			// Binds the vault only, with no folder walk.
			return SplitPath(filePath, false)?.Vault;
		}
		// ==================================================================================================
		private class GetObjectVersionResult
		{
			/// <summary>
			/// Pairs the vault with the object version that was found, since the vault is needed
			/// for follow-up operations.
			/// </summary>
			Vault mvault;
			ObjectVersion mobjVer;
			//
			public GetObjectVersionResult()
			{
				mvault = null;
				mobjVer = null;
			}
			public Vault Vault
			{
				get { return mvault; }
				set { mvault = value; }
			}
			public ObjectVersion ObjectVersion
			{
				get { return mobjVer; }
				set { mobjVer = value; }
			}
		}
		// ==================================================================================================
		private static GetObjectVersionResult GetObjectVersion(string filePathName)
		{
			// Resolution has two stages. The client application's direct lookup comes first, and
			// any exception from it is swallowed so that the folder search can run instead.
			ObjectVersion objVer = null;
			ObjectVersionAndProperties objVerAndProps = null;

			GetObjectVersionResult res = null;

			MFilesClientApplication mfca = GetClientApp();
			if (mfca == null) {
				return null;
			}
			try {
				objVerAndProps = mfca.FindObjectVersionAndProperties(filePathName, false);
				if (objVerAndProps != null) {
					res = new GetObjectVersionResult();
					res.Vault = objVerAndProps.Vault;
					res.ObjectVersion = objVerAndProps.VersionData;
					return res;
				}
			}
			catch (System.Exception) {
			}


			string folder = Module1.GetDirectoryNameOrNull(filePathName);
			// The parent directory must resolve as a traditional folder, or the file is reported
			// as missing.
			SplitPathResult splitPathRes = SplitPath(folder, true);
			if (splitPathRes == null) {
				return null;
			}
			SearchConditions condsFold = new SearchConditionsClass();
			Expression exprFold = new ExpressionClass();
			exprFold.SetPropertyValueExpression((int)MFBuiltInPropertyDef.MFBuiltInPropertyDefParentFolder, MFParentChildBehavior.MFParentChildBehaviorNone, null);
			TypedValue tvFold = new TypedValueClass();
			tvFold.SetValue(MFDataType.MFDatatypeLookup, (ValueType)splitPathRes.FolderObj.ID);
			SearchCondition condFold = new SearchConditionClass();
			condFold.ConditionType = MFConditionType.MFConditionEqual;
			condFold.Set(exprFold, MFConditionType.MFConditionEqual, tvFold);
			// Both conditions are added to one SearchConditions collection and must hold together:
			// the parent folder equals the resolved folder, and the object is not deleted.
			condsFold.Add(condsFold.Count, condFold);

			Expression exprStatus = new ExpressionClass();
			exprStatus.SetStatusValueExpression(MFStatusType.MFStatusTypeDeleted, null);
			TypedValue tvFalse = new TypedValueClass();
			tvFalse.SetValue(MFDataType.MFDatatypeBoolean, false);
			SearchCondition condNotDeleted = new SearchConditionClass();
			condNotDeleted.ConditionType = MFConditionType.MFConditionEqual;
			condNotDeleted.Set(exprStatus, MFConditionType.MFConditionEqual, tvFalse);
			condsFold.Add(condsFold.Count, condNotDeleted);
			//
			ObjectSearchResults srchRes = splitPathRes.Vault.ObjectSearchOperations.SearchForObjectsByConditions(condsFold, MFSearchFlags.MFSearchFlagNone, false);
			string fileNameToFind = Path.GetFileName(filePathName);
			// The first result whose name matches wins; the order is whatever the search returns.
			foreach (var searchItem in srchRes) {
				objVer = (ObjectVersion)searchItem;
				string flNm = string.Empty;
				// Single-file objects are compared by the object's file-system name. Multi-file
				// objects are compared by the name of the file found under the searched name.
				if (objVer.SingleFile) {
					flNm = objVer.GetNameForFileSystem(false);
				}
				else {
					try {
						ObjectFile objFile = objVer.Files.GetObjectFileByNameForFileSystem(fileNameToFind);
						if (objFile != null) {
							flNm = objFile.GetNameForFileSystem();
						}
					}
					catch (System.Exception) {
					}
				}
				// If the multi-file lookup failed, flNm stays empty and cannot equal the file name
				// being looked for.
				if (flNm.Equals(fileNameToFind, StringComparison.OrdinalIgnoreCase)) {
					res = new GetObjectVersionResult();
					// The vault is bound again from the folder path, without a folder walk, for
					// the result.
					SplitPathResult splitPath = SplitPath(folder, false);
					res.Vault = splitPath != null ? splitPath.Vault : null;
					res.ObjectVersion = objVer;
					return res;
				}
			}
			return null;
		}
		// ==================================================================================================
		private static ValueListItem FindFolder(ValueListItems traditionalFolderItems, string name, int parentFolderId)
		{
			// A linear scan that filters by parent id and then compares names exactly and
			// case-sensitively. With duplicate names under one parent, the first item wins.
			foreach (ValueListItem item in traditionalFolderItems) {
				if (item.ParentID != parentFolderId) {
					continue;
				}
				if (item.Name.Equals(name)) {
					return item;
				}
			}
			return null;
		}
		// ==================================================================================================
		private static ValueListItem GetFolderObj(string filePath)
		{
			SplitPathResult splitRes = SplitPath(filePath, true);
			return splitRes != null ? splitRes.FolderObj : null;
		}
		// ==================================================================================================
		private static ValueListItem GetSubFolderObj(Vault vault, ValueListItem folderObj, string subFolderName)
		{
			// Reloads the whole traditional-folder list on every call, so CreateDirectoryW pays
			// this cost once per missing segment.
			ObjType traditionalFolderType = vault.ValueListOperations.GetBuiltInValueList(MFBuiltInValueList.MFBuiltInValueListTraditionalFolders);
			if (traditionalFolderType == null) {
				return null;
			}
			ValueListItems traditionalFolderItems = vault.ValueListItemOperations.GetValueListItems(traditionalFolderType.ID, false);
			if (traditionalFolderItems == null) {
				return null;
			}
			return FindFolder(traditionalFolderItems, subFolderName, folderObj.ID);
		}
		// ==================================================================================================
		private static ValueListItem CreateTraditionalFolder(Vault vault, ValueListItem parentFolder, string newFolderName)
		{
			MFilesClientApplication mApp = GetClientApp();
			if (mApp == null) {
				return null;
			}
			// The new folder is a value list item whose parent is the given folder. The returned
			// item becomes the parent for the next segment in CreateDirectoryW.
			ValueListItemClass newItem = new ValueListItemClass();
			newItem.Name = newFolderName;
			newItem.HasParent = true;
			newItem.ParentID = parentFolder.ID;
			ObjType traditionalFolderType = vault.ValueListOperations.GetBuiltInValueList(MFBuiltInValueList.MFBuiltInValueListTraditionalFolders);
			if (traditionalFolderType == null) {
				return null;
			}
			return vault.ValueListItemOperations.AddValueListItem(traditionalFolderType.ID, newItem, false);
		}
		// ==================================================================================================
		private static Dictionary<uint, MFilesClientApplication> threadAppDict_ = null;
		private static readonly object threadAppLock_ = new object();
		// ==================================================================================================
		public class FileProperties
		{
			/// <summary>
			/// The three states are mutually exclusive, as chosen by the private
			/// GetFileCheckoutState.
			/// </summary>
			public enum CheckoutState
			{
				/// <summary> file is not checked out </summary>
				NotCheckedOut,
				/// <summary>file is checked out by us</summary>
				CheckedOutByMe,
				/// <summary> file is checked out by someone else </summary>
				CheckedOutByOther,
			}
			private CheckoutState eFileCheckoutState;
			private string mCheckedOutBy;
			private string mDriveName;
			//
			public FileProperties()
			{
				// By default a file is not checked out and CheckedOutBy is empty; DriveName stays
				// null until it is set.
				eFileCheckoutState = CheckoutState.NotCheckedOut;
				string str = string.Empty;
				mCheckedOutBy = str;
			}
			public CheckoutState FileCheckoutState
			{
				get { return eFileCheckoutState; }
				set { eFileCheckoutState = value; }
			}
			//
			public string CheckedOutBy
			{
				get { return mCheckedOutBy; }
				set { mCheckedOutBy = value; }
			}
			public string DriveName
			{
				get { return mDriveName; }
				set { mDriveName = value; }
			}
		}
	}
}
