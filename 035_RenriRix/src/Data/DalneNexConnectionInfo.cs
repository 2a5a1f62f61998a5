using System.Collections.Generic;
using RenriRix.Enums;
using RenriRix.Interfaces;

namespace RenriRix.Data
{
    /// <summary>
    /// What a browse request tells the product service: the caller, its platform and language, the page to open, the
    /// units, and the operation's data.
    /// </summary>
    public class DalneNexConnectionInfo : IDalneNexSearchProductsArgs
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
        public string UserIdHash { get; set; }
        public bool CreateFamilyDatabase { get; set; }
        public bool CreateSizeDatabase { get; set; }
        public PresentationUnits VentilationUnits { get; set; }
        public PresentationUnits PipingUnits { get; set; }
        public PresentationUnits RadiatorUnits { get; set; }
        public List<string> ManufacturerFilter { get; set; }
        public string OperationName { get; set; }
        public object OperationData { get; set; }
        public BelviLixDatasetInfo DatasetInfo { get; set; }
        public ApplicationInfo ApplicationInfo { get; set; }
        public MagiQpdSrv.disciplineId Discipline { get; set; }
        public List<MagiQpdSrv.disciplineId> Disciplines { get; set; }
        public MagiQpdSrv.partClassId PartClass { get; set; }
        public List<MagiQpdSrv.partClassId> PartClasses { get; set; }
        public ConnectSettings ConnectSettings { get; set; }
        public AuthenticationInformation AuthenticationInformation { get; set; }

        public bool HasDatasetInfoAvailable => DatasetInfo != null && DatasetInfo.HasDatasetInfoAvailable;
        public bool HasAuthenticationInformation => AuthenticationInformation != null;
    }

    /// <summary>
    /// Units in which pressure drop, flow and velocity are shown.
    /// </summary>
    public class PresentationUnits : IPresentationUnits
    {
        public MagiQpdSrv.unitId DpUnit { get; set; }
        public MagiQpdSrv.unitId QvUnit { get; set; }
        public MagiQpdSrv.unitId VeUnit { get; set; }
    }

    /// <summary>
    /// What the product page checks of the products the drawing has.
    /// </summary>
    public class ConnectSettings
    {
        public ObsoleteChoiceEnum ObsoleteChoice { get; set; }
        public UpdateableChoiceEnum UpdateableChoice { get; set; }
    }

    /// <summary>
    /// Units of the radiator products.
    /// </summary>
    public class RadiatorPresentationUnits : PresentationUnits, IRadiatorPresentationUnits
    {
    }
}
