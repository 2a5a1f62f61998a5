// Stand-in for the ProjectWise wrapper (MagiBPWWrapper.Wrapper over dmawin.dll): the datasource is the folder named by PROJECTWISE_DATASOURCE (each folder a project, each file a document), local copies go to PROJECTWISE_WORKDIR; check-outs and ids are kept in this process; dialogs cannot be shown and answer as cancelled.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;

namespace MagiBPWWrapper
{
    public static class Wrapper
    {
        public enum DataSourceType { BPW }
        public enum DocumentCreationFlag { DCF_NoDialog }
        public enum DocumentProperty { DMSCheckedOutByUserIndex, DMSFileFullPath, DMSModificationDate }
        public enum DocumentType { LocalFile }
        public enum FetchDocumentFlags { FD_NoManager }
        public enum ProjectProperty { DMPropVaultId, DMPropParentId, DMPropCatalogId }

        public struct AaDocItem
        {
            public int lProjectId;
            public int lDocumentId;
        }

        class Document
        {
            public int ProjectId;
            public int Id;
            public string Name;
            public Guid Guid;
            public int CheckedOutBy;
        }

        static readonly object sync_ = new object();
        static readonly List<string> projects_ = new List<string> { null };   // id -> path relative to the datasource
        static readonly List<Document> documents_ = new List<Document> { null };
        static int currentUserId_;
        static int selectedProject_;
        static List<Document> selectedDocuments_ = new List<Document>();
        static int lastErrorId_;
        static string lastErrorMessage_ = string.Empty;
        static string lastErrorDetail_ = string.Empty;

        static string DataSource => Environment.GetEnvironmentVariable("PROJECTWISE_DATASOURCE");
        static string WorkDir => Environment.GetEnvironmentVariable("PROJECTWISE_WORKDIR");

        // ---- session ----

        public static int aaApi_LoginDlg(DataSourceType type, string dataSource, int flags, string user, string password, string schema)
        {
            // The dataSource, user and password arguments are ignored and no dialog is shown:
            // login succeeds as user 1 whenever both environment folders are set. ProjectWise's
            // login dialog instead authenticates the given user against the named datasource.
            if (string.IsNullOrEmpty(DataSource) || !Directory.Exists(DataSource) || string.IsNullOrEmpty(WorkDir))
                return Fail(58001, "No datasource", "PROJECTWISE_DATASOURCE and PROJECTWISE_WORKDIR must name the datasource and working folders.", 0);
            currentUserId_ = 1;
            return 1;
        }

        public static int aaApi_GetCurrentUserId() => currentUserId_;

        public static string GetUserName(int userId) => userId == 1 ? Environment.UserName : string.Empty;

        public static string aaApi_GetWorkingDirectory() => WorkDir == null ? string.Empty : Path.GetFullPath(WorkDir);

        public static int aaApi_GetLastErrorId() { var id = lastErrorId_; lastErrorId_ = 0; return id; }
        public static string aaApi_GetLastErrorMessage() => lastErrorMessage_;
        public static string aaApi_GetLastErrorDetail() => lastErrorDetail_;

        // ---- projects ----

        public static int GetProjectIdFromFilePath(string filePath)
        {
            var rel = RelativeToWorkDir(filePath);
            if (rel == null || rel.Length == 0 || !Directory.Exists(Path.Combine(DataSource, rel)))
                return Fail(50002, "Project not found", filePath, 0);
            return ProjectId(rel);
        }

        public static int GetProjectIdFromFilePathName(string filePathName) => GetProjectIdFromFilePath(Path.GetDirectoryName(filePathName));

        public static string GetProjectFilePath(int projectId)
        {
            var rel = ProjectPath(projectId);
            return rel == null ? null : Path.Combine(aaApi_GetWorkingDirectory(), rel);
        }

        public static int GetChildProjectId(int parentProjectId, string name)
        {
            var rel = ProjectPath(parentProjectId);
            if (rel == null || !Directory.Exists(Path.Combine(DataSource, rel, name)))
                return 0;
            return ProjectId(Path.Combine(rel, name));
        }

        public static int aaApi_SelectProject(int projectId)
        {
            if (ProjectPath(projectId) == null)
                return Fail(50002, "Project not found", projectId.ToString(), 0);
            selectedProject_ = projectId;
            return 1;
        }

        public static int aaApi_GetProjectNumericProperty(ProjectProperty property, int index)
        {
            var rel = ProjectPath(selectedProject_);
            if (rel == null)
                return 0;
            switch (property)
            {
                case ProjectProperty.DMPropParentId:
                    var parent = Path.GetDirectoryName(rel);
                    return string.IsNullOrEmpty(parent) ? 0 : ProjectId(parent);
                default:
                    // one storage area and one catalog in this datasource
                    return 1;
            }
        }

        /// <summary>
        /// Only the parent id and the name are used here. Storage, manager, type, workflow,
        /// workspace profile, component class and description are ignored, whereas ProjectWise
        /// records them on the new project.
        /// </summary>
        public static bool aaApi_CreateProject(ref int projectId, int parentProjectId, int storageId, int managerId, int projectType,
            int workflowId, int workspaceProfileId, int componentClassId, string name, string description)
        {
            var parent = ProjectPath(parentProjectId);
            if (parent == null || string.IsNullOrEmpty(name) || name.IndexOfAny(Path.GetInvalidFileNameChars()) >= 0)
                return Fail(50003, "Cannot create project", name, false);
            var rel = Path.Combine(parent, name);
            Directory.CreateDirectory(Path.Combine(DataSource, rel));
            Directory.CreateDirectory(Path.Combine(aaApi_GetWorkingDirectory(), rel));
            projectId = ProjectId(rel);
            return true;
        }

        // ---- documents ----

        public static Guid GetFirstGuidFromFileName(string filePathName)
        {
            var doc = FindDocument(filePathName);
            if (doc == null)
                return Fail(50004, "Document not found", filePathName, Guid.Empty);
            return doc.Guid;
        }

        public static bool GetIdsFromGuidString(string guid, ref int projectId, ref int documentId)
        {
            var doc = ByGuid(Guid.Parse(guid));
            if (doc == null)
                return Fail(50004, "Document not found", guid, false);
            projectId = doc.ProjectId;
            documentId = doc.Id;
            return true;
        }

        public static string GetDocumentNamePath(Guid guid)
        {
            var doc = ByGuid(guid);
            return doc == null ? null : Path.Combine(ProjectPath(doc.ProjectId), doc.Name);
        }

        public static string GetDocumentFileName(ref Guid guid)
        {
            var doc = ByGuid(guid);
            return doc == null ? null : LocalPath(doc);
        }

        public static bool aaApi_GetDocumentFileName(int projectId, int documentId, StringBuilder fileName, int capacity)
        {
            var doc = ById(projectId, documentId);
            if (doc == null)
                return Fail(50004, "Document not found", documentId.ToString(), false);
            fileName.Clear().Append(LocalPath(doc));
            return true;
        }

        public static bool aaApi_IsDocumentCheckedOut(int projectId, int documentId) => ById(projectId, documentId)?.CheckedOutBy > 0;

        public static bool aaApi_IsDocumentCheckedOutToMe(int projectId, int documentId, ref bool checkedOutToMe)
        {
            var doc = ById(projectId, documentId);
            if (doc == null)
                return Fail(50004, "Document not found", documentId.ToString(), false);
            checkedOutToMe = currentUserId_ > 0 && doc.CheckedOutBy == currentUserId_;
            return true;
        }

        public static bool aaApi_GUIDCheckOutDocument(ref Guid guid, string workingFolder, StringBuilder workingFile, int capacity)
        {
            var doc = ByGuid(guid);
            if (doc == null || currentUserId_ <= 0)
                return Fail(50004, "Document not found", guid.ToString(), false);
            if (doc.CheckedOutBy > 0 && doc.CheckedOutBy != currentUserId_)
                return Fail(50010, "Document is checked out by another user", doc.Name, false);
            var local = CopyOut(doc, workingFolder);
            doc.CheckedOutBy = currentUserId_;
            workingFile.Clear().Append(local);
            return true;
        }

        public static bool aaApi_GUIDCheckInDocument(ref Guid guid)
        {
            var doc = ByGuid(guid);
            if (doc == null)
                return Fail(50004, "Document not found", guid.ToString(), false);
            if (doc.CheckedOutBy != currentUserId_ || currentUserId_ <= 0)
                return Fail(50011, "Document is not checked out to you", doc.Name, false);
            File.Copy(LocalPath(doc), ServerPath(doc), true);
            doc.CheckedOutBy = 0;
            return true;
        }

        public static bool aaApi_GUIDIsDocumentCopyUpToDate(ref Guid guid)
        {
            var doc = ByGuid(guid);
            if (doc == null || !File.Exists(LocalPath(doc)))
                return false;
            return File.ReadAllBytes(LocalPath(doc)).AsSpan().SequenceEqual(File.ReadAllBytes(ServerPath(doc)));
        }

        public static bool aaApi_FetchDocumentFromServer(FetchDocumentFlags flags, int projectId, int documentId, string workingFolder, StringBuilder fileName, int capacity)
        {
            var doc = ById(projectId, documentId);
            if (doc == null)
                return Fail(50004, "Document not found", documentId.ToString(), false);
            if (doc.CheckedOutBy == currentUserId_ && currentUserId_ > 0)
                return Fail(50012, "Document is checked out; the local copy is in use", doc.Name, false);
            fileName.Clear().Append(CopyOut(doc, workingFolder));
            return true;
        }

        /// <summary>
        /// Only projectId, sourceFile and fileName are used, and the document is filed under
        /// fileName. The storage, application, name, description, version and leave-out arguments
        /// are ignored, and attributeId is left unchanged, whereas ProjectWise records these on the
        /// new document.
        /// </summary>
        public static bool aaApi_CreateDocument(ref int documentId, int projectId, int storageId, int fileType, DocumentType itemType,
            int applicationId, int departmentId, int workspaceProfileId, string sourceFile, string fileName, string name,
            string description, string version, bool leaveOut, DocumentCreationFlag flags, StringBuilder workingFile, int capacity, ref int attributeId)
        {
            var rel = ProjectPath(projectId);
            if (rel == null || !File.Exists(sourceFile))
                return Fail(50005, "Cannot create document", fileName, false);
            var server = Path.Combine(DataSource, rel, fileName);
            if (File.Exists(server))
                return Fail(50006, "Document exists", fileName, false);
            File.Copy(sourceFile, server);
            var doc = FindDocument(Path.Combine(aaApi_GetWorkingDirectory(), rel, fileName));
            documentId = doc.Id;
            workingFile.Clear().Append(LocalPath(doc));
            return true;
        }

        public static int aaApi_GUIDSelectDocument(ref Guid guid)
        {
            var doc = ByGuid(guid);
            selectedDocuments_ = doc == null ? new List<Document>() : new List<Document> { doc };
            return selectedDocuments_.Count;
        }

        public static int aaApi_SelectDocumentsByProjectId(int projectId)
        {
            var rel = ProjectPath(projectId);
            selectedDocuments_ = rel == null ? new List<Document>()
                : Directory.GetFiles(Path.Combine(DataSource, rel)).OrderBy(f => f, StringComparer.Ordinal)
                    .Select(f => FindDocument(Path.Combine(aaApi_GetWorkingDirectory(), rel, Path.GetFileName(f)))).ToList();
            return selectedDocuments_.Count;
        }

        public static int aaApi_GetDocumentNumericProperty(DocumentProperty property, int index)
        {
            var doc = Selected(index);
            return property == DocumentProperty.DMSCheckedOutByUserIndex && doc != null ? doc.CheckedOutBy : 0;
        }

        public static string aaApi_GetDocumentStringProperty(DocumentProperty property, int index)
        {
            var doc = Selected(index);
            if (doc == null)
                return string.Empty;
            if (property == DocumentProperty.DMSModificationDate)
                return File.GetLastWriteTime(ServerPath(doc)).ToString(CultureInfo.CurrentCulture);
            return LocalPath(doc);
        }

        public static Guid aaApi_GetDocumentGuidProperty(DocumentProperty property, int index) => Selected(index)?.Guid ?? Guid.Empty;

        // ---- dialogs: no user to answer them here ----

        public static int aaApi_SaveDocumentDlg(IntPtr hWnd, string title, int flags, ref int projectId, ref int documentId, StringBuilder fileName, int capacity) => NoDialog();
        public static int aaApi_SelectDocumentDlg(IntPtr hWnd, string title, int flags, ref int projectId, ref int documentId) => NoDialog();
        public static int aaApi_SelectDocumentsDlg(int hWnd, string title, int projectId, int flags, out int count, out AaDocItem[] items)
        {
            count = 0;
            items = new AaDocItem[0];
            return NoDialog();
        }
        public static int aaApi_SelectProjectDlg2(IntPtr hWnd, string title, string caption, int flags, IntPtr filter, ref int projectId) => NoDialog();

        // ---- datasource ----

        static int NoDialog() => Fail(58002, "Cancelled", "Dialogs cannot be shown here.", 0);

        static T Fail<T>(int id, string message, string detail, T result)
        {
            lastErrorId_ = id;
            lastErrorMessage_ = message;
            lastErrorDetail_ = detail;
            return result;
        }

        static string RelativeToWorkDir(string path)
        {
            if (string.IsNullOrEmpty(path) || string.IsNullOrEmpty(WorkDir) || string.IsNullOrEmpty(DataSource))
                return null;
            var rel = Path.GetRelativePath(aaApi_GetWorkingDirectory(), Path.GetFullPath(path));
            return rel == "." ? string.Empty : rel.StartsWith("..") || Path.IsPathRooted(rel) ? null : rel;
        }

        static int ProjectId(string rel)
        {
            lock (sync_)
            {
                int id = projects_.IndexOf(rel);
                if (id > 0)
                    return id;
                projects_.Add(rel);
                return projects_.Count - 1;
            }
        }

        static string ProjectPath(int projectId)
        {
            lock (sync_)
                return projectId > 0 && projectId < projects_.Count ? projects_[projectId] : null;
        }

        static Document FindDocument(string localFilePathName)
        {
            var rel = RelativeToWorkDir(Path.GetDirectoryName(localFilePathName ?? string.Empty));
            var name = Path.GetFileName(localFilePathName);
            if (string.IsNullOrEmpty(rel) || !File.Exists(Path.Combine(DataSource, rel, name)))
                return null;
            int projectId = ProjectId(rel);
            lock (sync_)
            {
                var doc = documents_.FirstOrDefault(d => d != null && d.ProjectId == projectId && d.Name == name);
                if (doc == null)
                {
                    doc = new Document { ProjectId = projectId, Id = documents_.Count, Name = name, Guid = Guid.NewGuid() };
                    documents_.Add(doc);
                }
                return doc;
            }
        }

        static Document ByGuid(Guid guid)
        {
            lock (sync_)
                return documents_.FirstOrDefault(d => d != null && d.Guid == guid && File.Exists(ServerPath(d)));
        }

        static Document ById(int projectId, int documentId)
        {
            lock (sync_)
                return documentId > 0 && documentId < documents_.Count && documents_[documentId].ProjectId == projectId
                    && File.Exists(ServerPath(documents_[documentId])) ? documents_[documentId] : null;
        }

        static Document Selected(int index) => index >= 0 && index < selectedDocuments_.Count ? selectedDocuments_[index] : null;

        static string ServerPath(Document doc) => Path.Combine(DataSource, ProjectPath(doc.ProjectId), doc.Name);

        static string LocalPath(Document doc) => Path.Combine(aaApi_GetWorkingDirectory(), ProjectPath(doc.ProjectId), doc.Name);

        static string CopyOut(Document doc, string workingFolder)
        {
            var local = string.IsNullOrEmpty(workingFolder) ? LocalPath(doc) : Path.Combine(workingFolder, doc.Name);
            Directory.CreateDirectory(Path.GetDirectoryName(local));
            File.Copy(ServerPath(doc), local, true);
            return local;
        }
    }
}
