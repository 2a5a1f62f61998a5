/*
 * Holds the options a caller passes to the product browser dialog: allowed part classes, selection
 * flags, data locations, market area, language and filters. The public constructor checks the part
 * class list and chains to the protected one. The protected constructor sets up the attribute
 * filter dictionary, the table of supported market areas, the default UI language and the
 * telemetry defaults. The manufacturer and attribute filters are combined on demand into the
 * internal contentFilter used for product search. The market area table converts between area
 * codes and localized display names.
 */
using System;
using System.Collections.Generic;
using QProductBrowse.QProductBrowserForm;
using System.Windows.Forms;
using QProductBrowse.Common;
using RenriRix.Interfaces;

namespace QProductBrowse
{
    //Container for browser dialog settings

    public class CBrowseSettings
    {
        public Boolean familySelectionAllowed { get; set; }
        public Boolean sizeSelectionAllowed { get; set; }

        public CBrowserTelemetrySettings telemetrySettings { get; set; }

        /// <summary>
        /// Chains to the protected constructor first, so the dictionaries and defaults exist before
        /// the part classes are stored.
        /// </summary>
        public CBrowseSettings(List<int> pcs, CloudMode cMode):this()
        {
            // Null and empty lists are rejected, so partClassIds holds at least one id after this
            // constructor, although the public setter can still replace it.
            if (pcs == null || pcs.Count == 0)
                throw new ArgumentException("At least one part class must be defined.", "pcs");

            this.cloudMode = cMode;
            // The ids are copied into a new list, so later changes to the caller's list do not
            // reach these settings.
            this.partClassIds = new List<int>();
            this.partClassIds.AddRange(pcs);
        }

        public List<int> partClassIds { get; set; }

        public int processId { get; set; }

        public String localFolder { get; set; }

        public String manufacturerFilter
        {
            // A stored value "abc" is read back as "abc,General,Generic"; null or empty reads back
            // as empty, so no manufacturer filter is applied.
            get 
            {
                if (!String.IsNullOrEmpty(m_manuFilter))
                    return String.Format("{0},General,Generic", m_manuFilter);         //Multifilter containing also default values
                return string.Empty;
            }
            set { m_manuFilter = value; }
        }

        public String marketArea { get; set; }

        public String dalneNexUrl { get; set; }

        public String webFolder { get; set; }

        public CloudMode cloudMode { get; set; }

        public Int16 languageId { get; set; }

        /// <summary>
        /// Maximum version id for QModel xml, e.g. QMOD_XML_FILE_VERSION
        /// </summary>
        public Int16 qmdMaxVersionId { get; set; }

        public String qpdStream { get; set; }

        //This is used for internal product search purposes
        internal CProductSearchFilter contentFilter
        {
            get
            {
                // Only non-empty manufacturer and attribute values are copied in; when nothing is
                // set the filter reports empty and null is returned instead of an empty filter.
                CProductSearchFilter retVal = new CProductSearchFilter();
                if (!String.IsNullOrEmpty(this.manufacturerFilter))
                    retVal.manufacturer = this.manufacturerFilter;
                if (m_attributeFilters != null)
                {
                    foreach (KeyValuePair<int, string> item in m_attributeFilters)
                    {
                        if (!String.IsNullOrEmpty(item.Value))
                            retVal.attributeFilter[item.Key] = item.Value;
                    }
                }
                return (retVal.empty ? null : retVal);
            }
        }

        public void addAttributeFilter(int attrId, String attrValue)
        {
            // Setting the same attribute id again replaces the earlier value; a null or empty
            // value is kept here but skipped by contentFilter.
            m_attributeFilters[attrId] = attrValue;
        }

        public void clearAttributeFilters()
        {
            m_attributeFilters.Clear();
        }

        public List<string> marketAreaNames
        {
            get
            {
                // Names come out in the dictionary's enumeration order, and a new list is built on
                // each read.
                List<String> retVal = new List<String>();
                foreach (var kv in m_marketAreas)
                {
                    retVal.Add(kv.Value);
                }
                return retVal;
            }
        }

        public String marketAreaNameByCode(String maCode)
        {
            String searchStr = maCode;
            // Null, empty and "*" all mean the all-areas entry stored under the empty key; any
            // other code must match exactly, case included, or an ArgumentException is thrown.
            if (String.IsNullOrEmpty(maCode) || maCode == "*") 
                searchStr = "";
            foreach (var kv in m_marketAreas)
                if (searchStr == kv.Key)
                    return kv.Value;
            throw new ArgumentException("Market area code \"" + maCode + "\" not supported", "maCode");
        }

        public String marketAreaCodeByName(String maName)
        {
            // Reverse lookup by exact display name; an unknown name throws ArgumentException
            // rather than returning null.
            foreach (var kv in m_marketAreas)
                if (maName == kv.Value)
                    return kv.Key;
            throw new ArgumentException("Market area name \"" + maName + "\" not found", "maName");
        }

        #region protected_scope


        /// <summary>
        /// Maps a market area code to its localized display name; the empty code stands for all
        /// areas.
        /// </summary>
        private Dictionary<String, String> m_marketAreas;
        /// <summary>
        /// Attribute id to filter value, filled by addAttributeFilter and read by contentFilter.
        /// </summary>
        private Dictionary<Int32, String> m_attributeFilters;
        /// <summary>
        /// Raw manufacturer filter as set; the public getter adds the default entries when reading
        /// it.
        /// </summary>
        private String m_manuFilter;

        protected CBrowseSettings()
        {
            // Created first because addAttributeFilter, clearAttributeFilters and contentFilter
            // use it.
            m_attributeFilters = new Dictionary<int, string>();
            this.initMarketAreas();
            this.languageId = MagiQpdSrv.QpdSrv.defaultUILanguage();
            this.qmdMaxVersionId = 0;
            telemetrySettings = new CBrowserTelemetrySettings();
        }

        /// <summary>
        /// Builds a fresh table on each call; Dictionary.Add would throw if a code were listed
        /// twice.
        /// </summary>
        protected void initMarketAreas()
        {
            m_marketAreas = new Dictionary<string, string>();

            m_marketAreas.Add("", QProductBrowse.Properties.Resources.Settings_MarketArea_All);
            m_marketAreas.Add("FIN", QProductBrowse.Properties.Resources.Settings_MarketArea_Finland); 
            m_marketAreas.Add("SWE", QProductBrowse.Properties.Resources.Settings_MarketArea_Sweden);
            m_marketAreas.Add("GBR", QProductBrowse.Properties.Resources.Settings_MarketArea_England);          
            m_marketAreas.Add("DEU", QProductBrowse.Properties.Resources.Settings_MarketArea_Germany);
            m_marketAreas.Add("NOR", QProductBrowse.Properties.Resources.Settings_MarketArea_Norway);
            m_marketAreas.Add("FRA", QProductBrowse.Properties.Resources.Settings_MarketArea_France);
            m_marketAreas.Add("ESP", QProductBrowse.Properties.Resources.Settings_MarketArea_Spain);
            m_marketAreas.Add("ITA", QProductBrowse.Properties.Resources.Settings_MarketArea_Italy);
            m_marketAreas.Add("POL", QProductBrowse.Properties.Resources.Settings_MarketArea_Poland);
            m_marketAreas.Add("DNK", QProductBrowse.Properties.Resources.Settings_MarketArea_Denmark);
            m_marketAreas.Add("PRT", QProductBrowse.Properties.Resources.Settings_MarketArea_Portugal);
            m_marketAreas.Add("NLD", QProductBrowse.Properties.Resources.Settings_MarketArea_Netherlands);
            m_marketAreas.Add("BEL", QProductBrowse.Properties.Resources.Settings_MarketArea_Belgium);
            m_marketAreas.Add("ISL", QProductBrowse.Properties.Resources.Settings_MarketArea_Iceland);
            m_marketAreas.Add("EST", QProductBrowse.Properties.Resources.Settings_MarketArea_Estonia);
            m_marketAreas.Add("LTU", QProductBrowse.Properties.Resources.Settings_MarketArea_Lithuania);
            m_marketAreas.Add("LVA", QProductBrowse.Properties.Resources.Settings_MarketArea_Latvia);
            m_marketAreas.Add("RUS", QProductBrowse.Properties.Resources.Settings_MarketArea_Russia);
            m_marketAreas.Add("TUR", QProductBrowse.Properties.Resources.Settings_MarketArea_Turkey);
            m_marketAreas.Add("CHN", QProductBrowse.Properties.Resources.Settings_MarketArea_China);

        }

        #endregion
    }
}
