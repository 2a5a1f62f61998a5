/*
 * Holds the user's product search criteria and turns them into the string-encoded filters of a
 * CProductSearch. Each criterion is a plain property. The indexer maps a searchCriteriaId to its
 * encoded string, where an empty or null result means the criterion is unset, and applyTo pushes
 * every set criterion into the search in a fixed order. Numeric criteria are prefixed with a unit
 * id from the units captured at construction, so the receiver knows how to read the values.
 * Attribute criteria come from the nested CAttributeFilter, each encoded as the attribute id
 * followed by its value.
 */
using System;
using System.Drawing;

using MagiQpdSrv;
using QProductBrowse.Common;


namespace QProductBrowse.QProductBrowserForm
{
    internal class CProductSearchFilter
    {
        #region data
        /// <summary>
        /// Units in effect when the filter was built. Only reset assigns it, and only the
        /// constructors call reset, so later changes to CUnits.current do not alter the unit ids
        /// this filter emits.
        /// </summary>
        CUnits m_units;
        #endregion

        #region constructors
        public CProductSearchFilter()
        {
            // The attribute filter must exist before reset runs, because reset also clears it; the
            // other constructors chain here so they get the same setup.
            attributeFilter = new CAttributeFilter();
            reset();
        }
        public CProductSearchFilter(string quickTxt) : this()
        {
            quickText = quickTxt;
        }
        public CProductSearchFilter(string pcode, string dsc) : this()
        {
            code = pcode;
            description = dsc;
        }
        #endregion

        #region properties
        public double airLpA { get; set; }
        public CAttributeFilter attributeFilter { get; private set; }
        public string code { get; set; }
        public Size connectionSize { get; set; }
        public string description { get; set; }
        public double dpMaxAir { get; set; }
        public double dpMaxLiq { get; set; }
        public double dpMinAir { get; set; }
        public double dpMinLiq { get; set; }
        public double flowAir { get; set; }
        public double flowLiq { get; set; }
        public double ipNumber { get; set; }
        public double ipCmpMode { get; set; }
        public double height { get; set; }
        public InstallationTypes installation { get; set; }
        public bool isAdjustable { get; set; }
        public double length { get; set; }
        public string manufacturer { get; set; }
        public string quickText { get; set; }
        /// <summary>
        /// True when no criterion would narrow the search: strings empty, numbers zero,
        /// installation None, connection size empty and no attribute values. Length and height
        /// count as unset when not positive, matching the encoders that skip them.
        /// </summary>
        public bool empty 
        {
            get
            {
                return
                    string.IsNullOrEmpty(code) &&
                    string.IsNullOrEmpty(description) &&
                    string.IsNullOrEmpty(quickText) &&
                    string.IsNullOrEmpty(manufacturer) &&
                    flowAir == 0 &&
                    flowLiq == 0 &&
                    ipNumber == 0 &&
                    dpMinAir == 0 &&
                    dpMaxAir == 0 &&
                    dpMinLiq == 0 &&
                    dpMaxLiq == 0 &&
                    airLpA == 0 &&
                    installation == InstallationTypes.None &&
                    !isAdjustable &&
                    connectionSize.IsEmpty &&
                    length <= 0 &&
                    height <= 0 &&
                    attributeFilter.empty;
            }
        }
        public static int maxResultsDb { get {return 5000;} }
        public static int maxResultsUI { get { return 300; } }
        #endregion

        #region operator overloading
        /// <summary>
        /// Encodes one criterion for CProductSearch.addFilter. Text criteria are returned
        /// unchanged, and numeric ones become a unit id and their values joined with a pipe. Ids
        /// without a case here return an empty string, which addCriteria treats as unset.
        /// </summary>
        public string this[searchCriteriaId criteria]
        { 
            get
            {
                switch (criteria)
                { 
                    case searchCriteriaId.code : 
                        return code;
                    case searchCriteriaId.desc : 
                        return description;
                    case searchCriteriaId.quickFilter:
                        return quickText;
                    case searchCriteriaId.manufacturer:
                        return manufacturer;
                    case searchCriteriaId.airQvBetween :
                        return flowCriteriaAsString(true);
                    case searchCriteriaId.airDpBetween :
                        return dpCriteriaAsString(true);
                    case searchCriteriaId.liqQvBetween:
                        return flowCriteriaAsString(false);
                    case searchCriteriaId.liqDpBetween:
                        return dpCriteriaAsString(false);
                    case searchCriteriaId.airLpALessThan:
                        return airLpACriteriaAsString();
                    case searchCriteriaId.installation:
                        return installationCriteriaAsString();
                    case searchCriteriaId.adjustable :
                        return isAdjustableCriteriaAsString();
                    case searchCriteriaId.connectionSize:
                        return connectionSizeCriteriaAsString();
                    case searchCriteriaId.length:
                        return lengthCriteriaAsString();
                    case searchCriteriaId.height:
                        return heightCriteriaAsString();
						case searchCriteriaId.ipValueEq:
                		return ipCriteriaAsString();

                    default :
                        return "";
                }
            }
        }
        #endregion

        #region public methods
        /// <summary>
        /// Adds every set criterion to ps: manufacturer first, then the text criteria, then
        /// attribute filters, then the numeric and flag criteria. Criteria that encode to null or
        /// empty are skipped, so a filter whose empty property is true adds nothing.
        /// </summary>
        public void applyTo(CProductSearch ps)
        { 
            if (ps == null)
            { 
                throw new ArgumentNullException("ps");
            }

            addCriteria(ps, searchCriteriaId.manufacturer);

            // A non-empty quick filter replaces code and description; those two are only added
            // when quickText encodes to empty.
            if (! addCriteria(ps, searchCriteriaId.quickFilter))
            { 
                addCriteria(ps, searchCriteriaId.code);
                addCriteria(ps, searchCriteriaId.desc );
            }

            addCriteria(ps, attributeFilter);
            addCriteria(ps, searchCriteriaId.installation);
			addCriteria(ps, searchCriteriaId.ipValueEq);
            addCriteria(ps, searchCriteriaId.connectionSize);
            addCriteria(ps, searchCriteriaId.length);
            addCriteria(ps, searchCriteriaId.width);
            addCriteria(ps, searchCriteriaId.height);
            addCriteria(ps, searchCriteriaId.adjustable);
            addCriteria(ps, searchCriteriaId.airQvBetween);
            addCriteria(ps, searchCriteriaId.liqQvBetween);
            addCriteria(ps, searchCriteriaId.ipValueEq);
            addCriteria(ps, searchCriteriaId.airDpBetween);
            addCriteria(ps, searchCriteriaId.liqDpBetween);
            addCriteria(ps, searchCriteriaId.airLpALessThan);
            addCriteria(ps, searchCriteriaId.sort);
        }
        #endregion

        #region private methods
        
        /// <summary>
        /// Return true if at least one criteria has been added
        /// </summary>
        /// <param name="ps"></param>
        /// <param name="criteriaId"></param>
        /// <returns></returns>
        private bool addCriteria(CProductSearch ps, searchCriteriaId criteriaId)
        { 
            // A null or empty encoding, for example isAdjustable false or flowAir 0, means the
            // criterion is unset and no filter is added.
            string cs = this[criteriaId];
            if (!string.IsNullOrEmpty(cs))
            {
                ps.addFilter(criteriaId, cs);
                return true;
            }
            return false;
        }
        /// <summary>
        /// Adds one attribute criterion per attribute id, encoded as the id, a pipe and the
        /// filter's value for that id; for example, id 12 with value v gives "12|v". Returns true
        /// when at least one was added.
        /// </summary>
        private bool addCriteria(CProductSearch ps, CAttributeFilter attrFilter)
        { 
            if (ps == null)
            { 
                throw new ArgumentNullException("ps");
            }
            if (attributeFilter == null )
            { 
                throw new ArgumentNullException("attrFilter");
            }
            int critCount = 0;
            foreach (int attrId in attrFilter.attributeIds)
            { 
                string cs = attrId.ToString() + "|" + attrFilter[attrId];
                if (! string.IsNullOrEmpty(cs))
                { 
                    ps.addFilter(searchCriteriaId.attribute, cs );
                    critCount++;
                }
            }
            return critCount > 0;
        }
        private void reset()
        {
            // Every text criterion starts as an empty string rather than null, and every number
            // starts at zero, so the empty property and the encoders see them as unset.
            code = "";
            description = "";
            quickText = "";
            manufacturer = "";
            flowAir = 0.0;
            flowLiq = 0.0;
            ipNumber = 0.0;
            ipCmpMode = 0.0;
            dpMinAir = 0.0;
            dpMaxAir = 0.0;
            dpMinLiq = 0.0;
            dpMaxLiq = 0.0;
            airLpA = 0.0;
            installation = InstallationTypes.None;
            connectionSize = new Size();
            isAdjustable = false;
            // Captured once here; every unit-prefixed encoding below reads this snapshot.
            m_units = CUnits.current;

            attributeFilter.reset();
        }
        /// <summary>
        /// Encodes the length unit id (ToString("D") writes the enum's numeric value), a flag, a
        /// fixed 1.0 and the dimensions. Size holds integers, so Width &gt; 0.5 means a width of at
        /// least 1. For example, Width 200 and Height 100 give "&lt;id&gt;|1|1.0|200|100", while
        /// Width 0 and Height 50 give "&lt;id&gt;|0|1.0|50|0".
        /// </summary>
        private string connectionSizeCriteriaAsString()
        { 
            if (connectionSize.IsEmpty)
            { 
                return "";
            }
            string cs = ((lengthUnitIds)m_units.lengthUnitId).ToString("D");

            if (connectionSize.Width > 0.5)
            {
                cs += "|1|1.0|" + connectionSize.Width.ToString() + "|" + connectionSize.Height.ToString();
            }
            else
            { 
                cs += "|0|1.0|" + connectionSize.Height.ToString() + "|0";
            }

            return cs;

        }
        /// <summary>
        /// Uses the same layout as a single-dimension connection size; for example, height 300
        /// gives "&lt;lengthUnitId&gt;|0|1.0|300". Non-positive heights are unset.
        /// </summary>
        private string heightCriteriaAsString()
        { 
            if (height <= 0)
            { 
                return "";
            }
            string cs = ((lengthUnitIds)m_units.lengthUnitId).ToString("D") + "|0|1.0|" + height.ToString();
            return cs;
        }
        /// <summary>
        /// Same layout as height; for example, length 1200 gives "&lt;lengthUnitId&gt;|0|1.0|1200".
        /// </summary>
        private string lengthCriteriaAsString()
        {
            if (length <= 0)
            {
                return "";
            }
            string cs = ((lengthUnitIds)m_units.lengthUnitId).ToString("D") + "|0|1.0|" + length.ToString();
            return cs;
        }
        /// <summary>
        /// Air and liquid flow are independent, and each side is unset at 0. Each side uses its own
        /// flow unit; for example, flowAir 250 gives "&lt;airQvUnitId&gt;|250".
        /// </summary>
        private string flowCriteriaAsString(bool isAir)
        {
            if (flowAir == 0 &&  isAir)
            {
                return "";
            }
            if (flowLiq == 0 && ! isAir)
            {
                return "";
            }

            if (isAir)
            {
                string cs = ((qvUnitIds)m_units.airQvUnitId).ToString("D") + "|" + flowAir.ToString();
                return cs;
            }
            else
            { 
                string cs = ((qvUnitIds)m_units.liqQvUnitId).ToString("D") + "|" + flowLiq.ToString();
                return cs;
            }
        }
		/// <summary>
		/// Encodes the comparison mode, then the IP number; for example, mode 1 and number 54 give
		/// "1|54". An IP number of 0 means unset whatever the mode.
		/// </summary>
		private string ipCriteriaAsString()
		{
		  if (ipNumber == 0) return "";
			string cs = ipCmpMode.ToString() + "|" + ipNumber.ToString();
			return cs;
		}
        /// <summary>
        /// A side counts as set when either its minimum or maximum is non-zero, and both bounds are
        /// then sent; for example, an air range of 0 to 50 gives "&lt;airDpUnitId&gt;|0|50".
        /// </summary>
        private string dpCriteriaAsString(bool isAir)
        { 
            if (dpMinAir == 0 && dpMaxAir == 0 && isAir)
            { 
                return "";
            }
            if (dpMinLiq == 0 && dpMaxLiq == 0 && !isAir)
            {
                return "";
            }

            if (isAir)
            {
                string cs = ((pressureUnitIds)m_units.airDpUnitId).ToString("D") + "|" + dpMinAir.ToString() + "|" + dpMaxAir.ToString();
                return cs;
            }
            else
            { 
                string cs = ((pressureUnitIds)m_units.liqDpUnitId).ToString("D") + "|" + dpMinLiq.ToString() + "|" + dpMaxLiq.ToString();
                return cs;
            }
        }

        /// <summary>
        /// Sound level limit in the current sound unit, unset at 0; for example, 35 gives
        /// "&lt;lpUnitId&gt;|35".
        /// </summary>
        private string airLpACriteriaAsString()
        {
            if (airLpA == 0)
            {
                return "";
            }
            string cs = ((soundUnitIds)m_units.lpUnitId).ToString("D") + "|" + airLpA.ToString();
            return cs;
        }
        /// <summary>
        /// Maps the installation type to a one-letter code. Any, and every value without a case
        /// including None, gives an empty string and so no filter.
        /// </summary>
        private string installationCriteriaAsString()
        { 
            switch (installation) 
            { 
                case InstallationTypes.Any :
                    return "";
                case InstallationTypes.Ceiling:
                    return "C";
                case InstallationTypes.Floor :
                    return "F";
                case InstallationTypes.Sill:
                    return "S";
                case InstallationTypes.Wall:
                    return "W";
                default :
                    return "";
            }
        }
        /// <summary>
        /// Only a true value is sent, as "1"; false returns null, which addCriteria treats the same
        /// as an empty string.
        /// </summary>
        private string isAdjustableCriteriaAsString()
        {
            if (isAdjustable) { return "1"; }
            return null;
        }
        #endregion
    }
}
