// Stand-in for Revit's UI API (Revit cannot be had): the add-in ribbon (panels on tabs, push and split buttons),
// the start-up application and the data handed to an external command.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Media;
using Autodesk.Revit.DB;

namespace Autodesk.Revit.UI
{
    public enum Result { Failed = -1, Succeeded = 0, Cancelled = 1 }

    public enum Tab { AddIns, Analyze }

    public interface IExternalApplication
    {
        Result OnStartup(UIControlledApplication application);
        Result OnShutdown(UIControlledApplication application);
    }

    public interface IExternalCommand
    {
        Result Execute(ExternalCommandData commandData, ref string message, ElementSet elements);
    }

    public class UIApplication
    {
        public UIApplication(ApplicationServices.Application application) { Application = application; }
        public ApplicationServices.Application Application { get; }
    }

    public class ExternalCommandData
    {
        public ExternalCommandData(UIApplication application) { Application = application; }
        public UIApplication Application { get; }
    }

    /// <summary>
    /// What an add-in gets at start-up: the ribbon, to add its panels to.
    /// </summary>
    public class UIControlledApplication
    {
        private readonly List<KeyValuePair<Tab, RibbonPanel>> panels = new List<KeyValuePair<Tab, RibbonPanel>>();

        public UIControlledApplication(ApplicationServices.Application application) { ControlledApplication = application; }

        /// <summary>
        /// Typed as the session Application in this stub; in Revit this property returns a
        /// ControlledApplication, not an Application.
        /// </summary>
        public ApplicationServices.Application ControlledApplication { get; }

        /// <summary>
        /// Every panel on every tab, in the order they were created.
        /// </summary>
        public IEnumerable<KeyValuePair<Tab, RibbonPanel>> AllPanels => panels;

        /// <summary>
        /// Adds a panel to a tab; a second panel of the same name on that tab is refused, as Revit does.
        /// </summary>
        public RibbonPanel CreateRibbonPanel(Tab tab, string panelName)
        {
            if (string.IsNullOrEmpty(panelName))
                throw new Exceptions.ArgumentException("The panel name is empty.");
            if (panels.Any(p => p.Key == tab && p.Value.Name == panelName))
                throw new Exceptions.ArgumentException($"A panel named \"{panelName}\" already exists on the {tab} tab.");
            var panel = new RibbonPanel(panelName);
            panels.Add(new KeyValuePair<Tab, RibbonPanel>(tab, panel));
            return panel;
        }

        public List<RibbonPanel> GetRibbonPanels(Tab tab) =>
            panels.Where(p => p.Key == tab).Select(p => p.Value).ToList();
    }

    public class RibbonPanel
    {
        private readonly List<RibbonItem> items = new List<RibbonItem>();

        internal RibbonPanel(string name) { Name = name; }

        public string Name { get; }
        public string Title { get; set; }
        public bool Visible { get; set; } = true;
        public bool Enabled { get; set; } = true;

        public IList<RibbonItem> GetItems() => items.ToList();

        /// <summary>
        /// Turns the item data into a button on this panel; item names are unique within a panel.
        /// </summary>
        public RibbonItem AddItem(RibbonItemData itemData)
        {
            if (items.Any(i => i.Name == itemData.Name))
                throw new Exceptions.ArgumentException($"An item named \"{itemData.Name}\" already exists in the panel \"{Name}\".");
            RibbonItem item;
            // Only push and split button data become items in this stub, and any other data
            // throws. Revit's AddItem also accepts other item data, such as pulldown buttons,
            // radio button groups, combo boxes and text boxes.
            if (itemData is PushButtonData push)
                item = new PushButton(push);
            else if (itemData is SplitButtonData split)
                item = new SplitButton(split);
            else
                throw new Exceptions.ArgumentException("Unsupported ribbon item data.");
            items.Add(item);
            return item;
        }
    }

    public abstract class RibbonItemData
    {
        protected RibbonItemData(string name) { Name = name; }
        public string Name { get; }
        public string ToolTip { get; set; }
        public string LongDescription { get; set; }
        public ImageSource ToolTipImage { get; set; }
    }

    public abstract class ButtonData : RibbonItemData
    {
        protected ButtonData(string name, string text) : base(name) { Text = text; }
        public string Text { get; set; }
        public ImageSource Image { get; set; }
        public ImageSource LargeImage { get; set; }
    }

    public class PushButtonData : ButtonData
    {
        public PushButtonData(string name, string text, string assemblyName, string className) : base(name, text)
        {
            AssemblyName = assemblyName;
            ClassName = className;
        }

        public string AssemblyName { get; set; }
        public string ClassName { get; set; }
    }

    public class SplitButtonData : ButtonData
    {
        public SplitButtonData(string name, string text) : base(name, text) { }
    }

    public abstract class RibbonItem
    {
        protected RibbonItem(RibbonItemData data)
        {
            Name = data.Name;
            ToolTip = data.ToolTip;
            LongDescription = data.LongDescription;
            ToolTipImage = data.ToolTipImage;
        }

        public string Name { get; }
        public string ToolTip { get; set; }
        public string LongDescription { get; set; }
        public ImageSource ToolTipImage { get; set; }
        public bool Enabled { get; set; } = true;
        public bool Visible { get; set; } = true;
    }

    public class RibbonButton : RibbonItem
    {
        protected RibbonButton(ButtonData data) : base(data)
        {
            ItemText = data.Text;
            Image = data.Image;
            LargeImage = data.LargeImage;
        }

        public string ItemText { get; set; }
        public ImageSource Image { get; set; }
        public ImageSource LargeImage { get; set; }
    }

    public class PushButton : RibbonButton
    {
        internal PushButton(PushButtonData data) : base(data)
        {
            AssemblyName = data.AssemblyName;
            ClassName = data.ClassName;
        }

        public string AssemblyName { get; }
        public string ClassName { get; }
    }

    public class SplitButton : RibbonButton
    {
        private readonly List<PushButton> buttons = new List<PushButton>();

        internal SplitButton(SplitButtonData data) : base(data) { }

        public IList<PushButton> GetItems() => buttons.ToList();

        public PushButton AddPushButton(PushButtonData buttonData)
        {
            var button = new PushButton(buttonData);
            buttons.Add(button);
            return button;
        }
    }
}
