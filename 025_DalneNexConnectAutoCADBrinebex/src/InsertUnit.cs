/*
 * Runs an AutoCAD command that places wall provisions for pipes the user selects, in three stages.
 * The pre-operation checks that the required plugin is loaded, asks for a wall and then for pipes,
 * and validates them. It then fills the product selection's ProvisionRequest and initializes that
 * selection. The operation opens the product browser. The post-operation deserializes the chosen
 * product's JSON into a Provision and creates one provision per selected pipe. The wallSelection
 * and pipeSelection fields are set during the pre-operation and read by the post-operation, so the
 * post-operation relies on running after it.
 */
using Autodesk.AutoCAD.Runtime;
using BelviLix.Plugins.CAD.Utils;
using DalneNex.Connect.AutoCAD.Commands;
using DalneNex.Connect.AutoCAD.Brinebex.Input;
using DalneNex.Connect.AutoCAD.Brinebex.Model;
using DalneNex.Connect.Common;
using DalneNex.Connect.Common.Data;
using DalneNex.Connect.Common.Enums;
using DalneNex.Connect.Common.Product;
using Newtonsoft.Json;
using System.Linq;

namespace DalneNex.Connect.AutoCAD.Brinebex
{
    public sealed class InsertUnit : InsertCommandBase
    {
        /// <summary>
        /// Set by SelectWall and stays null until the pre-operation asks for a wall; pipeSelection
        /// below is set the same way by SelectPipes.
        /// </summary>
        private WallSelection? wallSelection;
        private PipeSelection? pipeSelection;

        public InsertUnit()
        {
            // All three stages share this product selection: its ProvisionRequest is filled before
            // Initialize, and its CustomData is read after browsing.
            productSelection = new BrinebexProductSelection(MCCApp.AllSettings, Info);
            InvokeOnFeatureCreated();
        }

        public static string CommandName => GetCommandName(typeof(InsertUnit));
        public static ConnectFeatureInfo? FeatureInfo { get; set; }
        public override string CommandsName => CommandName;
        public override ConnectFeatureInfo? Info { get => FeatureInfo; set => FeatureInfo = value; }

        protected override string AppName => MCCApp.AllSettings.AppName;

        [CommandMethod("MCCBrinebexInsertUnit")]
        public override void Execute()
        {
            base.Execute();
        }

        public override bool StartPreOperation(params object[] parameters)
        {
            try
            {
                if (!BrinebexUtils.IsBelviLixLoaded())
                {
                    ErrorUtils.ShowErrorMessage(Resources.BelviLixNotLoaded, ConnectErrorCode.BelviLixNotLoaded);
                    return false;
                }

                // Short-circuit order matters here. Pipes are only asked for after a valid wall,
                // and materials are only checked after a valid pipe selection, so a cancel at any
                // step ends the command.
                if (!SelectWall()
                    || !SelectPipes()
                    || !BrinebexUtils.PipeSelectionMaterialsAreSupported(pipeSelection))
                {
                    return false;
                }

                // For horizontal selections this distance is later snapped by
                // AdjustToHorizontalNominalValue, and series "s" is requested; other selections
                // use the raw distance and series "h".
                var distanceToPipe = BrinebexUtils.CalculateDistance(pipeSelection!.Pipes, wallSelection!.StartPoint);
                if (!BrinebexUtils.IsPipeSelectionValid(pipeSelection, wallSelection))
                {
                    return false;
                }

                ((BrinebexProductSelection)productSelection!).ProvisionRequest = new ProvisionRequest()
                {
                    Distance = pipeSelection.IsHorizontal
                        ? BrinebexUtils.AdjustToHorizontalNominalValue(distanceToPipe)
                        : distanceToPipe,
                    Thickness = wallSelection.Thickness,
                    Series = pipeSelection.IsHorizontal ? "s" : "h",
                    Pipes = pipeSelection.Pipes,
                };

                // The result of Initialize decides whether the command goes on, so the request
                // above must be set before this call.
                return productSelection!.Initialize();
            }
            catch (Autodesk.AutoCAD.Runtime.Exception ex)
            {
                ErrorUtils.ShowErrorMessage(ex.Message);
                return false;
            }
        }

        public override bool StartOperation(params object[] parameters)
        {
            productSelection!.BrowseProducts();
            // A null CustomData, meaning nothing was chosen in the browser, makes this stage
            // return false; IsCancelled uses the same test.
            return productSelection.CustomData is not null;
        }

        public override bool StartPostOperation(params object[] parameters)
        {
            try
            {
                if (IsCancelled())
                {
                    return false;
                }

                // CustomData holds the chosen product as a JSON string, and the pipes from the
                // user's selection replace whatever pipe list it carried.
                var provision = JsonConvert.DeserializeObject<DalneNex.Connect.AutoCAD.Brinebex.Model.Provision>(productSelection!.CustomData as string)!;
                provision.Pipes = pipeSelection!.Pipes;

                var builder = new ProvisionInserter();
                var sideVector = BrinebexUtils.GetSideVector(pipeSelection, wallSelection);
                // Captured before the loop creates any provisions, and later passed to
                // GetInstalledObjectHandles.
                var provisionObjectId = ACADUtils.GetLastObjectId();

                foreach (var pipe in pipeSelection.Pipes)
                {
                    var pipeCurve = new Autodesk.AutoCAD.Geometry.Line3d(pipe.StartPoint, pipe.EndPoint);
                    // Each provision is placed where the pipe's line, projected along the
                    // selection's rotation vector, comes closest to the wall's start point.
                    var position = pipeCurve!.GetProjectedClosestPointTo(wallSelection!.StartPoint, pipeSelection.RotationVector).Point;
                    var direction = pipeCurve.Direction;
                    // A pipe direction that points against the wall direction is negated, so all
                    // provisions face the same way through the wall whichever way the pipe was
                    // drawn. For example, a pipe drawn right to left through a wall directed left
                    // to right has its direction flipped.
                    if (direction.DotProduct(wallSelection.Direction) < 0)
                    {
                        direction = -direction;
                    }

                    var thickness = wallSelection.Thickness;
                    // Only the call for the first pipe passes isFirst as true, so only that
                    // provision receives the serialized data and the code and comment text.
                    builder.Create(provision, position, direction, pipe, thickness, pipe == pipeSelection.Pipes.First(), sideVector);
                }

                // Wall and pipe data are written to the installed objects only when a last object
                // id existed before insertion.
                if (provisionObjectId != Autodesk.AutoCAD.DatabaseServices.ObjectId.Null)
                {
                    BrinebexUtils.SaveDataToProvisionObjects(ACADUtils.GetInstalledObjectHandles(provisionObjectId), AppName, wallSelection, pipeSelection);
                }

                return true;
            }
            catch (Autodesk.AutoCAD.Runtime.Exception error)
            {
                ErrorUtils.ShowErrorMessage(error.Message);
                return false;
            }
        }

        /// <summary>
        /// Stores the result in wallSelection and returns false on a cancel or on invalid input;
        /// the info message is shown only for invalid input, never for a cancel.
        /// </summary>
        private bool SelectWall(bool showErrorMessage = true)
        {
            var wallInput = new WallInput();
            wallSelection = wallInput.Select();

            if (wallSelection.IsCancelled)
            {
                return false;
            }

            if (!wallSelection.IsValid)
            {
                if (showErrorMessage)
                {
                    ErrorUtils.ShowInfoMessage(Resources.InvalidWallSelection);
                }

                return false;
            }

            return true;
        }

        /// <summary>
        /// Follows the same pattern as SelectWall for pipes, with the pipe input built from the app
        /// name.
        /// </summary>
        private bool SelectPipes(bool showErrorMessage = true)
        {
            var pipeInput = new PipeInput(AppName);
            pipeSelection = pipeInput.Select();

            if (pipeSelection.IsCancelled)
            {
                return false;
            }

            if (!pipeSelection.IsValid)
            {
                if (showErrorMessage)
                {
                    ErrorUtils.ShowInfoMessage(Resources.InvalidPipeSelection);
                }

                return false;
            }

            return true;
        }

        private bool IsCancelled()
        {
            return productSelection!.CustomData is null;
        }
    }
}
