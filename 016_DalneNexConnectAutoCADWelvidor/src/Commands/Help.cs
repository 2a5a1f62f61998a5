/*
 * Registers MCCHelp on the insert command base and replaces all three operation steps. The
 * pre-operation initializes the product selection without the BelviLix check, and the operation
 * opens a custom browse. The post-operation does nothing and succeeds, so the insert base's own
 * post-operation never runs for this command.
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
    /// <summary>
    /// Help command on the insert base that browses without requiring BelviLix.
    /// </summary>
    public class Help : InsertCommandBase
    {
        #region  ========== Property ==========
        public static string CommandName => GetCommandName(typeof(Help));
        public override string CommandsName => CommandName;
        protected override string AppName => ((CommonSettings)MCCApp.AllSettings).AppName;

        public static ConnectFeatureInfo? FeatureInfo { get; set; }
        public override ConnectFeatureInfo? Info { get => FeatureInfo; set => FeatureInfo = value; }
        #endregion
        public Help()
        {
            productSelection = new ProductSelection((ApplicationSettings)MCCApp.AllSettings, this.Info);
            this.InvokeOnFeatureCreated();
        }
        [Command("MCCHelp")]
        public override void Execute()
        {
            base.Execute();
        }
        public override bool StartPreOperation(params object[] parameters)
        {
            // Replaces the base pre-operation, so BelviLix is not checked before help browsing.
            return productSelection.InitializeWithoutBelviLixCheck();
        }
        public override bool StartOperation(params object[] parameters)
        {
            // True when productSelection is null, when BrowseCustom returns true or null, or when
            // browsing returned false but BrowseResult marks a product as selected. For example, a
            // false browse whose BrowseResult.Type is ProductSelected still yields true.
            return productSelection?.BrowseCustom() is true or null || productSelection?.BrowseResult?.Type is BrowseResultType.ProductSelected;
        }
        public override bool StartPostOperation(params object[] parameters)
        {
            return true;
        }
    }
}
