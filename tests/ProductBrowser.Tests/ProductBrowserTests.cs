/*
 * Drives the product browser's non-window parts against a temporary catalogue. settings() applies
 * browse settings that point at the catalogue folder to the shared product searcher. fetch()
 * starts one of CThreadManager's background fetches and blocks until its callback delivers. The
 * tests walk the tree from databases to groups, families and sizes, filter it by market area,
 * build search filters through CSearchParamsVM, and create properties items through the factory.
 * The applied settings and CThreadManager.instance are static, so each test applies its settings
 * or a conf before it fetches.
 */
using Xunit;
using MagiQpdSrv;
using QProductBrowse;
using QProductBrowse.Common;
using QProductBrowse.QProductBrowserForm;
using QProductBrowse.QProductBrowserForm.QProductBrowseThreading;
using QProductBrowse.SrcProperties;
using QProductProperties;
using RenriRix.Interfaces;

namespace ProductBrowser.Tests;

/// <summary>
/// D4 through the browser's own pieces as the director joins them: the settings go to every product searcher
/// (CQproductBrowser, as on settingsUpdated), the tree and a node's products come from the background fetches of
/// CThreadManager, searches from the search tab's view model, the properties item from the factory the properties
/// dialogs open with. The windows themselves (WinForms/WPF) cannot open on Linux.
/// </summary>
public class ProductBrowserTests : IDisposable
{
    /// <summary>
    /// xUnit creates a new instance for each test, so each test gets its own catalogue; its Folder
    /// is what the settings and the properties conf point at.
    /// </summary>
    private readonly Catalogue catalogue = new Catalogue();

    public void Dispose() => catalogue.Dispose();

    /// <summary>
    /// Builds settings for the jet fan part class only, on-premises only, reading from the
    /// catalogue folder. The empty default market area leaves the tree unfiltered: both databases
    /// come back.
    /// </summary>
    private CBrowseSettings settings(string marketArea = "")
    {
        var s = new CBrowseSettings(new List<int> { (int)partClassId.pcIdJetFan }, CloudMode.OnPremisesOnly)
        {
            localFolder = catalogue.Folder,
            marketArea = marketArea
        };
        // Only the market-area test uses the returned object; the other tests rely on this static
        // apply alone.
        CQproductBrowser.applySettings(s);
        return s;
    }

    /// <summary> Starts a background fetch and waits for its delivery (null when nothing was delivered). </summary>
    private static CProductSearchItem[] fetch(Action<QProductBrowse.Interfaces.psItemsHandler> start, List<int> threads = null)
    {
        // TrySetResult keeps a second delivery from throwing, so only the first set of items is
        // returned.
        var delivered = new TaskCompletionSource<CProductSearchItem[]>();
        start(items =>
        {
            // Records the callback's thread so a test can check that it differs from the test
            // thread; a null list skips this.
            threads?.Add(Environment.CurrentManagedThreadId);
            delivered.TrySetResult(items);
        });
        // Waits at most two seconds; on timeout it returns null instead of throwing, and the
        // test's next use of the result fails.
        return delivered.Task.Wait(TimeSpan.FromSeconds(2)) ? delivered.Task.Result : null;
    }

    /// <summary>
    /// Keeps delivery order, so comparing codes also checks how the items are sorted.
    /// </summary>
    private static string[] codes(CProductSearchItem[] items) => items.Select(i => i.code).ToArray();

    [Fact]
    public void BrowseTree_NodeProductsAreFetchedInTheBackground()
    {
        settings();
        var threads = new List<int>();

        // The database nodes may arrive in any order, hence the OrderBy before comparing.
        var databases = fetch(cb => CThreadManager.instance.fetchTreeItems(cb), threads);
        Assert.Equal(new[] { "Acme", "Generic" }, databases.Select(d => d.desc).OrderBy(d => d));
        Assert.All(databases, d => Assert.True(d.isDatabase()));

        var generic = databases.Single(d => d.desc == "Generic");
        // Expanding a database yields exactly one product group in this catalogue; expanding that
        // group yields the families.
        var groups = fetch(cb => CThreadManager.instance.fetchListItems(generic, cb), threads);
        var group = Assert.Single(groups);
        Assert.True(group.isProductGroup());

        var products = fetch(cb => CThreadManager.instance.fetchListItems(group, cb), threads);
        Assert.Equal(new[] { "DVA", "KSO", "ULA" }, codes(products));
        Assert.All(products, p => Assert.True(p.isProductFamily()));
        // Every callback recorded so far ran off the test thread.
        Assert.DoesNotContain(Environment.CurrentManagedThreadId, threads);

        // products[1] is KSO, the middle of the three sorted codes; expanding a family yields its
        // sizes.
        var sizes = fetch(cb => CThreadManager.instance.fetchListItems(products[1], cb));
        Assert.Equal(new[] { "KSO-100", "KSO-125" }, codes(sizes));
        // productId gives a size node's own code and a family node's family code.
        Assert.Equal("KSO-125", CProductItemUtils.productId(sizes[1]));
        Assert.Equal("KSO", CProductItemUtils.productId(products[1]));
    }

    [Fact]
    public void MarketArea_FiltersTreeAndProducts()
    {
        // With market area SWE, one database remains and the ULA family drops out of the group.
        settings("SWE");

        var databases = fetch(cb => CThreadManager.instance.fetchTreeItems(cb));
        var generic = Assert.Single(databases);
        var group = fetch(cb => CThreadManager.instance.fetchListItems(generic, cb)).Single();
        Assert.Equal(new[] { "DVA", "KSO" }, codes(fetch(cb => CThreadManager.instance.fetchListItems(group, cb))));

        // The market area names the settings offer map back to their codes; "All" is no filter.
        var all = settings();
        Assert.Equal("", all.marketAreaCodeByName(all.marketAreaNameByCode("*")));
        // The unfiltered settings applied again bring both databases back, so the filter does not
        // linger from the earlier call.
        Assert.Equal(2, fetch(cb => CThreadManager.instance.fetchTreeItems(cb)).Length);
    }

    [Fact]
    public void SearchByText_QuickTextReplacesCodeCriterion_NothingFoundIsReported()
    {
        settings();
        // Only quick text is set; searchFilter is read from the view model again at each fetch, so
        // later edits take effect.
        var search = new CSearchParamsVM(null) { QuickText = "valve" };
        Assert.Equal(new[] { "DVA", "KSO", "ULA" }, codes(fetch(cb => CThreadManager.instance.fetchSearchResults(search.searchFilter, cb))));

        // While quick text is set, a code criterion of ULA does not narrow the result, and all
        // three families still come back.
        var codeCriterion = (CBoundarySearchProperty)search.addCriterion(search.AvailableCriteria.Single(c => c.PropertyType == ePropertyTypes.Code));
        codeCriterion.Value1 = "ULA";
        Assert.Equal(3, fetch(cb => CThreadManager.instance.fetchSearchResults(search.searchFilter, cb)).Length);
        // With the quick text cleared, the code criterion filters on its own.
        search.QuickText = "";
        Assert.Equal(new[] { "ULA" }, codes(fetch(cb => CThreadManager.instance.fetchSearchResults(search.searchFilter, cb))));

        var notices = new List<string>();
        QProductBrowse.Interfaces.stringHandler onNotice = msg => notices.Add(msg);
        // The handler is attached to the shared singleton, so the finally block detaches it again.
        CThreadManager.instance.noticeMessage += onNotice;
        try
        {
            search.QuickText = "no such product";
            bool delivered = false;
            // When nothing matches, the result callback is not invoked and only the notice
            // arrives, so the test polls for the notice instead of using fetch().
            CThreadManager.instance.fetchSearchResults(search.searchFilter, items => delivered = true);
            Assert.True(SpinWait.SpinUntil(() => notices.Count > 0, TimeSpan.FromSeconds(2)));
            Assert.False(delivered);
            Assert.Equal(QProductBrowse.Properties.Resources.Search_No_Products_Found, Assert.Single(notices));
        }
        finally
        {
            CThreadManager.instance.noticeMessage -= onNotice;
        }
    }

    [Fact]
    public void SearchByNumericBoundaries_FlowAndPressureDropRange()
    {
        settings();
        var search = new CSearchParamsVM(null);
        // A flow of 25 in Value1 alone keeps DVA and KSO and drops ULA.
        var flow = (CBoundarySearchProperty)search.addCriterion(search.AvailableCriteria.Single(c => c.PropertyType == ePropertyTypes.AirFlow));
        flow.Value1 = 25.ToString();
        Assert.Equal(new[] { "DVA", "KSO" }, codes(fetch(cb => CThreadManager.instance.fetchSearchResults(search.searchFilter, cb))));

        var dp = (CBoundarySearchProperty)search.addCriterion(search.AvailableCriteria.Single(c => c.PropertyType == ePropertyTypes.AirDpRange));
        // With BetweenIndex, Value1 and Value2 are the lower and upper bound; 130 to 200 leaves
        // only DVA.
        dp.SelectedIndex = CBoundarySearchProperty.BetweenIndex;
        dp.Value1 = 130.ToString();
        dp.Value2 = 200.ToString();
        Assert.Equal(new[] { "DVA" }, codes(fetch(cb => CThreadManager.instance.fetchSearchResults(search.searchFilter, cb))));

        // A range whose upper bound is below its lower one is not valid and does not filter.
        dp.Value2 = 100.ToString();
        // With 130 to 100 the criterion reports the invalid-value message, and the result falls
        // back to the flow-only DVA and KSO.
        Assert.False(dp.ValidateValues(out string error));
        Assert.Equal(QProductBrowse.Properties.Resources.Search_Invalid_Value, error);
        Assert.Equal(new[] { "DVA", "KSO" }, codes(fetch(cb => CThreadManager.instance.fetchSearchResults(search.searchFilter, cb))));
    }

    [Fact]
    public void PropertiesDialogItem_SizeOfFamilyWithItsSizes()
    {
        // applyTo returns true for the existing catalogue file; the end of this test shows false
        // for a missing one.
        var conf = new ProductPropertiesConf(Path.Combine(catalogue.Folder, "mc_generic_air.qpdcat"), partClassId.pcIdJetFan, 0, "");
        Assert.True(conf.applyTo(CProductSearchManager.instance.productSearcher));

        // Given a size code, the item is that size, and its sizes list holds every size of the
        // family, itself included.
        CProductPropertiesItem size = CProductPropertiesItemFactory.createItem(conf.pcId, "KSO", "KSO-125", null, CProcessInfo.empty);
        Assert.True(size.productItem.isProductSize());
        Assert.Equal("KSO-125", CProductItemUtils.productId(size.productItem));
        Assert.Equal(new[] { "KSO-100", "KSO-125" }, size.sizes.Select(s => s.productItem.code));

        // A null size code yields the family item, which still lists both sizes.
        CProductPropertiesItem family = CProductPropertiesItemFactory.createItem(conf.pcId, "KSO", null, null, CProcessInfo.empty);
        Assert.True(family.productItem.isProductFamily());
        Assert.Equal(2, family.sizes.Count);

        var missing = new ProductPropertiesConf(Path.Combine(catalogue.Folder, "none.qpdcat"), partClassId.pcIdJetFan, 0, "");
        Assert.False(missing.applyTo(CProductSearchManager.instance.productSearcher));
    }
}
