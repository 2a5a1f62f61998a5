/*
 * Registers the MCCReload AutoCAD command, whose operation step delegates to the shared
 * ReloadCommandLogic and passes its result back as the operation outcome. Construction follows the
 * same pattern as the other commands: the product selection is built from the application
 * settings, and then the feature-created notification is raised.
 */
#region  ========== Namespace ==========
using Autodesk.AutoCAD.Runtime;
using DalneNex.Connect.AutoCAD.Commands;
using DalneNex.Connect.Common;
using DalneNex.Connect.Common.Commands;
using DalneNex.Connect.Common.Data;
using RenriRix;
using RenriRix.Handlers;
using Command = Autodesk.AutoCAD.Runtime.CommandMethodAttribute;
#endregion

namespace DalneNex.Connect.AutoCAD.Welvidor.Commands
{
    public class Reload : CommandBase
    {
        #region  ========== Property ==========
        public static string CommandName => GetCommandName(typeof(Reload));
        public override string CommandsName => CommandName;
        protected override string AppName => ((CommonSettings)MCCApp.AllSettings).AppName;

        public static ConnectFeatureInfo? FeatureInfo { get; set; }
        /// <summary>
        /// Reads and writes the static FeatureInfo, so one value is shared by all Reload instances.
        /// </summary>
        public override ConnectFeatureInfo? Info { get => FeatureInfo; set => FeatureInfo = value; }
        #endregion
        public Reload()
        {
            productSelection = new ProductSelection((ApplicationSettings)MCCApp.AllSettings, this.Info);
            this.InvokeOnFeatureCreated();
        }
        [Command("MCCReload")]
        public override void Execute()
        {
            base.Execute();
        }

        public override bool StartOperation(params object[] parameters)
        {
            return ReloadCommandLogic.ReloadRequestedCommand();
        }
    }
}
