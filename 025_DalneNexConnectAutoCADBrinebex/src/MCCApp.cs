/*
 * Serves as the module's entry point: it loads the module settings into the static AllSettings and
 * builds the module UI. Initialize does nothing unless the module runs standalone, and builds the
 * UI only when loading succeeds. The commands read AllSettings in their constructors, so it stays
 * null until InitializeOnStartup succeeds.
 */
using DalneNex.Connect.Common;
using DalneNex.Connect.Common.Data;
using DalneNex.Connect.Common.Enums;
using System.Collections.Generic;

namespace DalneNex.Connect.AutoCAD.Brinebex;

public class MCCApp : MCCAppBase
{
    public override string Key { get; protected set; } = "Brinebex";
    public static AppSettings AllSettings { get; private set; }

    public override string ManufacturerId => "4d2b23eb-f268-4566-b331-7df4e91d0439";

    public void Initialize()
    {
        if (!IsStandalone)
        {
            return;
        }

        if (InitializeOnStartup(true))
        {
            InitializeModuleUIOnStartup();
        }
    }

    public override bool InitializeOnStartup(bool checkForUpdates)
    {
        try
        {
            // Any exception during loading is passed to HandleError and turns into a false result,
            // leaving AllSettings unchanged.
            LoadModule<AppSettings>(checkForUpdates, out var settings);
            AllSettings = settings;
        }
        catch (System.Exception ex)
        {
            ErrorUtils.HandleError(ex);
            return false;
        }

        return true;
    }

    public override bool InitializeModuleUIOnStartup(List<ConnectFeatureInfo>? featureInfos = null)
    {
        // Feature infos, when given, are applied to the settings' buttons before the UI is built
        // from those settings.
        if (featureInfos != null)
        {
            AllSettings.ApplyFeatureInfosToButtons(featureInfos);
        }

        return InitializeModuleUIOnStartup(AllSettings);
    }

    public override bool TryUpdateModuleFeaturesAndUI(List<ConnectFeatureInfo> featureInfos)
    {
        ApplyChanges(featureInfos);
        AllSettings.ApplyFeatureInfosToButtons(featureInfos);

        return TryUpdateModuleUI();
    }
}
