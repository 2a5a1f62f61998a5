using System.Collections.Generic;

namespace RenriRix.Data
{
    /// <summary>
    /// What a browse request tells the product service: the caller, its platform and language, the page to open, the
    /// units, and the operation's data.
    /// </summary>
    public class DalneNexConnectionInfo
    {
        public string Application { get; set; }
        public string AppVersion { get; set; }
        public string Platform { get; set; }
        public string PluginVersion { get; set; }
        public string ControllerVersion { get; set; }
        public string Language { get; set; }
        public string MarketArea { get; set; }
        public string FeatureKey { get; set; }
        public string LandingPageKey { get; set; }
        public string LandingPageUrl { get; set; }
        public string SubPage { get; set; }
        public bool IsCustom { get; set; }
        public bool IsBelviLixUser { get; set; }
        public string UserIdHash { get; set; }
        public bool CreateFamilyDatabase { get; set; }
        public bool CreateSizeDatabase { get; set; }
        public PresentationUnits VentilationUnits { get; set; }
        public PresentationUnits PipingUnits { get; set; }
        public PresentationUnits RadiatorUnits { get; set; }
        public List<string> ManufacturerFilter { get; set; }
        public string OperationName { get; set; }
        public object OperationData { get; set; }
    }

    /// <summary>
    /// Units in which pressure drop, flow and velocity are shown.
    /// </summary>
    public class PresentationUnits
    {
        public MagiQpdSrv.unitId DpUnit { get; set; }
        public MagiQpdSrv.unitId QvUnit { get; set; }
        public MagiQpdSrv.unitId VeUnit { get; set; }
    }
}
