/*
 * Wraps product search results in item objects that carry process info, builds a tree of product
 * sizes for display, and manages telemetry clients. CProductItem pairs a search item with a
 * process-info object that it creates itself. CSizeItem extends it with a name, children and a
 * parent link. It orders siblings by the numbers in their names, collapses single-child chains
 * with Minimize, and then attaches search items to nodes whose dash-joined full name equals an
 * item's code. ExternalTelemetryProviders is a lazily created single instance that, after Init,
 * keys each provider by client id, initializes them, forwards events and closes them on Close.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using MagiQpdSrv;
using QProductBrowse.Interfaces;
using QProductBrowse.Common;

namespace QProductBrowse
{
    /// <summary>
    /// Proxy class for CProductSearchItem
    /// </summary>
    internal class CProductItem: IProductItem
    {
        /// <summary>
        /// The wrapped search item; it stays null until set through the constructor, productItem,
        /// Product or copyFrom.
        /// </summary>
        private CProductSearchItem m_Psi;
        private CProductProcessInfo m_processInfo; 
        /// <summary>
        /// Chains to the protected constructor so the process-info object exists before the search
        /// item is stored.
        /// </summary>
        public CProductItem(CProductSearchItem pProductSearchItem):this()
        {
            m_Psi = pProductSearchItem;
        }

        public CProductSearchItem productItem
        {
            get
            {
                return m_Psi;
            }
            set
            {
                m_Psi = value;
            }
        }

        public IProductItem owner
        {
            get;
            set;
        }

        public CProductProcessInfo processInfo
        { 
            get 
            {
                return m_processInfo;
            }
        }

        public void copyFrom(IProductItem pi)
        {
            m_Psi = pi.productItem;
            // The search item reference is taken over, while pi's process info is handed to this
            // item's existing process-info object rather than replacing it.
            m_processInfo.copyProcessFrom(pi.processInfo);
        }

        protected CProductItem()
        {
            // Created with this item as its owner and empty process info; every constructor path,
            // including CSizeItem's implicit base call, passes through here.
            m_processInfo = new CProductProcessInfo(this, CProcessInfo.empty);
        }

    }

    public class ExternalTelemetryProviders
    {
        abstract class Provider : IDisposable
        {
            protected bool disposed;

            public abstract string ClientId
            { get; }

            /// <summary>
            /// Set by Init, so Init must run before SendEvent.
            /// </summary>
            private MagiTelemetry.Lib.ITelemetryClient telemetryClient;

            public Provider()
            {}

            public virtual void Init()
            {
                // The client is created for this provider's ClientId, with an enabler built from
                // the registry key and value that CCommonUtils supplies.
                telemetryClient = MagiTelemetry.Lib.Classes.MagiTelemetryClient.CreateClient(ClientId,
                    MagiTelemetry.Lib.Server.TelemetryLibraryDefault,
                    MagiTelemetry.Lib.Classes.MagiTelemetryEnabler.FromRegistry(
                        CCommonUtils.mainRegistryKey(), CCommonUtils.telemetrySwRegistryValue(), true));
            }
            public virtual void Close()
            {
                // Close does nothing on an already disposed provider, whereas a second Dispose
                // throws.
                if (disposed)
                    return;
                Dispose();
            }

            public void SendEvent(string eventId, object eventData)
            {
                // Events after disposal are refused with ObjectDisposedException.
                if (disposed)
                    throw new ObjectDisposedException(string.Empty);
                telemetryClient.SendEvent(eventId, eventData);
            }

            public void Dispose()
            {
                // A second Dispose throws; only the flag is set here, and the telemetry client
                // object is left as it is.
                if (disposed)
                    throw new ObjectDisposedException(string.Empty);
                disposed = true;
            }
        }

        class DefaultProvider : Provider
        {
            public DefaultProvider()
            { }

            public override string ClientId
            {
                // Fixed client id; it is also this provider's key in the providers dictionary, so
                // it must differ from every other provider's id.
                get { return "<DEFAULT_TELEMETRY_CLIENT_ID>"; }
            }
        }

        class RenriRixProvider : Provider
        {
            public RenriRixProvider()
            { }

            public override string ClientId
            {
                get
                {
                    return "<CLOUD_CONTROLLER_TELEMETRY_CLIENT_ID>";
                }
            }
            public override void Init()
            {
                base.Init();
                // Subscribes so that telemetry requests raised by the RenriRix metrics handler are
                // forwarded through SendEvent; Close removes the subscription.
                RenriRix.Handlers.TelemetryHandler.MetricsHandler.TelemetryRequest += TelemetryEvent;
            }

            public override void Close()
            {
                // Unsubscribes before disposal, so this handler cannot pass a request to a
                // disposed provider.
                RenriRix.Handlers.TelemetryHandler.MetricsHandler.TelemetryRequest -= TelemetryEvent;
                base.Close();
            }

            void TelemetryEvent(RenriRix.Interfaces.TelemetryRequestData e)
            {
                SendEvent(e.Id, e.Metric);
            }

        }


        /// <summary>
        /// Created on the first read of Instance and reused afterwards.
        /// </summary>
        static ExternalTelemetryProviders instance = null;

        Dictionary<string, Provider> providers;

        ExternalTelemetryProviders()
        {
            this.providers = new Dictionary<string, Provider>();
        }


        public static ExternalTelemetryProviders Instance
        {
            get
            {
                if (null == instance)
                    instance = new ExternalTelemetryProviders();
                return instance;
            }
        }

        public void Init()
        {
            // All providers are registered before any is initialized; a second Init without Close
            // throws on the duplicate client id key.
            var providers = CreateProviderObjects();
            foreach (var provider in providers)
            {
                this.providers.Add(provider.ClientId, provider);
            }

            foreach (var provider in this.providers.Values)
            {
                provider.Init();
            }
        }

        public void Close()
        {
            // Closes every provider and empties the dictionary, so Init can be called again
            // afterwards.
            foreach (var provider in providers.Values)
            {
                provider.Close();
            }
            providers.Clear();

        }

        public void SendEvent(string eventId, object eventData)
        {
            // With no providers, as before Init or after Close, events are dropped silently.
            if (0 == providers.Count)
                return;

            // Only one provider receives the event: the first one the dictionary enumerates.
            var provider = providers.First().Value;
            provider.SendEvent(eventId, eventData);
        }


        ICollection<Provider> CreateProviderObjects()
        {
            // Two providers: the default one and the RenriRix one.
            List<Provider> retVal = new List<Provider>() { new DefaultProvider(), new RenriRixProvider() };
            return retVal;
        }
        

    }

    #region reference types_helpers

    /// <summary>
    /// This extended CProductItem holds selected item, search string
    /// and a reference to parent item.
    /// </summary>
    internal class CSizeItem : CProductItem, IComparable
    {
        bool m_isSelected;
        bool m_isExpanded;

        /// <summary>
        /// Joins node names both in FullName and in the names merged by Minimize.
        /// </summary>
        public static string SEPARATOR = "-";
        public static string ROOT = "ROOT";

        public CSizeItem(string pName)
        {
            this.Name = pName;
            this.Items = new System.Collections.Generic.List<CSizeItem>();
        }

        public bool IsSelected
        {
            get { return m_isSelected; }
            set { m_isSelected = value; }
        }

        public bool IsExpanded
        {
            get { return m_isExpanded; }
            set { m_isExpanded = value; }
        }

        public string Name
        { get; set; }

        public System.String FullName
        {
            get
            {
                // Walks up the Parent links: node "B" under parent "A" gives "A-B", and a node
                // with no parent returns its own name.
                return (Parent == null) ? this.Name : this.Parent.FullName + CSizeItem.SEPARATOR + this.Name;
            }
        }

        public bool IsRoot
        {
            get
            {
                // Exact, case-sensitive match on "ROOT".
                return string.Equals(this.Name, ROOT);
            }
        }

        public System.Collections.Generic.List<CSizeItem> Items { get; set; }

        public CSizeItem Parent { get; set; }

        public CProductSearchItem Product
        {
            get { return this.productItem; }
            set { this.productItem = value; }
        }

        public int CompareTo(object obj)
        {
            // This item is placed before any object that is not a CSizeItem.
            if (!(obj is CSizeItem))
                return -1;
            var a = obj as CSizeItem;
            string s1 = a.Name.Trim(), s2 = this.Name.Trim();
            double v1, v2;
            bool b1 = double.TryParse(s1, out v1);
            bool b2 = double.TryParse(s2, out v2);
            // Ascending order is tried by plain numbers, then DN followed by digits, then digits
            // after a non-word character, then trailing digits, and finally by name; e.g. this
            // "10" against "5" gives Sign(10 - 5) = 1, so "10" sorts after "5".
            if (b1 && b2)
                return Math.Sign(v2 - v1);
            //
            string pattern = @"(DN\d+)";
            System.Text.RegularExpressions.Match r1 = System.Text.RegularExpressions.Regex.Match(s1, pattern);
            System.Text.RegularExpressions.Match r2 = System.Text.RegularExpressions.Regex.Match(s2, pattern);
            if (r1.Success && r2.Success)
            {
                // Substring(2) drops the "DN": this "DN25" against "DN100" gives (int)(25 - 100) =
                // -75, so DN25 sorts first.
                b1 = double.TryParse(r1.Value.Substring(2), out v1);
                b2 = double.TryParse(r2.Value.Substring(2), out v2);
                if (b1 && b2)
                    return (int)(v2 - v1);
            }
            //
            pattern = @"(\w{0}\W\d+\W*)";
            r1 = System.Text.RegularExpressions.Regex.Match(s1, pattern);
            r2 = System.Text.RegularExpressions.Regex.Match(s2, pattern);
            if (r1.Success && r2.Success)
            {
                string ss1 = System.Text.RegularExpressions.Regex.Replace(r1.Value, @"\W", string.Empty);
                string ss2 = System.Text.RegularExpressions.Regex.Replace(r2.Value, @"\W", string.Empty);
                b1 = double.TryParse(ss1, out v1);
                b2 = double.TryParse(ss2, out v2);
                if (b1 && b2 && v1 != v2)
                    return (int)(v2 - v1);
            }
            //
            pattern = @"(\w+\d+$)";
            r1 = System.Text.RegularExpressions.Regex.Match(s1, pattern);
            r2 = System.Text.RegularExpressions.Regex.Match(s2, pattern);
            if (r1.Success && r2.Success)
            {
                r1 = System.Text.RegularExpressions.Regex.Match(s1, @"\d+$");
                r2 = System.Text.RegularExpressions.Regex.Match(s2, @"\d+$");
                b1 = double.TryParse(r1.Value, out v1);
                b2 = double.TryParse(r2.Value, out v2);
                if (b1 && b2 && v1 != v2)
                    return (int)(v2 - v1);
            }
            // The fallback compares the untrimmed names as strings.
            return this.Name.CompareTo(a.Name);
        }

        public void Minimize()
        {
            // A single child is merged into this node: "A" with only child "B" becomes "A-B" and
            // adopts B's children, then the check repeats so that longer single-child chains
            // collapse fully.
            if (this.Items.Count == 1)
            {
                CSizeItem onlyChild = this.Items.ElementAt(0);
                this.Name = this.Name + CSizeItem.SEPARATOR + onlyChild.Name;
                this.Items.Clear();
                this.Items.AddRange(onlyChild.Items);
                this.Minimize();
            }
            else
                foreach (var item in this.Items)
                {
                    // Every child that survives merging gets its Parent set here, so FullName
                    // reflects the merged names afterwards.
                    item.Parent = this;
                    item.Minimize();
                }
        }

        public void SetRootItems(System.Collections.Generic.List<CProductSearchItem> pItems, QProductBrowse.Interfaces.IProductItem pOwner)
        {
            bool isThisSearchItem = false;
            foreach (CProductSearchItem item in pItems)
            {
                // Codes are matched against the dash-joined FullName, so the Parent links must
                // already be in place; when several items match, the last one is kept.
                if (item.code == this.FullName)
                {
                    this.Product = item;
                    this.owner = pOwner;
                    isThisSearchItem = true;
                }
            }
            if (isThisSearchItem)
                pItems.Remove(this.Product);
            foreach (var item in this.Items)
            {
                // Recurses into every child with the same, shrinking list.
                item.SetRootItems(pItems, pOwner);
            }
        }
    }
    #endregion
}
