/*
 * Registers the MCCALINSP command, which draws supply and return pipes to the connection sets of
 * selected radiators from the configured manufacturer. StartPreOperation gathers radiator handles
 * and keeps those whose manufacturer attribute matches and that have a connection set. It stores
 * these pairs in RadiatorAndConnSetHandles for StartOperation. StartOperation asks the user for a
 * pipe series, size, centre height and spacing. For each radiator port it then creates a main pipe
 * at the supply or return height and joins the port to it, adding a short stub first when the port
 * is not vertical. SizeExists maps a port's own size onto a size the chosen series offers.
 */
using Autodesk.AutoCAD.Runtime;
using BelviLix.Plugins;
using BelviLix.Plugins.CAD.Utils;
using BelviLix.Plugins.MagiCOM;
using DalneNex.Connect.AutoCAD.Bratevel.Views;
using DalneNex.Connect.AutoCAD.Commands;
using DalneNex.Connect.AutoCAD.Utils;
using DalneNex.Connect.Common;
using DalneNex.Connect.Common.Data;
using DalneNex.Connect.Common.Product;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Windows.Media.Media3D;

namespace DalneNex.Connect.AutoCAD.Bratevel.Commands
{
    /// <summary>
    /// ---------------------------------------------------------------------
    /// THIS FILE AND ITS CONTENTS (InsertPipes) ARE OPTIONAL, 
    /// CAN BE DEFINED WITH ANOTHER NAME AND CAN BE REMOVED 
    /// AFTER COMPLETING DEVELOPMENT SO IT IS NOT WORTH 
    /// LEARNING THE COMMON STRUCTURE DEEPLY.
    /// It is recommended to learn from Insert.cs.
    /// ---------------------------------------------------------------------
    /// </summary>
    public sealed class InsertPipes : InsertCommandBase
    {
        /// <summary>
        /// Reset to true at the start of each StartPreOperation and cleared by SizeExists after its
        /// first notice, so at most one size-substitution message appears per run, even across many
        /// radiators and both ports.
        /// </summary>
        public static bool ShowPipeSizeMessage = false;

        private readonly MagiComUtils magiCom;
        /// <summary>
        /// Maps each radiator handle to its connection set handle. StartPreOperation fills it and
        /// StartOperation reads it, so both must run on the same instance in that order.
        /// </summary>
        private Dictionary<string, string> RadiatorAndConnSetHandles { get; set; } = new Dictionary<string, string>();

        /// <summary>
        /// Info reads the static FeatureInfo, which every InsertPipes instance shares.
        /// </summary>
        public InsertPipes() : base()
        {
            productSelection = new ProductSelection(MCCApp.AllSettings, Info);

            // Intentionally called last to allow Info set up before making real commands.
            InvokeOnFeatureCreated();

            // The handles of objects are NOT needed in insert operation. The larger the less communication.
            Info.CollectObjectHandles = false;

            magiCom = MagiComUtils.GetMagiComUtilsInstance();
        }

        public static string CommandName {
            get
            {
                return GetCommandName(typeof(InsertPipes));
            }
        }
        public static ConnectFeatureInfo FeatureInfo { get; set; }
        public override string CommandsName
        {
            get
            {
                return InsertPipes.CommandName;
            }
        }

        public override ConnectFeatureInfo Info
        {
            get
            {
                return FeatureInfo;
            }
            set
            {
                FeatureInfo = value;
            }
        }

        protected override string AppName
        {
            get { return MCCApp.AllSettings.AppName; }
        }

        /// <summary>
        /// UsePickSet lets radiators selected before MCCALINSP is typed be taken by
        /// ACADUtils.ObjectsSelected without a prompt.
        /// </summary>
        [CommandMethod("MCCALINSP", CommandFlags.UsePickSet)]
        public override void Execute()
        {
            base.Execute();
        }

        public override bool StartPreOperation(params object[] parameters)
        {
            try
            {
                // CLIENT: Initialize product manufacturer and type from settings or from user
                if (!productSelection.Initialize(parameters))
                {
                    return false; // Operation cancelled
                }
                //------------------------------------------------------------------------------
                // ACAD: Get the template and selected radiator handles
                RadiatorAndConnSetHandles.Clear();
                ShowPipeSizeMessage = true;
                AcadHandlesList radiatorHandles;
                if (ACADUtils.ObjectsSelected(out List<string> selectedObjs))
                {
                    radiatorHandles = new AcadHandlesList(selectedObjs);
                }
                else
                {
                    SelectObjectsRetVal retVal2 = SelectObjectsRetVal.Cancel;
                    radiatorHandles = ACADUtils.SelectObjects(
                        "Select the radiators where the pipes should be inserted, Enter to accept, ESC to end command",
                        out retVal2, false);
                }
                //------------------------------------------------------------------------------
                // ACAD-CLIENT: Filter Bratevel radiators
                foreach (string radiatorHandle in radiatorHandles)
                {
                    // Contains is case-sensitive and matches substrings, so any manufacturer text
                    // that includes the configured ManufacturerName passes; empty or missing
                    // attributes are skipped.
                    string manufacturer = magiCom.GetPartAttribute<string>(radiatorHandle,
                        "/part/product/manufacturer");
                    if (string.IsNullOrEmpty(manufacturer) || !manufacturer.Contains(MCCApp.AllSettings.ManufacturerName))
                    {
                        continue;
                    }
                    string radConnSetHandle = magiCom.GetRadiatorConnectionSetHandle(radiatorHandle);
                    if (!string.IsNullOrEmpty(radConnSetHandle))
                    {
                        // Radiators without a connection set are dropped. A handle listed twice
                        // would make Add throw, and the catch turns that into a false return.
                        RadiatorAndConnSetHandles.Add(radiatorHandle, radConnSetHandle);
                    }
                }
                return true;
            }
            catch
            {
                return false;
            }
        }

        public override bool StartOperation(params object[] parameters)
        {
            try
            {
                // Having no qualifying radiators is not an error: the command ends successfully
                // without showing the dialog.
                if (!RadiatorAndConnSetHandles.Any())
                {
                    return true;
                }
                // ACAD: Create pipe pairs among selected radiators' connection sets
                var pipeSeries = MCUtils.GetProjectPipeSeries();
                // Each series gets the pseudo-size "Connection set size" at index 0: its sizes are
                // copied, the list is cleared, and they are re-added behind it. Choosing this
                // entry means each port's own size is used, mapped through SizeExists.
                foreach (var pipeSerie in pipeSeries)
                {
                    var sizes = new List<MagiProjPipeSerieSize>(pipeSerie.Sizes);
                    pipeSerie.Sizes.Clear();
                    pipeSerie.Sizes.Add(new MagiProjPipeSerieSize("Connection set size"));
                    pipeSerie.Sizes.AddRange(sizes);
                }
                var viewModel = new PipeSelectionViewModel(AppName, pipeSeries);
                var view = new PipeSelectionView(viewModel);
                // ShowDialog returns bool?. Cancelling returns false and skips all pipe creation,
                // and a null result would throw in the cast and end in the catch.
                if ((bool)view.ShowDialog())
                {
                    var connSize = viewModel.SelectedPipeSeriesSize.Name.Equals("Connection set size");
                    foreach (var kvp in RadiatorAndConnSetHandles)
                    {
                        string radiatorHandle = kvp.Key;
                        string radConnSetHandle = kvp.Value;
                        Point3D suppPos = default;
                        Vector3D suppDir = default, suppNormal = default;
                        double suppSize = default;
                        // A false result skips the whole radiator, including its return pipes.
                        var isSupplyRaised = magiCom.GetConnectionSetSupplyPortData(radConnSetHandle, ref suppPos, ref suppDir,
                            ref suppNormal, ref suppSize);
                        if (!isSupplyRaised)
                        {
                            continue;
                        }
                        // The port counts as vertical when its angle to (0,0,-1) rounds to 0
                        // degrees, that is, under about half a degree. A vertical port gets one
                        // pipe straight to the main; any other port first gets a stub along its
                        // own direction.
                        bool isSupplyVertical = (int)Math.Round(Vector3D.AngleBetween(new Vector3D(0, 0, -1), suppDir)) == 0; // Facing up
                        if (connSize)
                        {
                            suppSize = SizeExists(suppSize, viewModel);
                        }
                        var qModelParams = new QModelParameters(magiCom.GetPartAttribute<string>(radiatorHandle,
                            "/part/geometry/qmodel/parameters"));
                        string bSize = qModelParams.GetQModelParam("B");
                        // int.Parse throws on a missing or non-integer B value, which ends the
                        // loop and returns false, so the remaining radiators are not processed.
                        int radiatorDepth = int.Parse(bSize);
                        var radUp = magiCom.GetPartAttribute<Vector3D>(radiatorHandle, "/part/direction/wcs");
                        var radFwd = magiCom.GetPartAttribute<Vector3D>(radiatorHandle, "/part/normal/wcs");
                        // The supply sits half the spacing above the centre level and the return
                        // half below it. For example, centre 300 and distance 100 put the supply
                        // at Z 350 and the return at Z 250.
                        double suppZ = double.Parse(viewModel.PipesCenterHeightLevel) + double.Parse(viewModel.PipesDistance) / 2;
                        var supplyPos = new Point3D(suppPos.X, suppPos.Y, suppZ);
                        // The main pipe passes through the port's X,Y at that height along radUp,
                        // from 400 before it to 400 plus the depth past it. With a depth of 100,
                        // the pipe is 900 long.
                        var supplyStart = supplyPos - 400.0 * radUp;
                        var supplyEnd = supplyPos + (400 + radiatorDepth) * radUp;
                        string suppHandle = null;
                        var systemKey = magiCom.GetPartAttribute<string>(radConnSetHandle, "/part/system/id");
                        int partId = 20;
                        var normal = radFwd;
                        string serieId = viewModel.SelectedPipeSeries.ID;
                        double suppSizeD = connSize ? suppSize : double.Parse(viewModel.SelectedPipeSeriesSize.Name);
                        // Started with no handle, this pipe stands alone; its returned handle is
                        // the target that the connecting pipe below joins.
                        var suppEndHandle = magiCom.CreatePipe(suppHandle, supplyStart, null, supplyEnd,
                            systemKey, partId, normal, serieId, suppSizeD);
                        suppHandle = radConnSetHandle;
                        Point3D? fromP;
                        if (isSupplyVertical)
                        {
                            fromP = new Point3D(suppPos.X, suppPos.Y, suppPos.Z);
                            normal = suppNormal;
                            supplyEnd = supplyPos;
                        }
                        else
                        {
                            fromP = new Point3D(suppPos.X, suppPos.Y, suppPos.Z);
                            normal = suppNormal;
                            // Non-vertical case: a 280-unit stub leaves the connection set along
                            // the port direction. The connecting pipe then starts from the stub's
                            // open end (fromP is null) and goes to the main's height at the stub's
                            // X,Y.
                            supplyEnd = fromP.Value + 280.0 * suppDir;
                            string suppOpenEndHandle = magiCom.CreatePipe(suppHandle, fromP, null, supplyEnd,
                                systemKey, partId, normal, serieId, suppSizeD);
                            suppHandle = magiCom.GetPipeDuctOpenEndHandle(suppOpenEndHandle);
                            fromP = null;
                            normal = suppDir;
                            supplyEnd = new Point3D(supplyEnd.X, supplyEnd.Y, supplyPos.Z);
                        }
                        // Joins the connection set, or the stub's open end, to suppEndHandle,
                        // closing the path from the port to the supply main.
                        magiCom.CreatePipe(suppHandle, fromP, suppEndHandle, supplyEnd, systemKey, partId,
                            normal, serieId, suppSizeD);

                        Point3D returnPos = default;
                        Vector3D returnDir = default, returnNormal = default;
                        double returnSize = default;
                        string returnId = null;
                        bool isReturnRaised = magiCom.GetConnectionSetReturnPortData(radConnSetHandle,
                            ref returnPos, ref returnDir, ref returnNormal, ref returnSize, ref returnId);
                        // Skipping here leaves in place the supply pipes already made for this
                        // radiator.
                        if (!isReturnRaised)
                        {
                            continue;
                        }
                        bool isReturnVertical = (int)Math.Round(Vector3D.AngleBetween(new Vector3D(0, 0, -1), returnDir)) == 0; // Facing up
                        if (connSize)
                        {
                            returnSize = SizeExists(returnSize, viewModel);
                        }
                        double returnZ = double.Parse(viewModel.PipesCenterHeightLevel) - double.Parse(viewModel.PipesDistance) / 2;
                        var returnPos2 = new Point3D(returnPos.X, returnPos.Y, returnZ);
                        var returnStart = returnPos2 - 400.0 * radUp;
                        var returnEnd = returnPos2 + (400 + radiatorDepth) * radUp;
                        string returnHandle = null;
                        // The return side reads its system key from returnId, the handle given by
                        // the port data, rather than from the connection set, and also starts its
                        // pipes from that handle.
                        var returnSystemKey = magiCom.GetPartAttribute<string>(returnId, "/part/system/id");
                        int returnPartId = 21; // Heating return pipe id
                        normal = radFwd;
                        double returnSizeD = connSize ? returnSize : double.Parse(viewModel.SelectedPipeSeriesSize.Name);
                        var returnEndHandle = magiCom.CreatePipe(returnHandle, returnStart, null, returnEnd,
                            returnSystemKey, returnPartId, normal, serieId, returnSizeD);
                        returnHandle = returnId;
                        Point3D? fromR;
                        if (isReturnVertical)
                        {
                            fromR = returnPos;
                            normal = returnNormal;
                            returnEnd = returnPos2;
                        }
                        else
                        {
                            fromR = new Point3D(returnPos.X, returnPos.Y, returnPos.Z);
                            normal = returnNormal;
                            // Same layout as the supply side, but the stub is 220 units long.
                            returnEnd = fromR.Value + 220.0 * returnDir;
                            string returnOpenEndHandle = magiCom.CreatePipe(returnHandle, fromR, null, returnEnd,
                                returnSystemKey, returnPartId, normal, serieId, returnSizeD);
                            returnHandle = magiCom.GetPipeDuctOpenEndHandle(returnOpenEndHandle);
                            fromR = null;
                            normal = returnDir;
                            returnEnd = new Point3D(returnEnd.X, returnEnd.Y, returnPos2.Z);
                        }
                        magiCom.CreatePipe(returnHandle, fromR, returnEndHandle, returnEnd, returnSystemKey,
                            returnPartId, normal, serieId, returnSizeD);
                    } // foreach radiator
                } // if dialog
                return true;
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// Nothing runs after pipe creation, so this step always succeeds.
        /// </summary>
        public override bool StartPostOperation(params object[] parameters)
        {
            return true;
        }

        /// <summary>
        /// Returns connSize unchanged when its invariant text (15.0 gives "15") names a size in the
        /// chosen series. Otherwise it returns the first size, in list order, whose name parses as
        /// an integer above connSize; for example, 18 with sizes 10, 15, 22, 28 gives 22. The
        /// "Connection set size" entry and decimal names fail int.TryParse and are never picked,
        /// and if no size qualifies, First throws.
        /// </summary>
        private double SizeExists(double connSize, PipeSelectionViewModel viewModel)
        {
            var connSetSize = connSize.ToString(CultureInfo.InvariantCulture);
            if (!viewModel.SelectedPipeSeries.Sizes.Any(size => size.Name.Equals(connSetSize)))
            {
                var newSize = viewModel.SelectedPipeSeries.Sizes.First(size => int.TryParse(size.Name, out int num) && num > connSize);
                connSize = double.Parse(newSize.Name);
                if (ShowPipeSizeMessage)
                {
                    ShowPipeSizeMessage = false;
                    _ = MessageBox.Show($"Connection set specific pipe size {connSetSize} is not available in pipe series {viewModel.SelectedPipeSeries.Name}." +
                        $"{Environment.NewLine}{Environment.NewLine}Using the next size available: {newSize.Title}.", AppName, MessageBoxButton.OK,
                        MessageBoxImage.Information);
                }
            }
            return connSize;
        }
    }
}
