// Stand-in for Autodesk.AutoCAD.ApplicationServices (AutoCAD cannot be had): the application, its document
// manager and documents, each with a drawing database and a scripted editor.
using System;
using System.Collections;
using System.Collections.Generic;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.EditorInput;

namespace Autodesk.AutoCAD.ApplicationServices
{
    public class Document : IDisposable
    {
        internal Document(string name)
        {
            Name = name;
            Database = new Database { Filename = name };
            Editor = new Editor(this);
        }

        public string Name { get; }
        public Database Database { get; }
        public Editor Editor { get; }
        public string CommandInProgress { get; internal set; } = "";
        public bool IsActive => Core.Application.DocumentManager.MdiActiveDocument == this;


        /// <summary>
        /// Queues a command line (e.g. "MCCABOUT ") to run after the current command ends.
        /// </summary>
        public void SendStringToExecute(string command, bool activate, bool wrapUpInactiveDoc, bool echoCommand) =>
            AutoCADStandIn.Host.Queue(command);

        public void Dispose() { }
    }


    public class DocumentDestroyedEventArgs : EventArgs
    {
        public DocumentDestroyedEventArgs(string fileName) { FileName = fileName; }
        public string FileName { get; }
    }

    public class DocumentCollectionEventArgs : EventArgs
    {
        public DocumentCollectionEventArgs(Document document) { Document = document; }
        public Document Document { get; }
    }

    public delegate void DocumentDestroyedEventHandler(object sender, DocumentDestroyedEventArgs e);
    public delegate void DocumentCollectionEventHandler(object sender, DocumentCollectionEventArgs e);

    public class DocumentCollection : IEnumerable<Document>
    {
        private readonly List<Document> documents = new List<Document>();
        public event DocumentDestroyedEventHandler DocumentDestroyed;
        public event DocumentCollectionEventHandler DocumentCreated;
        public event DocumentCollectionEventHandler DocumentActivated;
        public event DocumentCollectionEventHandler DocumentBecameCurrent;
        public event DocumentCollectionEventHandler DocumentToBeDestroyed;

        public Document MdiActiveDocument { get; set; }
        public int Count => documents.Count;

        public Document Add(string name)
        {
            var doc = new Document(name ?? $"Drawing{documents.Count + 1}.dwg");
            documents.Add(doc);
            MdiActiveDocument = doc;
            HostApplicationServices.WorkingDatabase = doc.Database;
            DocumentCreated?.Invoke(this, new DocumentCollectionEventArgs(doc));
            DocumentActivated?.Invoke(this, new DocumentCollectionEventArgs(doc));
            DocumentBecameCurrent?.Invoke(this, new DocumentCollectionEventArgs(doc));
            return doc;
        }

        public void Close(Document doc)
        {
            DocumentToBeDestroyed?.Invoke(this, new DocumentCollectionEventArgs(doc));
            documents.Remove(doc);
            if (MdiActiveDocument == doc) MdiActiveDocument = documents.Count > 0 ? documents[documents.Count - 1] : null;
            HostApplicationServices.WorkingDatabase = MdiActiveDocument?.Database;
            DocumentDestroyed?.Invoke(this, new DocumentDestroyedEventArgs(doc.Name));
        }

        public IEnumerator<Document> GetEnumerator() => documents.GetEnumerator();
        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }

    /// <summary>
    /// AcMgd's application object; forwards to the core one.
    /// </summary>
    public static class Application
    {
        public static DocumentCollection DocumentManager => Core.Application.DocumentManager;
        public static object GetSystemVariable(string name) => Core.Application.GetSystemVariable(name);
        public static void SetSystemVariable(string name, object value) => Core.Application.SetSystemVariable(name, value);
        public static Version Version => Core.Application.Version;

        /// <summary>
        /// The owner and persistSizeAndPosition arguments are ignored in this stub, which just
        /// calls ShowDialog. AutoCAD instead shows the window modal to its owner or main window and
        /// can keep its size and position.
        /// </summary>
        public static bool? ShowModalWindow(System.Windows.Window window) => window.ShowDialog();
        public static bool? ShowModalWindow(IntPtr owner, System.Windows.Window window) => window.ShowDialog();
        public static bool? ShowModalWindow(IntPtr owner, System.Windows.Window window, bool persistSizeAndPosition) => window.ShowDialog();
        public static Windows.MainWindow MainWindow => Core.Application.MainWindow;

        /// <summary>
        /// Partial menu (CUIx) files loaded, by path.
        /// </summary>
        public static List<string> PartialMenus { get; } = new List<string>();
        public static void LoadPartialMenu(string file) { if (!PartialMenus.Contains(file)) PartialMenus.Add(file); AutoCADStandIn.Host.Record("menu loaded " + file); }
        public static void UnloadPartialMenu(string file) { PartialMenus.Remove(file); AutoCADStandIn.Host.Record("menu unloaded " + file); }
        public static void LoadMainMenu(string file) => AutoCADStandIn.Host.Record("main menu " + file);

        public static event EventHandler Idle { add => Core.Application.Idle += value; remove => Core.Application.Idle -= value; }
        public static event EventHandler QuitWillStart { add => Core.Application.QuitWillStart += value; remove => Core.Application.QuitWillStart -= value; }
    }
}

namespace Autodesk.AutoCAD.ApplicationServices.Core
{
    /// <summary>
    /// AcCoreMgd's application object: one document manager and the system variables.
    /// </summary>
    public static class Application
    {
        /// <summary>
        /// Only these system variables exist in this stub, and reading any other name throws, while
        /// AutoCAD knows many more.
        /// </summary>
        private static readonly Dictionary<string, object> sysvars = new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase)
        {
            ["ACADVER"] = "25.0s (LMS Tech)", ["LOCALE"] = "ENU", ["PICKFIRST"] = (short)1, ["INSUNITS"] = (short)4,
            ["LUNITS"] = (short)2, ["MEASUREMENT"] = (short)1, ["CMDECHO"] = (short)1, ["FILEDIA"] = (short)1, ["CLAYER"] = "0",
            ["DWGNAME"] = "Drawing1.dwg", ["DWGPREFIX"] = "", ["ROAMABLEROOTPREFIX"] = "", ["LOCALROOTPREFIX"] = "",
            // The main menu file without extension, in the host's working folder.
            ["MENUNAME"] = System.IO.Path.Combine(Environment.CurrentDirectory, "acad"),
        };

        public static DocumentCollection DocumentManager { get; } = new DocumentCollection();
        public static Windows.MainWindow MainWindow { get; } = new Windows.MainWindow();

        public static bool? ShowModalWindow(IntPtr owner, System.Windows.Window window, bool persistSizeAndPosition) => window.ShowDialog();
        public static Version Version { get; set; } = new Version(25, 0);

        public static object GetSystemVariable(string name) =>
            sysvars.TryGetValue(name, out var v) ? v : throw new Runtime.Exception(Runtime.ErrorStatus.InvalidInput, "Unknown system variable " + name);

        /// <summary>
        /// Any name and value are stored here without a check, unlike AutoCAD, which rejects
        /// unknown or read-only variables and values of the wrong type.
        /// </summary>
        public static void SetSystemVariable(string name, object value) => sysvars[name] = value;


        public static event EventHandler Idle;
        public static event EventHandler QuitWillStart;

        internal static void RaiseIdle() => Idle?.Invoke(null, EventArgs.Empty);
        internal static void RaiseQuitWillStart() => QuitWillStart?.Invoke(null, EventArgs.Empty);
    }
}

namespace Autodesk.AutoCAD.Windows
{
    /// <summary>
    /// AutoCAD's main window; the stand-in has no window, its handle is zero.
    /// </summary>
    public class MainWindow
    {
        public System.IntPtr Handle => System.IntPtr.Zero;
        public string Text { get; set; } = "AutoCAD";
    }
}
