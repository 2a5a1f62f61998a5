/*
 * Registers the MCCAppLogo AutoCAD command on the common command base without overriding any
 * operation step, so its behavior comes entirely from the inherited hooks. It is built the same
 * way as the other commands.
 */
#region  ========== Namespace ==========
using Autodesk.AutoCAD.Runtime;
using DalneNex.Connect.AutoCAD.Commands;
using DalneNex.Connect.Common;
using DalneNex.Connect.Common.Data;
using RenriRix;
using Command = Autodesk.AutoCAD.Runtime.CommandMethodAttribute;
#endregion

namespace DalneNex.Connect.AutoCAD.Welvidor.Commands
{
    public class DalneNexLogo : CommandBase
    {
        #region  ========== Property ==========
        public static string CommandName => GetCommandName(typeof(DalneNexLogo));
        public override string CommandsName => CommandName;
        protected override string AppName => ((CommonSettings)MCCApp.AllSettings).AppName;

        public static ConnectFeatureInfo? FeatureInfo { get; set; }
        /// <summary>
        /// Backed by the static FeatureInfo, so all instances of this command share one feature
        /// info value.
        /// </summary>
        public override ConnectFeatureInfo? Info { get => FeatureInfo; set => FeatureInfo = value; }
        #endregion
        public DalneNexLogo()
        {
            productSelection = new ProductSelection((ApplicationSettings)MCCApp.AllSettings, this.Info);
            this.InvokeOnFeatureCreated();
        }
        [Command("MCCAppLogo")]
        public override void Execute()
        {
            base.Execute();
        }
    }
}
