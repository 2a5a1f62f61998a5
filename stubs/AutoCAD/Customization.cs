// Stand-in for Autodesk.AutoCAD.Customization (AcCui; AutoCAD cannot be had): a menu (CUIx) file kept as plain XML
// with its partial menu files, ribbon tab sources and workspaces.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Linq;

namespace Autodesk.AutoCAD.Customization
{
    public class CustomizationSection
    {
        public CustomizationSection() : this(null, false) { }

        /// <summary>
        /// Loads the file when it exists; a new section holds one workspace, "Drafting &amp; Annotation".
        /// </summary>
        public CustomizationSection(string fileName, bool readOnly)
        {
            // The readOnly argument is ignored in this stub, while AutoCAD's class uses it to open
            // the file read-only.
            CUIFileName = fileName;
            MenuGroup = new MenuGroup(this);
            // Only this stub's own XML layout can be loaded here. A real CUIx file, which is a ZIP
            // package that AutoCAD's class reads, makes XDocument.Load throw.
            if (!string.IsNullOrEmpty(fileName) && File.Exists(fileName))
                Load(XDocument.Load(fileName).Root);
            else
                workspaces.Add(new Workspace("Drafting & Annotation"));
        }

        private readonly List<Workspace> workspaces = new List<Workspace>();

        public string CUIFileName { get; private set; }
        public MenuGroup MenuGroup { get; }
        public IEnumerable<Workspace> Workspaces => workspaces;
        public PartialCuiFileCollection PartialCuiFiles { get; } = new PartialCuiFileCollection();

        public Workspace getWorkspace(string name) => workspaces.FirstOrDefault(w => w.Name == name);

        public bool Save() => SaveAs(CUIFileName);

        public bool SaveAs(string fileName)
        {
            // Only the partial file names, the ribbon tab sources with their aliases and the
            // workspaces' tab references are written. MenuGroup.Name therefore comes back as
            // "ACAD" after a reload, unlike AutoCAD, whose file keeps the whole menu group.
            var root = new XElement("CustomizationSection",
                new XElement("PartialCuiFiles", PartialCuiFiles.Select(f => new XElement("File", f))),
                new XElement("RibbonTabSources", MenuGroup.RibbonRoot.RibbonTabSources.Select(t =>
                    new XElement("Tab", new XAttribute("Id", t.Id ?? ""), new XAttribute("Name", t.Name ?? ""), new XAttribute("Text", t.Text ?? ""),
                        t.Aliases.Select(a => new XElement("Alias", a))))),
                new XElement("Workspaces", workspaces.Select(w =>
                    new XElement("Workspace", new XAttribute("Name", w.Name),
                        w.WorkspaceRibbonRoot.WorkspaceTabs.Select(r => new XElement("TabRef", new XAttribute("Id", r.TabId ?? "")))))));
            new XDocument(root).Save(fileName);
            CUIFileName = fileName;
            return true;
        }

        private void Load(XElement root)
        {
            foreach (var f in root.Element("PartialCuiFiles")?.Elements("File") ?? Enumerable.Empty<XElement>())
                PartialCuiFiles.Add(f.Value);
            foreach (var t in root.Element("RibbonTabSources")?.Elements("Tab") ?? Enumerable.Empty<XElement>())
            {
                var tab = new RibbonTabSource(MenuGroup.RibbonRoot) { Id = (string)t.Attribute("Id"), Name = (string)t.Attribute("Name"), Text = (string)t.Attribute("Text") };
                foreach (var a in t.Elements("Alias")) tab.Aliases.Add(a.Value);
                MenuGroup.RibbonRoot.RibbonTabSources.Add(tab);
            }
            foreach (var w in root.Element("Workspaces")?.Elements("Workspace") ?? Enumerable.Empty<XElement>())
            {
                var ws = new Workspace((string)w.Attribute("Name"));
                foreach (var r in w.Elements("TabRef"))
                    ws.WorkspaceRibbonRoot.WorkspaceTabs.Add(new WSRibbonTabSourceReference((string)r.Attribute("Id")));
                workspaces.Add(ws);
            }
        }
    }

    public class PartialCuiFileCollection : IEnumerable<string>
    {
        private readonly List<string> files = new List<string>();
        public int Count => files.Count;
        public string this[int index] => files[index];
        public void Add(string file) => files.Add(file);
        public bool Contains(string file) => files.Contains(file, StringComparer.OrdinalIgnoreCase);
        public IEnumerator<string> GetEnumerator() => files.GetEnumerator();
        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }

    public class MenuGroup
    {
        internal MenuGroup(CustomizationSection section) { RibbonRoot = new RibbonRoot(this); }
        public string Name { get; set; } = "ACAD";
        public RibbonRoot RibbonRoot { get; }
    }

    public class RibbonRoot
    {
        internal RibbonRoot(MenuGroup group) { MenuGroup = group; }
        public MenuGroup MenuGroup { get; }
        public List<RibbonTabSource> RibbonTabSources { get; } = new List<RibbonTabSource>();
        public RibbonTabSource FindTabWithAlias(string alias) =>
            RibbonTabSources.FirstOrDefault(t => t.Aliases.Contains(alias, StringComparer.OrdinalIgnoreCase));
        public RibbonTabSource FindTab(string id) => RibbonTabSources.FirstOrDefault(t => t.Id == id);
    }

    public class RibbonTabSource
    {
        public RibbonTabSource(RibbonRoot parent) { Parent = parent; Id = "ID_" + Guid.NewGuid().ToString("N"); }
        public RibbonRoot Parent { get; }
        public string Id { get; set; }
        public string Name { get; set; }
        public string Text { get; set; }
        public List<string> Aliases { get; } = new List<string>();
    }

    public class Workspace
    {
        public Workspace(string name) { Name = name; }
        public string Name { get; set; }
        public WorkspaceRibbonRoot WorkspaceRibbonRoot { get; } = new WorkspaceRibbonRoot();
    }

    public class WorkspaceRibbonRoot
    {
        public List<WSRibbonTabSourceReference> WorkspaceTabs { get; } = new List<WSRibbonTabSourceReference>();
    }

    public class WSRibbonTabSourceReference
    {
        internal WSRibbonTabSourceReference(string tabId) { TabId = tabId; }
        public string TabId { get; }
        public WorkspaceRibbonRoot Parent { get; private set; }
        public static WSRibbonTabSourceReference Create(RibbonTabSource tab) => new WSRibbonTabSourceReference(tab.Id);
        public void SetParent(WorkspaceRibbonRoot parent) => Parent = parent;
    }
}
