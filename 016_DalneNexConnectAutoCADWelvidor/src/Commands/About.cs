/*
 * Registers the MCCAbout AutoCAD command, whose operation step shows the about dialog. Execute
 * only hands control to the inherited command flow. The constructor builds the product selection
 * from the shared application settings.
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
    public class About : CommandBase
    {
        #region  ========== Property ==========
        public static string CommandName => GetCommandName(typeof(About));
        public override string CommandsName => CommandName;
        protected override string AppName => ((CommonSettings)MCCApp.AllSettings).AppName;

        public static ConnectFeatureInfo? FeatureInfo { get; set; }
        /// <summary>
        /// Reads and writes the static FeatureInfo, so every About instance sees one shared value.
        /// </summary>
        public override ConnectFeatureInfo? Info { get => FeatureInfo; set => FeatureInfo = value; }
        #endregion
        public About()
        {
            productSelection = new ProductSelection((ApplicationSettings)MCCApp.AllSettings, this.Info);
            this.InvokeOnFeatureCreated();
        }
        [Command("MCCAbout")]
        public override void Execute()
        {
            base.Execute();
        }
        public override bool StartOperation(params object[] parameters)
        {
            AboutBoxManager.ShowAboutDialog();
            // Returns true whatever the outcome of the dialog.
            return true;
        }
    }
}
