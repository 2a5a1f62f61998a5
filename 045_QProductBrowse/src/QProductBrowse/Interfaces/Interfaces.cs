/*
 * Declares the callback delegates, state enums and interfaces through which the browser's form,
 * dialogs and its list, tree and presentation controls talk to each other. IBrowserForm hands out
 * the form's controls, and IBrowserDialog receives the user's actions through its handle methods.
 * Items travel between them as IProductItem and its tree, list and properties variants.
 * CPicProductListVM implements IProductListControl and passes a chosen item to its director's
 * handleProductSelected, and CSearchParamsVM passes its filter to the director's
 * handleProductSearch.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using MagiQpdSrv;
using QProductBrowse.Common;
using QProductBrowse.QProductBrowserForm;
using QProductBrowse.QProductBrowserForm.QProductBrowseThreading;

namespace QProductBrowse.Interfaces
{
    public delegate void stringHandler(string msg);

    public delegate void psItemsHandler(CProductSearchItem[] items);

    internal delegate void threadExceptionHandler(CUnhandledThreadException ex);

    public enum BrowseState
    {
        Normal,
        Search
    }

    /// <summary>
    /// Undef is the first member, so it is the value of an unset NodeCategory.
    /// </summary>
    public enum NodeCategory
    {
        Undef,
        Generic,
        Standard,
        Manufacturer
    }

    /// <summary>
    /// None comes first, so it is the value of an unset ThreadedOperation.
    /// </summary>
    public enum ThreadedOperation
    {
        None,
        ContentIndexUpdate,
        FetchTreeItems,
        FetchListItems,
        FetchListSubItems,
        FetchSearchResults,
        LoadListPreviewImages,
        LoadWireframeImages
    }

    /// <summary>
    /// A catalogue item of the browser together with its process information.
    /// </summary>
    public interface IProductItem
    {
        CProductSearchItem productItem { get; }
        CProductProcessInfo processInfo { get; }
        /// <summary>
        /// Copies another item's state into this one; CPropertySizeListITem calls it right after
        /// its base takes the other item's product item.
        /// </summary>
        void copyFrom(IProductItem pi);
    }

    /// <summary>
    /// A node of the browse tree.
    /// </summary>
    public interface IProductBrowseItem : IProductItem
    {
        bool draft { get; set; }
        bool isVirtualNode { get; }
        bool isDbRoot { get; }
        NodeCategory category { get; }
        void addSubNode(IProductBrowseItem subNode);
        void combineNode(IProductBrowseItem node);
        void removeNodeAt(int index);
        int subNodeCount();
    }

    /// <summary>
    /// An item of the product list (a family or a size).
    /// </summary>
    public interface IProductListItem : IProductItem
    {
    }

    /// <summary>
    /// A product shown in the properties dialogs, with its sizes.
    /// </summary>
    internal interface IProductPropertiesItem : IProductItem
    {
        List<CPropertySizeListITem> sizes { get; }
        bool hasWebLink { get; }
        bool hasDesignSoftware { get; }
        bool hasProperties { get; }
    }

    public interface IPresentationControl
    {
        void display(IProductItem pi);
        void reset();
    }

    public interface IBrowseControl
    {
        bool enabled { get; set; }
        IProductBrowseItem selectedItem { get; }
        void addNode(IProductBrowseItem bi);
        bool replaceNode(IProductBrowseItem bi);
        void copyFrom(IBrowseControl ctrl);
        void reset();
        void sort();
        void showNode(string name);
    }

    public interface IProductListControl
    {
        IProductListItem selectedItem { get; }
        void initializeList();
        void reset();
        void addItem(IProductListItem item);
        /// <summary>
        /// Picks an item by its product id; in CPicProductListVM an unknown id clears the
        /// selection.
        /// </summary>
        void setSelected(string id);
        void generatePreviews();
    }

    internal interface IBrowserForm
    {
        IPresentationControl gmModelControl { get; }
        IPresentationControl productInfoControl { get; }
        IBrowseControl browseControl { get; }
        IProductListControl productListControl { get; }
        CheckedListBox partClassControl { get; }
        ListBox MarketAreaControl { get; }
        Form mainForm { get; }
        Control productSelectionControl { get; }
        CheckBox sizeSelectionControl { get; }
        void setDataSourceSettings(string path, bool useCloud);
        void setStatusText(string status);
        void setTabControlState(bool enabled);
        void setDescriptionLanguages(Dictionary<int, string> lngs, int selectedLngId);
        void refreshProductList();
        void setProductControlsVisibility(bool pVisible);
    }

    /// <summary>
    /// settingsUpdated is a plain MethodInvoker event, so listeners get no arguments and must read
    /// settings themselves.
    /// </summary>
    internal interface IBrowserDialog
    {
        CBrowseSettings settings { get; }
        event MethodInvoker settingsUpdated;
        bool showDialog(CBrowseSettings settings);
        void handleAccept();
        void handleClosing();
        void handleBrowseSelected(IProductBrowseItem pi);
        void handleBrowseStateChange(BrowseState state);
        void handleGeomTypeChange();
        void handleLocalFolderBrowse();
        /// <summary>
        /// Takes a ready filter; CSearchParamsVM builds a fresh one for each search.
        /// </summary>
        void handleProductSearch(CProductSearchFilter psf);
        void handleProductSelected(IProductItem pi);
        void handlePartClassChange(List<int> partClasses);
        void handleMarketAreaChange();
        void handleLanguageChange(string selectedLng);
        void handleSourceChange(bool useCloud);
    }
}
