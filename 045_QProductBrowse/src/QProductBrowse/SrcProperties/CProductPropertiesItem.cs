/*
 * Builds the product a properties dialog shows and the pieces that display it.
 * CProductPropertiesItemFactory asks the shared product searcher to complete a family or size item
 * and to list the family's sizes. It then wraps them as a CProductPropertiesItem with
 * CPropertySizeListITem entries, and CSizeList puts such entries into a WinForms list box.
 * CPropertyProduct turns a list of CPropertyItem rows into read-only string properties that a
 * property grid can show. PropertiesHost puts a WPF control into a WinForms window, and
 * ProductPropertiesVM holds the object and operation points the WPF view binds to.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;
using MagiQpdSrv;
using QProductBrowse.Common;
using QProductBrowse.Interfaces;
using QProductBrowse.SrcProperties;

namespace QProductBrowse.SrcProperties
{
    /// <summary>
    /// The product a properties dialog shows (a family or a size), with the sizes of its family.
    /// </summary>
    internal class CProductPropertiesItem : CProductItem, IProductPropertiesItem
    {
        public CProductPropertiesItem(CProductSearchItem psi, CProcessInfo prInfo) : base(psi)
        {
            // Without process information, the base item's own is left as it is; otherwise prInfo
            // is copied into it through copyFrom.
            if (prInfo != null)
            {
                processInfo.processInfo.copyFrom(prInfo);
            }
            // Starts empty; createItem fills it after construction.
            sizes = new List<CPropertySizeListITem>();
        }

        /// <summary>
        /// Browsable(false) keeps these members out of a property grid; Code and Description below
        /// carry no such attribute.
        /// </summary>
        [Browsable(false)]
        public List<CPropertySizeListITem> sizes { get; private set; }

        [Browsable(false)]
        public bool hasWebLink { get { return false; } }

        [Browsable(false)]
        public bool hasDesignSoftware { get { return false; } }

        /// <summary>
        /// True whenever a product item is set, while the two members above always report false.
        /// </summary>
        [Browsable(false)]
        public bool hasProperties { get { return productItem != null; } }

        public string Code { get { return productItem.code; } }

        public string Description { get { return productItem.desc; } }
    }

    internal static class CProductPropertiesItemFactory
    {
        /// <summary>
        /// Looks the family or size up in the product searcher (set up by the caller) and collects the sizes
        /// of its family.
        /// </summary>
        public static CProductPropertiesItem createItem(partClassId pcId, string familyId, string sizeId, CConnectionSize conSize, CProcessInfo prInfo)
        {
            CProductSearch ps = CProductSearchManager.instance.productSearcher;
            CProductSearchItem psi = new CProductSearchItem();
            // Stays an empty array when a lookup fails or finds nothing, which gives a properties
            // item with no sizes.
            CProductSearchItem[] familySizes = new CProductSearchItem[0];
            // With a size id, the item stays the size. It is initialised as one and checked
            // against the searcher, and its family is built only to list that family's sizes.
            if (!string.IsNullOrEmpty(sizeId))
            {
                psi.initSizeItem(pcId, familyId, sizeId);
                ps.checkSizeNode(ref psi);
                CProductSearchItem family = null;
                if (ps.buildFamilyNodeOf(ref psi, ref family))
                {
                    ps.getSizeNodesOf(ref family, ref familySizes);
                }
            }
            else
            {
                // With only a family id, the family's sizes are listed first. The first size is
                // then used to build the family node into psi, so the item returned is the
                // completed family.
                psi.initFamilyItem(pcId, familyId);
                if (ps.getSizeNodesOf(ref psi, ref familySizes) && familySizes.Length > 0)
                {
                    CProductSearchItem size = familySizes[0];
                    ps.buildFamilyNodeOf(ref size, ref psi);
                }
            }

            CProductPropertiesItem ppi = new CProductPropertiesItem(psi, prInfo);
            ppi.sizes.AddRange(familySizes.Select(s => new CPropertySizeListITem(s)));
            return ppi;
        }
    }

}

namespace QProductBrowse.Common
{
    /// <summary>
    /// A size of the size list of the properties dialog, shown in its property grid.
    /// </summary>
    internal class CPropertySizeListITem : CProductItem, IProductListItem
    {
        internal CPropertySizeListITem(CProductSearchItem psi) : base(psi)
        {
        }

        /// <summary>
        /// Copies the rest of the other item's state after the base takes its product item.
        /// </summary>
        public CPropertySizeListITem(IProductListItem item) : base(item.productItem)
        {
            copyFrom(item);
        }

        public string Code { get { return productItem.code; } }

        public string Description { get { return productItem.desc; } }

        /// <summary>
        /// Gives the code and description joined by a space; a list box without a display member
        /// shows this text.
        /// </summary>
        public override string ToString()
        {
            return productItem.code + " " + productItem.desc;
        }
    }

    /// <summary>
    /// The size list box of the properties dialog.
    /// </summary>
    internal class CSizeList
    {
        private readonly ListBox m_list;

        public CSizeList(ListBox list)
        {
            m_list = list;
        }

        public int itemCount { get { return m_list.Items.Count; } }

        /// <summary>
        /// Null when nothing is selected or when the selected entry is not a list item.
        /// </summary>
        public IProductListItem selectedItem { get { return m_list.SelectedItem as IProductListItem; } }

        public void addItem(IProductListItem item)
        {
            m_list.Items.Add(item);
        }

        public void selectAt(int index)
        {
            // -1 clears the selection; a number outside the list throws
            // ArgumentOutOfRangeException.
            m_list.SelectedIndex = index;
        }
    }

    /// <summary>
    /// The engine's property list of a product, shown in a property grid (one row a property, by category).
    /// </summary>
    internal class CPropertyProduct : CustomTypeDescriptor
    {
        private readonly List<CPropertyItem> m_items = new List<CPropertyItem>();

        public void addProperties(List<CPropertyItem> items)
        {
            // Appends, so calling it twice with the same rows lists them twice.
            m_items.AddRange(items);
        }

        public override PropertyDescriptorCollection GetProperties()
        {
            // Creates new descriptors on every call, one for each row, in insertion order.
            return new PropertyDescriptorCollection(m_items.Select(i => (PropertyDescriptor)new ItemDescriptor(i)).ToArray());
        }

        public override PropertyDescriptorCollection GetProperties(Attribute[] attributes)
        {
            // Attribute filters are ignored, and every row is returned.
            return GetProperties();
        }

        public override object GetPropertyOwner(PropertyDescriptor pd)
        {
            // The descriptors read from their own CPropertyItem, so this object stands as the
            // owner of every property.
            return this;
        }

        class ItemDescriptor : PropertyDescriptor
        {
            private readonly CPropertyItem m_item;

            /// <summary>
            /// The row name becomes the property name, and its category groups the row in the grid.
            /// </summary>
            public ItemDescriptor(CPropertyItem item) : base(item.name, new Attribute[] { new CategoryAttribute(item.category) })
            {
                m_item = item;
            }

            public override Type ComponentType { get { return typeof(CPropertyProduct); } }
            public override bool IsReadOnly { get { return true; } }
            public override Type PropertyType { get { return typeof(string); } }
            public override bool CanResetValue(object component) { return false; }
            /// <summary>
            /// Joins value and unit with a space, e.g. 12 and kg give "12 kg"; an empty unit gives
            /// the bare value.
            /// </summary>
            public override object GetValue(object component) { return string.IsNullOrEmpty(m_item.unit) ? m_item.value : m_item.value + " " + m_item.unit; }
            /// <summary>
            /// Reset and set do nothing, matching IsReadOnly and CanResetValue.
            /// </summary>
            public override void ResetValue(object component) { }
            public override void SetValue(object component, object value) { }
            public override bool ShouldSerializeValue(object component) { return false; }
        }
    }
}

namespace QProductBrowse.Common
{
    internal static class CDiagramPicControlFactory
    {
        /// <summary>
        /// The diagram control for the item's kind: flow products get the flow diagram; the engine stand-in
        /// hands out no radiator, pump or AHU calculators, so there is no diagram for them (null).
        /// </summary>
        public static CDiagramPicControl createDiagramPicControl(TabControl tab, IProductItem pi)
        {
            // A null item, or one without a product item, also yields null.
            if (pi != null && pi.productItem != null && CProductItemUtils.isFlowProductItem(pi.productItem))
            {
                return new CFlowProductDiagram(tab);
            }
            return null;
        }
    }
}

namespace QProductBrowse.SrcProperties
{
    /// <summary>
    /// A window that hosts a WPF properties control.
    /// </summary>
    public class PropertiesHost : Form
    {
        public PropertiesHost(System.Windows.Controls.UserControl control)
        {
            Width = 800;
            Height = 600;
            StartPosition = FormStartPosition.CenterParent;
            // ElementHost fills the form, so the WPF control resizes with the window.
            Controls.Add(new System.Windows.Forms.Integration.ElementHost { Dock = DockStyle.Fill, Child = control });
        }
    }
}

namespace QProductBrowse.SrcProperties.ViewModels
{
    /// <summary>
    /// What ProductPropertiesUC shows: the product for the property grid and its processes.
    /// </summary>
    internal class ProductPropertiesVM : BrowserControlLib.WPF.ViewModels.CBaseViewModel
    {
        private object m_propertyObject;
        private List<COperationPoint> m_processes = new List<COperationPoint>();
        private object m_selectedProcess;

        public object PropertyObject
        {
            get { return m_propertyObject; }
            set { m_propertyObject = value; OnPropertyChanged("PropertyObject"); }
        }

        public List<COperationPoint> Processes
        {
            get { return m_processes; }
            set { m_processes = value; OnPropertyChanged("Processes"); }
        }

        public object SelectedProcess
        {
            get { return m_selectedProcess; }
            set { m_selectedProcess = value; OnPropertyChanged("SelectedProcess"); }
        }

        public void init()
        {
            PropertyObject = null;
            Processes = new List<COperationPoint>();
            SelectedProcess = null;
        }

        public void init(CProductPropertiesItem ppi, bool resetSelection)
        {
            PropertyObject = ppi;
            // A null item gives an empty list; otherwise the operation points are copied into a
            // new list.
            Processes = ppi == null ? new List<COperationPoint>() : ppi.processInfo.processInfo.operationPoints.ToList();
            // The previous selection survives only when resetSelection is false and the new list
            // still contains it. Otherwise the first point is selected, or null for an empty list.
            if (resetSelection || !Processes.Contains(SelectedProcess))
            {
                SelectedProcess = Processes.FirstOrDefault();
            }
        }
    }
}
