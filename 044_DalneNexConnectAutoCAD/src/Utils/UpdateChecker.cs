using System;
using DalneNex.Connect.Common;

namespace DalneNex.Connect.AutoCAD.Utils
{
    /// <summary>
    /// Update check of the Connect plug-in for AutoCAD, against the plug-in updater service of the configuration.
    /// </summary>
    public class UpdateChecker : UpdateCheckerBase
    {
        protected override string UpdateUrlKey => "DalneNexPluginUpdater";

        protected override Version CurrentVersion => typeof(UpdateChecker).Assembly.GetName().Version;
    }
}
