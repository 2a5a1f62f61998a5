/*
 * Shows product properties in a tab control whose tabs are fixed by the markup, then adds one more
 * tab for each item in Processes. The number of fixed tabs is recorded at construction, so every
 * index from m_fixedTabCount upward belongs to a process. A single ProductDiagramsUC kept in
 * resources under "diagramUc" is moved into whichever process tab is selected, and that tab's
 * process becomes its DataContext. SelectedProcess and the selected tab follow each other in both
 * directions. A WinForms PropertyGrid, hosted in HostProperties, shows the bound PropertyObject.
 */
using System;
using System.Collections;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Forms.Integration;

namespace BrowserControlLib.WPF
{
    using PropertyGrid = System.Windows.Forms.PropertyGrid;

    public partial class ProductPropertiesUC : UserControl, System.IDisposable
    {
        private int m_fixedTabCount;

        public static readonly DependencyProperty ProcessesProperty =
            DependencyProperty.Register("Processes", typeof(IEnumerable), typeof(ProductPropertiesUC), new UIPropertyMetadata(null, ProcessesChanged));

        public static readonly DependencyProperty PropertiesSourceProperty =
            DependencyProperty.Register("PropertiesSource", typeof(object), typeof(ProductPropertiesUC), new UIPropertyMetadata(null, PropertiesSourceChanged));

        public static readonly DependencyProperty SelectedProcessProperty =
            DependencyProperty.Register("SelectedProcess", typeof(object), typeof(ProductPropertiesUC), new UIPropertyMetadata(null, SelectedProcessChanged));

        public ProductPropertiesUC()
        {
            InitializeComponent();

            // This is read before any process tab is added, so it counts only the tabs declared in
            // markup.
            m_fixedTabCount = TabMain.Items.Count;

            PropertyGrid grid = new PropertyGrid();
            grid.ToolbarVisible = false;
            grid.HelpVisible = false;
            HostProperties.Child = grid;

            Binding b = new Binding("PropertyObject");
            SetBinding(PropertiesSourceProperty, b);

            b = new Binding("Processes");
            SetBinding(ProcessesProperty, b);

            b = new Binding("SelectedProcess");
            b.Mode = BindingMode.TwoWay;
            SetBinding(SelectedProcessProperty, b);
        }

        public object PropertiesSource
        {
            get { return GetValue(PropertiesSourceProperty); }
            set { SetValue(PropertiesSourceProperty, value); }
        }

        public IEnumerable Processes
        {
            get { return GetValue(ProcessesProperty) as IEnumerable; }
            set { SetValue(ProcessesProperty, value); }
        }

        public object SelectedProcess
        {
            get { return GetValue(SelectedProcessProperty); }
            set { SetValue(SelectedProcessProperty, value); }
        }

        public Product3DGeometryUC Product3DGeometry
        {
            get { return this.Pr3DGeometryUC; }
        }

        public void Dispose()
        {
            HostProperties.Dispose();

            Pr3DGeometryUC.Dispose();

            // The shared diagram control lives in resources rather than in the visual tree, so it
            // is disposed here explicitly.
            if (Resources.Contains("diagramUc"))
            {
                IDisposable disp = Resources["diagramUc"] as IDisposable;
                if (disp != null)
                {
                    disp.Dispose();
                }
            }
        }

        static void PropertiesSourceChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ProductPropertiesUC propUC = (ProductPropertiesUC)d;
            PropertyGrid grid = propUC.HostProperties.Child as PropertyGrid;
            if (grid != null)
            {
                grid.SelectedObject = e.NewValue;
            }
        }

        static void ProcessesChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ProductPropertiesUC selectUC = (ProductPropertiesUC)d;
            ProductDiagramsUC diagUc = selectUC.Resources["diagramUc"] as ProductDiagramsUC;
            // The shared diagram control loses its old process before the tabs are rebuilt;
            // TabMainTabChanged gives it a new one.
            diagUc.DataContext = null;

            if (selectUC.TabMain.Items.Count > selectUC.m_fixedTabCount)
            {
                // Tabs are removed from the end back to m_fixedTabCount so the indexes still to be
                // visited stay valid. For example, with 2 fixed tabs and 5 in total, indexes 4, 3
                // and 2 are removed.
                for (int i = selectUC.TabMain.Items.Count - 1; i >= selectUC.m_fixedTabCount; i--)
                {
                    selectUC.TabMain.Items.RemoveAt(i);
                }
            }

            IEnumerable items = (IEnumerable)e.NewValue;
            if (items == null)
            {
                return;
            }
            foreach (object item in items)
            {
                TabItem ti = new TabItem
                {
                    Header = item
                };
                // The DataContext is the process object itself. SelectedProcessChanged and
                // TabMainTabChanged use it to match tabs to processes.
                ti.DataContext = item;
                selectUC.TabMain.Items.Add(ti);
            }
        }

        static void SelectedProcessChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ProductPropertiesUC propTable = (ProductPropertiesUC)d;
            // A null selection is ignored, so clearing SelectedProcess from a fixed tab leaves the
            // tab selection as it is.
            if (e.NewValue == null)
            {
                return;
            }
            TabControl tcMain = propTable.TabMain;
            // The match uses reference equality, so the selected process must be the same object
            // that was in Processes.
            TabItem selectedProcess = tcMain.Items.Cast<TabItem>().Where(ti => ti.DataContext != null).Where(ti => ti.DataContext == e.NewValue).FirstOrDefault();

            // Selecting a tab runs TabMainTabChanged, which writes SelectedProcess back only if it
            // differs. This guard and that check stop the two handlers from calling each other in
            // a loop.
            if (selectedProcess != null && !selectedProcess.Equals(tcMain.SelectedItem))
            {
                tcMain.SelectedItem = selectedProcess;
            }
        }

        private void TabMainTabChanged(object sender, SelectionChangedEventArgs e)
        {
            TabControl tc = (TabControl)sender;

            // Any index at or above m_fixedTabCount is a process tab; a fixed tab or no selection
            // clears SelectedProcess instead.
            if (tc.SelectedItem != null &&
                tc.SelectedIndex >= m_fixedTabCount)
            {
                TabItem newVisible = (TabItem)tc.SelectedItem;
                ProductDiagramsUC diagUc = Resources["diagramUc"] as ProductDiagramsUC;
                newVisible.Content = diagUc;

                (newVisible.Content as FrameworkElement).DataContext = newVisible.DataContext;
                diagUc.RefreshImageSizes();

                if (!Object.Equals(SelectedProcess, newVisible.DataContext))
                {
                    SelectedProcess = newVisible.DataContext;
                }
            }
            else
                SelectedProcess = null;
        }

        private void TabItemProperties_OnIsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            TabItem tiProp = (TabItem)sender;

            // Visibility is checked rather than IsVisible. If the properties tab is hidden while
            // selected, selection moves to the preview tab so no hidden tab stays selected.
            if (tiProp.Visibility != Visibility.Visible && tiProp.IsSelected)
            {
                TabItemPreview.IsSelected = true;
            }
        }
    }
}
