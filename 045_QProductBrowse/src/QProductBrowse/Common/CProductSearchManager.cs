/*
 * Lazily created, process-wide holder for the shared product searcher and the two filters applied
 * to it. Setting either filter resets the searcher's filters and applies both again, the active
 * filter first, then the common one, skipping any that are null or empty. The searcher getter
 * refreshes the application symbol on every access. Dispose disposes the searcher and clears the
 * instance, so the next access builds a new manager.
 */
using System;
using MagiQpdSrv;
using QProductBrowse.QProductBrowserForm;

namespace QProductBrowse.Common
{
    class CProductSearchManager : IDisposable
    {
        /// <summary>
        /// Created on first access to instance and cleared by Dispose.
        /// </summary>
        protected static CProductSearchManager m_instance;
        private CProductSearch m_ps;
        private CProductSearchFilter m_psFilter;    //Filter for default/specific filter i.e. filter for opened tab for current tab model
        private CProductSearchFilter m_commmonFilter;   //Filter for commmon filter i.e. filter defined as common filter by user
        /// <summary>
        /// Write-only; assigning it applies the filters to the shared searcher at once.
        /// </summary>
        public CProductSearchFilter activeFilter
        {
            set
            {
                m_psFilter = value;
                applyFiltersTo(m_ps);
            }
        }

        public CProductSearchFilter commonFilter
        {
            get
            {
                return m_commmonFilter;
            }
            set
            {
                m_commmonFilter = value;
                applyFiltersTo(m_ps);
            }
        }

        public static CProductSearchManager instance
        {
            get
            {
                if (m_instance == null)
                {
                    m_instance = new CProductSearchManager();
                }

                return m_instance;
            }
        }

        public CProductSearch productSearcher
        {
            get
            {
                if (m_ps != null)
                {
                    // Set the application symbol here, before returning productsearcher,
                    // as application symbol might be changed from cloud
                    m_ps.setApplicationSymbol(CBrowserModule.applicationSymbol);                     
                }
                return m_ps;
            }
            set
            {
                m_ps = value;
            }
        }

        /// <summary>
        /// Resetting first stops filters from piling up over repeated assignments, so ps ends with
        /// exactly the non-empty active and common filters.
        /// </summary>
        public void applyFiltersTo(CProductSearch ps)
        {
            ps.resetFilters();
            if (m_psFilter != null)
            {
                if(!m_psFilter.empty)
                {
                    // Apply active (specific/default to current model) filter
                    m_psFilter.applyTo(ps);
                }
            }
            if (m_commmonFilter != null)
            {
                if(!m_commmonFilter.empty)
                {
                    // Apply common filter
                    m_commmonFilter.applyTo(ps);
                }
            }
        }

        public void Dispose()
        {
            m_instance = null;
            m_ps.Dispose();
            m_ps = null;
        }

        /// <summary>
        /// Copies filters through their text form. The target is reset even when parsing fails; the
        /// result is the return value of setFiltersFromText.
        /// </summary>
        static public bool copyPsFilter(CProductSearch psSource, CProductSearch psTarget)
        {
            String psFilter = "";
            psSource.getFiltersAsText(ref psFilter);
            psTarget.resetFilters();
            bool retVal = psTarget.setFiltersFromText(psFilter);

            return retVal;
        }

        /// <summary>
        /// Builds a separate searcher carrying the current application symbol; the constructor uses
        /// it for the shared searcher.
        /// </summary>
        static public CProductSearch createProductSearch()
        {
            CProductSearch ps = new CProductSearch();
            ps.setApplicationSymbol(CBrowserModule.applicationSymbol);
            return ps;
        }

        protected CProductSearchManager()
        {
            m_ps = createProductSearch();
        }
    }
}
