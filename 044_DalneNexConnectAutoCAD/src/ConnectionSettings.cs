/*
 * Fills a connection-info object with fixed defaults on construction: application identity, a
 * platform string built from the AutoCAD year, English locale, database-creation flags and
 * presentation units. Radiator units, manufacturer filter and operation fields start null.
 */
using BelviLix.Plugins.CAD.Utils;
using RenriRix.Data;

namespace DalneNex.Connect.AutoCAD;

public class ConnectionSettings : DalneNexConnectionInfo
{
    public ConnectionSettings()
    {
        Application = "belvilix";
        AppVersion = "MC181";
        Platform = $"autocad_{ACADUtils.GetAutoCADYear()}";
        PluginVersion = string.Empty;
        Language = "en-GB";
        MarketArea = string.Empty;
        CreateFamilyDatabase = true;
        CreateSizeDatabase = false;
        VentilationUnits = new PresentationUnits
        {
            DpUnit = MagiQpdSrv.unitId.Pascal,
            QvUnit = MagiQpdSrv.unitId.CubicMetersPerSecond,
            VeUnit = MagiQpdSrv.unitId.MetersPerSecond
        };
        // Piping differs from ventilation only in pressure-drop unit, millibar instead of pascal.
        PipingUnits = new PresentationUnits
        {
            DpUnit = MagiQpdSrv.unitId.Millibar,
            QvUnit = MagiQpdSrv.unitId.CubicMetersPerSecond,
            VeUnit = MagiQpdSrv.unitId.MetersPerSecond
        };
        RadiatorUnits = null;
        ManufacturerFilter = null;
        OperationName = null;
        OperationData = null;
    }
}
