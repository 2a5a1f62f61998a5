// Stand-in for Autodesk.Windows (AdWindows, AutoCAD's ribbon library; cannot be had): the ribbon tree of tabs,
// panels and items, and the ItemInitialized event. Nothing is drawn; ComponentManager.Dump prints the tree.
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Text;
using System.Windows.Input;

namespace Autodesk.Windows
{
    public enum RibbonItemSize { Standard = 0, Large = 1 }

    public class RibbonItemEventArgs : EventArgs
    {
        public RibbonItemEventArgs(RibbonItem item) { Item = item; }
        public RibbonItem Item { get; }
    }

    public class RibbonItemCollection : ObservableCollection<RibbonItem> { }
    public class RibbonPanelCollection : ObservableCollection<RibbonPanel> { }
    public class RibbonTabCollection : ObservableCollection<RibbonTab> { }

    public class RibbonItem
    {
        public string Id { get; set; } = "";
        public string Name { get; set; }
        public string Text { get; set; }
        public string Description { get; set; }
        public string KeyTip { get; set; }
        public bool ShowText { get; set; }
        public bool ShowImage { get; set; }
        public System.Windows.Media.ImageSource Image { get; set; }
        public System.Windows.Media.ImageSource LargeImage { get; set; }
        public RibbonItemSize Size { get; set; }
        public object ToolTip { get; set; }
        public bool IsToolTipEnabled { get; set; } = true;
        public bool IsVisible { get; set; } = true;
        public bool IsEnabled { get; set; } = true;
        public Uri HelpSource { get; set; }
        public string HelpTopic { get; set; }
        public object Tag { get; set; }
        public string UID { get; set; }
        public bool IsChecked { get; set; }
        public override string ToString() => Text ?? Name ?? Id;
    }

    public class RibbonRowBreak : RibbonItem { }
    public class RibbonPanelBreak : RibbonItem { }

    public class RibbonCommandItem : RibbonItem
    {
        public object CommandParameter { get; set; }
        public ICommand CommandHandler { get; set; }
        public object CommandHandlerBinding { get; set; }

        /// <summary>
        /// What a click does: the handler runs with the item's command parameter.
        /// </summary>
        public void Click()
        {
            var handler = CommandHandler ?? CommandHandlerBinding as ICommand;
            if (handler != null && handler.CanExecute(this)) handler.Execute(this);
        }
    }

    public class RibbonButton : RibbonCommandItem
    {
        public System.Windows.Controls.Orientation Orientation { get; set; }
    }


    public class RibbonListButton : RibbonButton
    {
        public RibbonItemCollection Items { get; } = new RibbonItemCollection();
        public bool IsSplit { get; set; }
        public bool IsSynchronizedWithCurrentItem { get; set; }
        public RibbonItem Current { get; set; }
    }

    public class RibbonSplitButton : RibbonListButton { }

    public class RibbonRowPanel : RibbonItem
    {
        public RibbonItemCollection Items { get; } = new RibbonItemCollection();
        public RibbonSubPanelSource Source { get; set; }
    }

    public class RibbonSubPanelSource
    {
        public RibbonItemCollection Items { get; } = new RibbonItemCollection();
    }

    public class RibbonToolTip
    {
        public string Title { get; set; }
        public object Content { get; set; }
        public object ExpandedContent { get; set; }
        public System.Windows.Media.ImageSource ExpandedImage { get; set; }
        public bool IsHelpEnabled { get; set; }
        public Uri HelpSource { get; set; }
        public string Command { get; set; }
        public override string ToString() => Title;
    }

    public class RibbonPanelSource
    {
        public string Id { get; set; } = "";
        public string Name { get; set; }
        public string Title { get; set; }
        public object Tag { get; set; }
        public RibbonItemCollection Items { get; } = new RibbonItemCollection();
    }

    public class RibbonPanel
    {
        public RibbonPanelSource Source { get; set; }
        public bool IsVisible { get; set; } = true;
        public bool IsEnabled { get; set; } = true;
        public string UID { get; set; }
        public RibbonTab Tab { get; internal set; }
    }

    public class RibbonTab
    {
        public string Id { get; set; } = "";
        public string Name { get; set; }
        public string Title { get; set; }
        public bool IsVisible { get; set; } = true;
        public bool IsEnabled { get; set; } = true;
        public object Tag { get; set; }
        public RibbonPanelCollection Panels { get; } = new RibbonPanelCollection();

        /// <summary>
        /// Active is the one tab of the ribbon that the user sees.
        /// </summary>
        public bool IsActive
        {
            get => ComponentManager.Ribbon?.ActiveTab == this;
            set { if (value && ComponentManager.Ribbon != null) ComponentManager.Ribbon.ActiveTab = this; }
        }

        public RibbonPanel FindPanel(string id) => Panels.FirstOrDefault(p => p.Source != null && p.Source.Id == id);
    }

    public class RibbonControl
    {
        public RibbonTabCollection Tabs { get; } = new RibbonTabCollection();
        public RibbonTab ActiveTab { get; set; }
        public bool IsLoaded { get; set; } = true;
        public RibbonTab FindTab(string id) => Tabs.FirstOrDefault(t => t.Id == id);
    }

    public static class ComponentManager
    {
        public static RibbonControl Ribbon { get; set; }
        /// <summary>
        /// Nothing in this stub raises ItemInitialized, so its handlers never run, unlike the
        /// AdWindows ribbon, which raises it as items are initialized.
        /// </summary>
        public static event EventHandler<RibbonItemEventArgs> ItemInitialized;

        /// <summary>
        /// Creates the ribbon, as AutoCAD does once its main window is up.
        /// </summary>
        public static RibbonControl CreateRibbon()
        {
            // The ribbon exists only once CreateRibbon has run, and until then Ribbon is null; it
            // then has just one empty Home tab, unlike AutoCAD's ribbon, which comes with its full
            // set of tabs and panels.
            Ribbon = new RibbonControl();
            var home = new RibbonTab { Id = "ACAD.ID_TabHome3D", Name = "Home", Title = "Home" };
            Ribbon.Tabs.Add(home);
            Ribbon.ActiveTab = home;
            return Ribbon;
        }

        /// <summary>
        /// Raises ItemInitialized for an item, as the ribbon does when it shows the item.
        /// </summary>

        /// <summary>
        /// The ribbon tree as indented text: tabs, panels and items with their command and state.
        /// </summary>
        public static string Dump()
        {
            var sb = new StringBuilder();
            if (Ribbon == null) return "(no ribbon)\n";
            foreach (var tab in Ribbon.Tabs)
            {
                sb.AppendLine($"Tab \"{tab.Title}\" id={tab.Id}{(tab.IsVisible ? "" : " hidden")}{(tab.IsActive ? " active" : "")}");
                foreach (var panel in tab.Panels)
                {
                    sb.AppendLine($"  Panel \"{panel.Source?.Title}\" id={panel.Source?.Id}{(panel.IsVisible ? "" : " hidden")}{(panel.IsEnabled ? "" : " disabled")}");
                    if (panel.Source != null)
                        foreach (var item in panel.Source.Items) DumpItem(sb, item, "    ");
                }
            }
            return sb.ToString();
        }

        private static void DumpItem(StringBuilder sb, RibbonItem item, string indent)
        {
            if (item == null) { sb.AppendLine(indent + "(null)"); return; }
            var command = item is RibbonCommandItem c && c.CommandParameter != null ? " command=" + c.CommandParameter : "";
            sb.AppendLine($"{indent}{item.GetType().Name} \"{item.Text}\" id={item.Id}{command}{(item.IsVisible ? "" : " hidden")}{(item.IsEnabled ? "" : " disabled")}");
            var children = item is RibbonListButton l ? l.Items : item is RibbonRowPanel r ? r.Items : null;
            if (children != null)
                foreach (var child in children) DumpItem(sb, child, indent + "  ");
        }
    }
}
