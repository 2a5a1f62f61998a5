// Temporary copy of the RenriRix (035) types the product browser calls, until 035 builds them (issue 8, helper
// "renririx"); then this file goes and QProductBrowse references 035. The cloud product browser is not here: a
// properties request to it answers not successful.
using System;

namespace RenriRix.Interfaces
{
    public enum CloudMode
    {
        OnPremisesOnly,
        Cloud
    }

    public class TelemetryRequestData
    {
        public string Id { get; set; }

        public object Metric { get; set; }
    }

    public interface IPropertiesResult
    {
        Boolean Success { get; set; }
    }
}

namespace RenriRix.Args
{
    public class CloudOperationData
    {
        public double flow { get; set; }
        public string flowUnit { get; set; }
        public double dptot { get; set; }
        public string dptotUnit { get; set; }
    }

    public class DalneNexProductPropertiesArgs
    {
        public string Application { get; set; }
        public string FamilyQpdId { get; set; }
        public string Language { get; set; }
        public MagiQpdSrv.partClassId PartClassId { get; set; }
        public string VariantQpdId { get; set; }
        public bool HideNotFoundException { get; set; }
        public bool HideFailedToGetPermalinkExceptions { get; set; }
        public CloudOperationData OperationData { get; set; }
    }
}

namespace RenriRix.Handlers
{
    public class TelemetryHandler
    {
        public static TelemetryHandler MetricsHandler { get; } = new TelemetryHandler();

        public event Action<RenriRix.Interfaces.TelemetryRequestData> TelemetryRequest;
    }
}

namespace RenriRix
{
    public class DalneNexBrowserCtrl
    {
        class Result : RenriRix.Interfaces.IPropertiesResult
        {
            public Boolean Success { get; set; }
        }

        public static DalneNexBrowserCtrl Instance { get; } = new DalneNexBrowserCtrl();

        public RenriRix.Interfaces.IPropertiesResult BrowseProperties(RenriRix.Args.DalneNexProductPropertiesArgs args)
        {
            return new Result { Success = false };
        }
    }
}
