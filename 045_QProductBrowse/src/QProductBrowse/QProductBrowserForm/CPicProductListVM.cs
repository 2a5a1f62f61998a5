/*
 * Wraps each product list item in a view model for the picture list and tracks which one is
 * chosen. reset installs a new, empty Items list and clears the selection field. addItem then
 * appends wrappers to that same list without raising a change of its own. generatePreviews passes
 * a copy of the list to CImageManager, and each loaded picture shows through its wrapper's
 * ProductImage notification. A selection made through SelectedItem, whether from the view or from
 * setSelected, is forwarded to the director.
 */
using System.Collections.Generic;
using System.Linq;
using BrowserControlLib.WPF.ViewModels;
using QProductBrowse.Interfaces;

namespace QProductBrowse.QProductBrowserForm
{
    /// <summary>
    /// One product of the picture list: the item and its preview picture file.
    /// </summary>
    public class CListItemVM : CBaseViewModel
    {
        private string m_productImage;

        public CListItemVM(IProductListItem model)
        {
            Model = model;
        }

        public IProductListItem Model { get; private set; }

        public string Code { get { return Model.productItem.code; } }

        public string Description { get { return Model.productItem.desc; } }

        /// <summary>
        /// Raises ProductImage on each set, so a picture file filled in after the item is listed
        /// still appears.
        /// </summary>
        public string ProductImage
        {
            get { return m_productImage; }
            set
            {
                m_productImage = value;
                OnPropertyChanged("ProductImage");
            }
        }
    }

    /// <summary>
    /// The product list of the browser (ProductsListUC); a selection goes to the director.
    /// </summary>
    class CPicProductListVM : CBaseViewModel, IProductListControl
    {
        private readonly CFormDirector m_director;
        private List<CListItemVM> m_items = new List<CListItemVM>();
        private CListItemVM m_selectedItem;

        public CPicProductListVM(CFormDirector director)
        {
            m_director = director;
        }

        public List<CListItemVM> Items
        {
            get { return m_items; }
            set
            {
                m_items = value;
                OnPropertyChanged("Items");
            }
        }

        public CListItemVM SelectedItem
        {
            get { return m_selectedItem; }
            set
            {
                m_selectedItem = value;
                OnPropertyChanged("SelectedItem");
                // A cleared selection is announced to the view but is not sent to the director.
                if (value != null)
                {
                    m_director.handleProductSelected(value.Model);
                }
            }
        }

        public IProductListItem selectedItem
        {
            get { return m_selectedItem == null ? null : m_selectedItem.Model; }
        }

        public void initializeList()
        {
            reset();
        }

        public void reset()
        {
            // Clears the field directly and bypasses SelectedItem, so neither the view nor the
            // director hears of it.
            m_selectedItem = null;
            Items = new List<CListItemVM>();
        }

        public void addItem(IProductListItem item)
        {
            m_items.Add(new CListItemVM(item));
        }

        public void setSelected(string id)
        {
            // Takes the first item whose product id matches; no match gives null, which clears the
            // selection without calling the director.
            SelectedItem = m_items.FirstOrDefault(i => i.Model.productItem.id == id);
        }

        public void generatePreviews()
        {
            CImageManager.Instance.LoadProductImages(m_items.ToList());
        }
    }
}
