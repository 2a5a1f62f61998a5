/*
 * Registers the MCCContact AutoCAD command, which builds a contact report, sends it by email and
 * returns whether sending succeeded. Before the report is built, the user is told if an offline
 * configuration is in use.
 */
#region  ========== Namespace ==========
using Autodesk.AutoCAD.Runtime;
using DalneNex.Connect.AutoCAD.Commands;
using DalneNex.Connect.Common;
using DalneNex.Connect.Common.Data;
using RenriRix;
using RenriRix.Enums;
using RenriRix.Handlers;
using Command = Autodesk.AutoCAD.Runtime.CommandMethodAttribute;
#endregion

namespace DalneNex.Connect.AutoCAD.Welvidor.Commands
{
    public class Contact : CommandBase
    {
        #region  ========== Property ==========
        public static string CommandName => GetCommandName(typeof(Contact));
        public override string CommandsName => CommandName;
        protected override string AppName => ((CommonSettings)MCCApp.AllSettings).AppName;

        public static ConnectFeatureInfo? FeatureInfo { get; set; }
        public override ConnectFeatureInfo? Info { get => FeatureInfo; set => FeatureInfo = value; }
        #endregion
        public Contact()
        {
            // Info is read at this moment, so a FeatureInfo assigned after construction does not
            // reach this ProductSelection.
            productSelection = new ProductSelection((ApplicationSettings)MCCApp.AllSettings, this.Info);
            this.InvokeOnFeatureCreated();
        }
        [Command("MCCContact")]
        public override void Execute()
        {
            base.Execute();
        }
        public override bool StartOperation(params object[] parameters)
        {
            ReportHandler.IfUsingOfflineConfigInformUser();
            var report = ReportHandler.CreateReport(ReportType.Contact);
            // The email result becomes the operation result, so a failed send makes the operation
            // report false.
            return ReportHandler.SendReportViaEmail(report);
        }
    }
}
