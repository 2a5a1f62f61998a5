// Stand-in for the M-Files client API (MFilesAPI): the client application and vaults. The folder named by MFILES_VAULTS holds one folder per vault; its sub-folders are the traditional folders and its files the documents, seen under the drive letter MFILES_DRIVE (default M) as "M:\Vault\Folder\file". Check-outs are kept in this process.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace MFilesAPI
{
    public class MFilesClientApplication
    {
        public string GetDriveLetter()
        {
            var drive = Environment.GetEnvironmentVariable("MFILES_DRIVE");
            return string.IsNullOrEmpty(drive) ? "M" : drive;
        }

        public VaultConnection GetVaultConnection(string vaultName)
        {
            return new VaultConnection(vaultName);
        }

        /// <summary>Finds the document shown at a path of the M-Files drive, or null.</summary>
        public ObjectVersionAndProperties FindObjectVersionAndProperties(string path, bool updateFromServer)
        {
            var prefix = GetDriveLetter() + ":\\";
            if (!path.StartsWith(prefix, StringComparison.OrdinalIgnoreCase))
                throw new ArgumentException("Not on the M-Files drive: " + path);
            var parts = path.Substring(prefix.Length).Split('\\');
            if (parts.Length < 2)
                return null;
            var vault = Vault.Open(parts[0]);
            var doc = vault?.FindDocument(string.Join("\\", parts.Skip(1)));
            return doc == null ? null : new ObjectVersionAndProperties { Vault = vault, VersionData = vault.Version(doc) };
        }
    }

    public class MFilesClientApplicationClass : MFilesClientApplication { }

    public class VaultConnection
    {
        readonly string name_;
        internal VaultConnection(string name) { name_ = name; }
        public Vault BindToVault(IntPtr parentWindow, bool canLogIn, bool returnNullIfCancelledByUser)
        {
            // parentWindow, canLogIn and returnNullIfCancelledByUser are ignored: no log-in dialog
            // is shown and null is never returned; an unknown vault throws instead.
            return Vault.Open(name_) ?? throw new InvalidOperationException("No such vault: " + name_);
        }
    }

    public class Vault
    {
        internal class Document
        {
            public int ID;
            public int FolderID;
            public string Title;
            public List<string> FileNames = new List<string>();
            public string CheckedOutBy;
        }

        static readonly Dictionary<string, Vault> vaults_ = new Dictionary<string, Vault>();

        internal readonly string Root;
        readonly object sync_ = new object();
        readonly List<ValueListItem> folders_ = new List<ValueListItem>();
        readonly List<Document> documents_ = new List<Document>();

        Vault(string name, string root)
        {
            Name = name;
            Root = root;
            ObjectOperations = new VaultObjectOperations(this);
            ObjectFileOperations = new VaultObjectFileOperations(this);
            ValueListOperations = new VaultValueListOperations();
            ValueListItemOperations = new VaultValueListItemOperations(this);
            ObjectSearchOperations = new VaultObjectSearchOperations(this);
        }

        public string Name { get; }
        public VaultObjectOperations ObjectOperations { get; }
        public VaultObjectFileOperations ObjectFileOperations { get; }
        public VaultValueListOperations ValueListOperations { get; }
        public VaultValueListItemOperations ValueListItemOperations { get; }
        public VaultObjectSearchOperations ObjectSearchOperations { get; }

        internal static Vault Open(string name)
        {
            var vaults = Environment.GetEnvironmentVariable("MFILES_VAULTS");
            if (string.IsNullOrEmpty(vaults) || string.IsNullOrEmpty(name))
                return null;
            var root = Path.GetFullPath(Path.Combine(vaults, name));
            if (!Directory.Exists(root))
                return null;
            lock (vaults_)
            {
                if (!vaults_.TryGetValue(root, out var vault))
                    vaults_[root] = vault = new Vault(name, root);
                vault.Refresh();
                return vault;
            }
        }

        /// <summary>Adds the folders and files found on disk that the vault does not know yet.</summary>
        internal void Refresh()
        {
            lock (sync_)
                Scan(Root, 0);
        }

        void Scan(string dir, int folderId)
        {
            foreach (var sub in Directory.GetDirectories(dir).OrderBy(d => d, StringComparer.Ordinal))
            {
                var name = Path.GetFileName(sub);
                var folder = folders_.FirstOrDefault(f => f.ParentID == folderId && f.Name == name);
                if (folder == null)
                    folders_.Add(folder = new ValueListItem { ID = folders_.Count + 1, Name = name, HasParent = folderId != 0, ParentID = folderId });
                Scan(sub, folder.ID);
            }
            if (folderId == 0)
                return;
            foreach (var file in Directory.GetFiles(dir).OrderBy(f => f, StringComparer.Ordinal))
            {
                var name = Path.GetFileName(file);
                if (!documents_.Any(d => d.FolderID == folderId && d.FileNames.Contains(name)))
                    documents_.Add(new Document { ID = documents_.Count + 1, FolderID = folderId, Title = Path.GetFileNameWithoutExtension(name), FileNames = { name } });
            }
        }

        internal List<ValueListItem> Folders { get { lock (sync_) return folders_.ToList(); } }

        internal string FolderPath(int folderId, char separator)
        {
            var names = new List<string>();
            lock (sync_)
            {
                for (var f = folders_.FirstOrDefault(x => x.ID == folderId); f != null; f = folders_.FirstOrDefault(x => x.ID == f.ParentID))
                    names.Insert(0, f.Name);
            }
            return string.Join(separator.ToString(), names);
        }

        internal Document FindDocument(string relativePath)
        {
            var parts = relativePath.Split('\\');
            int parent = 0;
            lock (sync_)
            {
                foreach (var part in parts.Take(parts.Length - 1))
                {
                    var folder = folders_.FirstOrDefault(f => f.ParentID == parent && f.Name == part);
                    if (folder == null)
                        return null;
                    parent = folder.ID;
                }
                var name = parts.Last();
                return documents_.FirstOrDefault(d => d.FolderID == parent && d.FileNames.Any(n => string.Equals(n, name, StringComparison.OrdinalIgnoreCase)));
            }
        }

        internal Document Get(int id)
        {
            lock (sync_)
                return documents_.FirstOrDefault(d => d.ID == id) ?? throw new InvalidOperationException("No such object: " + id);
        }

        internal List<Document> InFolder(int folderId)
        {
            lock (sync_)
                return documents_.Where(d => d.FolderID == folderId).ToList();
        }

        internal string DiskPath(Document doc, string fileName) => Path.Combine(Root, FolderPath(doc.FolderID, Path.DirectorySeparatorChar), fileName);

        internal ObjectVersion Version(Document doc)
        {
            var files = doc.FileNames.Select(n => new ObjectFile { ID = doc.ID * 100 + doc.FileNames.IndexOf(n), Name = n, DiskPath = DiskPath(doc, n) }).ToList();
            // Version is always -1 and no check-in ever adds a version, unlike M-Files, where each
            // object version carries its own number.
            return new ObjectVersion
            {
                ObjVer = new ObjVer { ObjID = new ObjID { Type = 0, ID = doc.ID }, Version = -1 },
                Files = new ObjectFiles(files),
                CheckedOutToUserName = doc.CheckedOutBy,
                LastModifiedUtc = files.Max(f => f.LastWriteTimeUtc),
                Title = doc.Title
            };
        }

        internal ObjectVersion Create(int folderId, string title, IEnumerable<SourceObjectFile> sources)
        {
            var doc = new Document { FolderID = folderId, Title = title };
            foreach (var source in sources)
            {
                var name = source.Title + "." + source.Extension;
                var target = DiskPath(doc, name);
                if (File.Exists(target))
                    throw new IOException("An object with this name already exists: " + name);
                File.Copy(source.SourceFilePath, target);
                doc.FileNames.Add(name);
            }
            lock (sync_)
            {
                doc.ID = documents_.Count + 1;
                documents_.Add(doc);
            }
            return Version(doc);
        }

        internal ValueListItem AddFolder(ValueListItem item)
        {
            lock (sync_)
            {
                if (item.HasParent && !folders_.Any(f => f.ID == item.ParentID))
                    throw new InvalidOperationException("No such folder: " + item.ParentID);
                var parentId = item.HasParent ? item.ParentID : 0;
                Directory.CreateDirectory(Path.Combine(Root, FolderPath(parentId, Path.DirectorySeparatorChar), item.Name));
                var folder = new ValueListItem { ID = folders_.Count + 1, Name = item.Name, HasParent = item.HasParent, ParentID = parentId };
                folders_.Add(folder);
                return folder;
            }
        }
    }

    public class VaultObjectOperations
    {
        readonly Vault vault_;
        internal VaultObjectOperations(Vault vault) { vault_ = vault; }

        public ObjectVersion CheckOut(ObjID objID)
        {
            var doc = vault_.Get(objID.ID);
            if (!string.IsNullOrEmpty(doc.CheckedOutBy) && doc.CheckedOutBy != Environment.UserName)
                throw new InvalidOperationException("The object is checked out to " + doc.CheckedOutBy);
            doc.CheckedOutBy = Environment.UserName;
            return vault_.Version(doc);
        }

        public ObjectVersion CheckIn(ObjVer objVer)
        {
            var doc = vault_.Get(objVer.ObjID.ID);
            if (doc.CheckedOutBy != Environment.UserName)
                throw new InvalidOperationException("The object is not checked out to you.");
            doc.CheckedOutBy = null;
            return vault_.Version(doc);
        }

        /// <summary>
        /// objectType, checkIn and accessControlList are ignored, so the new document is always
        /// stored checked in, whereas M-Files leaves it checked out when checkIn is false.
        /// </summary>
        public ObjectVersionAndProperties CreateNewObjectEx(int objectType, PropertyValuesClass properties, SourceObjectFiles sourceFiles,
            bool singleFile, bool checkIn, object accessControlList)
        {
            var parent = properties.SearchForProperty((int)MFBuiltInPropertyDef.MFBuiltInPropertyDefParentFolder);
            var title = properties.SearchForProperty((int)MFBuiltInPropertyDef.MFBuiltInPropertyDefNameOrTitle);
            if (parent == null || title == null)
                throw new ArgumentException("The folder and title properties are required.");
            if (singleFile && sourceFiles.Count != 1)
                throw new ArgumentException("A single-file document takes exactly one file.");
            var folderId = Convert.ToInt32(parent.TypedValue.Value);
            if (!vault_.Folders.Any(f => f.ID == folderId))
                throw new ArgumentException("No such folder: " + folderId);
            var version = vault_.Create(folderId, (string)title.TypedValue.Value, sourceFiles);
            return new ObjectVersionAndProperties { Vault = vault_, VersionData = version };
        }
    }

    public class VaultObjectFileOperations
    {
        readonly Vault vault_;
        internal VaultObjectFileOperations(Vault vault) { vault_ = vault; }

        public string GetPathInDefaultViewEx(ObjID objID, int version, int fileID, int fileVersion, MFLatestSpecificBehavior behavior,
            bool preferTraditionalFolderLocation, bool updateFromServer)
        {
            // Only the traditional-folder path is returned: version, fileVersion, behavior,
            // preferTraditionalFolderLocation and updateFromServer are ignored, whereas M-Files
            // honours them when choosing the path.
            var doc = vault_.Get(objID.ID);
            var name = doc.FileNames[fileID % 100];
            return new MFilesClientApplication().GetDriveLetter() + ":\\" + vault_.Name + "\\" + vault_.FolderPath(doc.FolderID, '\\') + "\\" + name;
        }
    }

    public class VaultValueListOperations
    {
        public ObjType GetBuiltInValueList(MFBuiltInValueList valueList) => new ObjType { ID = (int)valueList };
    }

    public class VaultValueListItemOperations
    {
        readonly Vault vault_;
        internal VaultValueListItemOperations(Vault vault) { vault_ = vault; }

        public ValueListItems GetValueListItems(int valueList, bool updateFromServer)
        {
            vault_.Refresh();
            // Any value list other than traditional folders gives an empty list here, while
            // M-Files returns that list's items.
            return new ValueListItems(valueList == (int)MFBuiltInValueList.MFBuiltInValueListTraditionalFolders ? vault_.Folders : new List<ValueListItem>());
        }

        public ValueListItem AddValueListItem(int valueList, ValueListItem item, bool administrative)
        {
            if (valueList != (int)MFBuiltInValueList.MFBuiltInValueListTraditionalFolders)
                throw new ArgumentException("Only traditional folders can be added here.");
            return vault_.AddFolder(item);
        }
    }

    public class VaultObjectSearchOperations
    {
        readonly Vault vault_;
        internal VaultObjectSearchOperations(Vault vault) { vault_ = vault; }

        /// <summary>Answers "parent folder equals" conditions; documents are never deleted here.</summary>
        public ObjectSearchResults SearchForObjectsByConditions(SearchConditions conditions, MFSearchFlags flags, bool sortResults)
        {
            vault_.Refresh();
            IEnumerable<Vault.Document> found = null;
            // Only parent-folder and deleted-status conditions filter; a condition on any other
            // property, the condition type, flags and sortResults are ignored, whereas M-Files
            // applies every condition.
            foreach (var condition in conditions)
            {
                if (condition.Expression.PropertyDef == (int)MFBuiltInPropertyDef.MFBuiltInPropertyDefParentFolder)
                {
                    var inFolder = vault_.InFolder(Convert.ToInt32(condition.TypedValue.Value));
                    found = found == null ? inFolder : found.Intersect(inFolder);
                }
                else if (condition.Expression.StatusType == MFStatusType.MFStatusTypeDeleted && Equals(condition.TypedValue.Value, true))
                    found = Enumerable.Empty<Vault.Document>();
            }
            return new ObjectSearchResults((found ?? Enumerable.Empty<Vault.Document>()).Select(vault_.Version));
        }
    }
}
