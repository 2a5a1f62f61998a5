/*
 * Registers MCCSearchProducts on the insert command base. After the inherited pre-operation
 * succeeds, it points the insert-without-closing handler at this command's
 * InsertProductWithoutClosingHandler, so product inserts go through this instance. The operation
 * and post-operation steps are inherited unchanged.
 */
#region  ========== Namespace ==========
using Autodesk.AutoCAD.Runtime;
using DalneNex.Connect.AutoCAD.Commands;
using DalneNex.Connect.Common;
using DalneNex.Connect.Common.Data;
using RenriRix;
using RenriRix.Data;
using RenriRix.Handlers;
using RenriRix.ViewModels;
using System.Windows;
using Command = Autodesk.AutoCAD.Runtime.CommandMethodAttribute;
#endregion

namespace DalneNex.Connect.AutoCAD.Welvidor.Commands
{
    public class Search : InsertCommandBase
    {
        #region  ========== Property ==========
        public static string CommandName => GetCommandName(typeof(Search));
        public override string CommandsName => CommandName;
        protected override string AppName => ((CommonSettings)MCCApp.AllSettings).AppName;

        public static ConnectFeatureInfo? FeatureInfo { get; set; }
        /// <summary>
        /// Shares the static FeatureInfo across all Search instances.
        /// </summary>
        public override ConnectFeatureInfo? Info { get => FeatureInfo; set => FeatureInfo = value; }
        #endregion
        public Search()
        {
            productSelection = new ProductSelection((ApplicationSettings)MCCApp.AllSettings, this.Info);
            this.InvokeOnFeatureCreated();
        }
        [Command("MCCSearchProducts")]
        public override void Execute()
        {
            base.Execute();
        }
        public override bool StartPreOperation(params object[] parameters)
        {
            bool result = base.StartPreOperation(parameters);
            // The handler is set only on success, so a failed pre-operation leaves any earlier
            // handler in place and still returns false.
            if (result)
                InsertWithoutClosingHandler.InsertProductHandler = new InsertProductHandler(InsertProductWithoutClosingHandler);
            return result;
        }
    }
}
