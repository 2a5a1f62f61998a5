/*
 * Holds the inputs for opening a product's properties page: the calling application, version,
 * platform and language, the part class with family and variant ids, two flags, and an optional
 * operating point.
 */
using MagiQpdSrv;
using RenriRix.Interfaces;

namespace RenriRix.Args
{
    public class DalneNexProductPropertiesArgs : IDalneNexProductPropertiesArgs
    {
        public string Application { get; set; }
        public string AppVersion { get; set; }
        public string Platform { get; set; }
        public string Language { get; set; }
        public partClassId PartClassId { get; set; }
        public string FamilyQpdId { get; set; }
        public string VariantQpdId { get; set; }
        public bool HideNotFoundException { get; set; }
        public bool HideFailedToGetPermalinkExceptions { get; set; }
        public CloudOperationData OperationData { get; set; }
    }

    /// <summary>
    /// The operating point a properties page opens with.
    /// </summary>
    public class CloudOperationData
    {
        /// <summary>
        /// Each amount goes with its unit string; nothing here checks units or ranges.
        /// </summary>
        public double flow { get; set; }
        public string flowUnit { get; set; }
        public double dptot { get; set; }
        public string dptotUnit { get; set; }
    }
}
