/*
 * Runs an AutoCAD command that edits sleeve parts already placed in a wall. StartPreOperation has
 * the user pick a wall (which may be skipped) and the parts. It then reads the JSON that each part
 * stores in an XRecord to find the pipe it belongs to, and rebuilds those pipes from the drawing
 * or from an xref. After the checks pass, it fills a request for the product dialog.
 * StartOperation shows the dialog. StartPostOperation resizes each part and moves it onto its pipe
 * at the wall, writes the full product data onto one master part and clears it from the others.
 * The selection fields set in the pre-operation are read again in the post-operation, so the three
 * steps only work in that order on one instance.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.AutoCAD.ApplicationServices.Core;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.Geometry;
using Autodesk.AutoCAD.Runtime;
using BelviLix.Plugins.CAD.Utils;
using BelviLix.Plugins.MagiCOM;
using DalneNex.Connect.AutoCAD.Commands;
using DalneNex.Connect.AutoCAD.Brinebex.Input;
using DalneNex.Connect.AutoCAD.Brinebex.Model;
using DalneNex.Connect.AutoCAD.Brinebex.Serialization;
using DalneNex.Connect.Common;
using DalneNex.Connect.Common.Data;
using DalneNex.Connect.Common.Enums;
using DalneNex.Connect.Common.Product;
using Newtonsoft.Json;
using MediaPoint3D = System.Windows.Media.Media3D.Point3D;
using MediaVector3D = System.Windows.Media.Media3D.Vector3D;

namespace DalneNex.Connect.AutoCAD.Brinebex
{
    public class EditUnit : InsertCommandBase
    {
        /// <summary>
        /// The wall picked by the user; when the pick is cancelled, its start and end points are
        /// taken from the first stored part record instead.
        /// </summary>
        private WallSelection wallSelection;
        /// <summary>
        /// Built from the stored part records rather than picked by the user; holds the sorted
        /// pipes and the xref file they came from, if any.
        /// </summary>
        private PipeSelection pipeSelection;
        /// <summary>
        /// The parts picked by the user; each one gains the pipe read from its XRecord, which later
        /// links it to a pipe in pipeSelection.
        /// </summary>
        private ProvisionSelection provisionSelection;
        /// <summary>
        /// One record per selected part whose manufacturer XRecord matches the settings, in
        /// selection order; parts from other makers have no entry.
        /// </summary>
        private List<ProvisionData> provisionsData;

        public EditUnit() : base()
        {
            // Info reads the static FeatureInfo, so the product selection gets the feature info
            // shared by every instance of this command.
            productSelection = new BrinebexProductSelection(MCCApp.AllSettings, Info);
            InvokeOnFeatureCreated();
        }

        #region Feature Info
        public static string CommandName => GetCommandName(typeof(EditUnit));

        public override string CommandsName => CommandName;

        /// <summary>
        /// Static, so a value set through Info on any instance is seen by all of them.
        /// </summary>
        public static ConnectFeatureInfo FeatureInfo { get; set; }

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
        #endregion Feature Info

        protected override string AppName => MCCApp.AllSettings.AppName;

        /// <summary>
        /// Decides whether parts and pipes are matched by IFC GUID (xref) or by drawing handle; it
        /// can only be read once ProcessProvisionsData has created pipeSelection.
        /// </summary>
        private bool UseXref => !string.IsNullOrEmpty(pipeSelection.XrefFile);

        #region Collect parameters
        [CommandMethod("MCCBrinebexEditUnit")]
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

                InitEditUnit();

                // SelectWall returns true on a cancelled pick, so the wall can be skipped, while a
                // cancelled part pick ends the command.
                if (!SelectWall() || !SelectProvisions())
                {
                    return false;
                }

                if (!ReadDataFromProvisionObjects())
                {
                    return false;
                }

                if (!ProcessProvisionsData())
                {
                    return false;
                }

                if (!BrinebexUtils.PipeSelectionMaterialsAreSupported(pipeSelection, true))
                {
                    return false;
                }

                // The distance is measured from the sorted pipes to the wall start point, which
                // may be the stored one if the wall pick was cancelled.
                var distance = BrinebexUtils.CalculateDistance(pipeSelection.Pipes, wallSelection.StartPoint);
                if (!BrinebexUtils.IsPipeSelectionValid(pipeSelection, wallSelection, true))
                {
                    return false;
                }

                // Uses the comment of the first selected part that has one, or an empty string
                // when none do.
                string comment = string.Empty;
                foreach (var item in provisionSelection.Provisions.Where(provision => !string.IsNullOrEmpty(provision.Comment)))
                {
                    comment = item.Comment;
                    break;
                }

                (productSelection as BrinebexProductSelection).ProvisionRequest = new ProvisionRequest()
                {
                    SelectedProvisionId = TryGetUnitType(provisionSelection.Provisions),
                    Distance = pipeSelection.IsHorizontal ? BrinebexUtils.AdjustToHorizontalNominalValue(distance) : distance,
                    Thickness = wallSelection.Thickness,
                    Series = pipeSelection.IsHorizontal ? "s" : "h",
                    Pipes = pipeSelection.Pipes,
                    Comment = comment
                };

                // Hands the request to the product selection; its result decides whether the
                // dialog step runs.
                return productSelection.Initialize();
            }
            catch (Autodesk.AutoCAD.Runtime.Exception exc)
            {
                ErrorUtils.ShowErrorMessage(exc.Message);
                return false;
            }
        }

        public override bool StartOperation(params object[] parameters)
        {
            productSelection.BrowseProducts();
            // The dialog's choice arrives as CustomData, and null means the user made none;
            // IsCancelled repeats this test later.
            return productSelection.CustomData != null;
        }

        public override bool StartPostOperation(params object[] parameters)
        {
            try
            {
                if (IsCancelled())
                {
                    return false;
                }

                // CustomData is expected to be the JSON of a provision model; its pipes are
                // replaced with the current sorted pipes before the parts are changed.
                var provisionData = JsonConvert.DeserializeObject<DalneNex.Connect.AutoCAD.Brinebex.Model.Provision>(productSelection.CustomData as string);
                provisionData.Pipes = pipeSelection.Pipes;
                ModifyProvisionObjects(provisionData);
                return true;
            }
            catch (Autodesk.AutoCAD.Runtime.Exception exc)
            {
                ErrorUtils.ShowErrorMessage(exc.Message);
                return false;
            }
        }
        #endregion Collect parameters

        #region Modify provision/es
        /// <summary>
        /// Returns the Hull value from the first selected part whose user variables hold parseable
        /// JSON. Parts with no stored data are passed over. Any exception, or a failed read of the
        /// first variable, gives an empty string.
        /// </summary>
        private string TryGetUnitType(List<Model.Provision> provisions)
        {
            try
            {
                var magiCom = new MagiCOM();
                foreach (var provision in provisions)
                {
                    string serializedData = string.Empty;
                    BrinebexJsonData brinebexJsonData;
                    // The stored JSON is split across the user variables from 0 on and must be joined
                    // in order, up to the first empty one, before parsing.
                    for (byte i = 0; ; i++)
                    {
                        string data;
                        var magiComResult = magiCom.GetPartAtt(provision.Handle, $"/Part/UserVar[{i}]", out data);
                        if (magiComResult != 0)
                        {
                            // A failed read of the first user variable stops the whole search, not
                            // just this sleeve.
                            if (i == 0)
                            {
                                return string.Empty;
                            }

                            break;
                        }

                        if (string.IsNullOrEmpty(data))
                        {
                            break;
                        }

                        serializedData += data;
                    }

                    // A part without stored data falls through to the next part rather than ending
                    // the search.
                    if (!string.IsNullOrEmpty(serializedData))
                    {
                        brinebexJsonData = JsonConvert.DeserializeObject<BrinebexJsonData>(serializedData);

                        if (brinebexJsonData != null)
                        {
                            return brinebexJsonData.Hull;
                        }
                    }
                }

                return string.Empty;
            }
            catch
            {
                return string.Empty;
            }
        }

        /// <summary>
        /// Parts whose stored pipe is no longer among the sorted pipes are erased. Every other part
        /// gets a new size, length and position and is marked as a slave. Afterwards the part
        /// linked to the first sorted pipe is rewritten as the master.
        /// </summary>
        private void ModifyProvisionObjects(Model.Provision provisionData)
        {
            var magiCom = MagiComUtils.GetMagiComUtilsInstance();

            foreach (var provision in provisionSelection.Provisions)
            {
                Model.Pipe pipe;
                try
                {
                    // First throws when no pipe matches, and the catch below then erases the part.
                    // Matching is by IFC GUID for xref pipes and by handle otherwise.
                    pipe = UseXref ? pipeSelection.Pipes.First(p => p.IfcGuid == provision.Pipes.First().IfcGuid) : pipeSelection.Pipes.First(p => p.Handle == provision.Pipes.First().Handle);
                }
                catch
                {
                    magiCom.ErasePart(new AcadHandlesList { provision.Handle });
                    continue;
                }

                // The size comes from the chosen series and the pipe size, and the length is the
                // chosen product thickness, not the wall thickness.
                magiCom.SetPartAttribute(provision.Handle, MagiComConsts.MC_PART_SIZE_PATH, BrinebexUtils.GetDiameter(provisionData.Series, pipe.Size).ToString());
                magiCom.SetPartAttribute(provision.Handle, MagiComConsts.MC_PART_LENGTH_PATH, provisionData.Thickness.ToString());

                var partPosition = magiCom.GetPartAttribute<MediaPoint3D>(provision.Handle, MagiComConsts.MC_PART_POSITION_PATH);
                var originalDirection = magiCom.GetPartAttribute<MediaVector3D>(provision.Handle, MagiComConsts.MC_PART_DIRECTION_PATH);
                var direction = new Vector3d(originalDirection.X, originalDirection.Y, originalDirection.Z);
                var normal = magiCom.GetPartAttribute<MediaVector3D>(provision.Handle, MagiComConsts.MC_PART_NORMAL_PATH);
                // Closest point on the pipe's infinite line to the wall start point, taken as the
                // point where the pipe crosses the wall.
                var intersection = new Line3d(pipe.StartPoint, pipe.EndPoint).GetClosestPointTo(wallSelection.StartPoint).Point;

                // The part is moved back by half of the extra thickness along its stored
                // direction; a product thickness of 300 in a wall of 250 gives 50, so the new
                // position is the intersection minus 25 times the direction.
                var thickness = provisionData.Thickness - wallSelection.Thickness;
                var newPartPosition = intersection - (direction * (thickness / 2));

                // With this flag set, the computed point and direction are taken as UCS values and
                // converted to world coordinates before the move.
                if (pipeSelection.TransformToWcs)
                {
                    var ucs = Application.DocumentManager.MdiActiveDocument.Editor.CurrentUserCoordinateSystem;
                    newPartPosition = newPartPosition.TransformBy(ucs);
                    direction = direction.TransformBy(ucs);
                }

                // The move goes from the part's current position and direction to the new ones,
                // and the normal is kept unchanged.
                magiCom.MovePart(new AcadHandlesList() { provision.Handle}, partPosition, originalDirection, normal, new MediaPoint3D(newPartPosition.X, newPartPosition.Y, newPartPosition.Z), new MediaVector3D(direction.X, direction.Y, direction.Z), normal);
                // Every kept part is first written as a slave, so only the single part chosen
                // below carries the product data.
                SetSlaveProvisionData(magiCom, provision.Handle, pipe.Handle, pipe.IfcGuid);
            }

            // Find returns null when no sleeve matches the first sorted pipe, and no master is
            // written then.
            var masterProvisionHandle = UseXref ? provisionSelection.Provisions.Find(pr => pr.Pipes.FirstOrDefault()?.IfcGuid == pipeSelection.Pipes.First().IfcGuid)?.Handle : provisionSelection.Provisions.Find(pr => pr.Pipes.FirstOrDefault()?.Handle == pipeSelection.Pipes.First().Handle)?.Handle;
            // Returns before any master data is written, leaving all parts as slaves.
            if (masterProvisionHandle == null)
            {
                return;
            }

            // The master's XRecord keeps the pipe read from its own stored record, not the matched
            // pipe from the sorted list.
            var mp = provisionSelection.Provisions.Find(pr => pr.Handle == masterProvisionHandle);

            SetMasterProvisionData(provisionData, magiCom, masterProvisionHandle, mp.Pipes.First().Handle, mp.Pipes.First().IfcGuid);
        }

        /// <summary>
        /// Writes the product code and comment as the part note, then stores the serialized product
        /// and side vector across the user variables. Finally it saves the XRecord that
        /// ReadDataFromProvisionObjects reads back on the next edit.
        /// </summary>
        private void SetMasterProvisionData(Model.Provision provisionData, MagiComUtils magiCom, string handle, string pipeHandle, string ifcGuid)
        {
            magiCom.SetPartAttribute(handle, "/part/void/note", $"{provisionData.Code}{Environment.NewLine}{provisionData.Comment}");
            // The serialized text is cut into pieces with 61 as the size argument, and each piece
            // fills one user variable from index 0 upward.
            var mcUserData = new List<string>(BrinebexUtils.Split(new ProvisionSerializer().Serialize(provisionData, BrinebexUtils.GetSideVector(pipeSelection, wallSelection)), 61));
            int index = 0;

            foreach (var mcUserDataPart in mcUserData)
            {
                magiCom.SetPartAttribute(handle, $"/part/uservar[{index++}]", mcUserDataPart);
            }

            // An empty variable after the last piece ends the data for the readers.
            magiCom.SetPartAttribute(handle, $"/part/uservar[{index}]", string.Empty);

            // Stores only this part's own pipe handle and GUID, together with the wall and the
            // xref file, so a later edit can rebuild the selection.
            BrinebexUtils.SaveDataToProvisionObject(handle, AppName, wallSelection, new List<string> { pipeHandle }, new List<string> { ifcGuid }, pipeSelection.XrefFile);
        }

        /// <summary>
        /// Marks a part as a slave with a fixed note and saves its own pipe link in the XRecord.
        /// </summary>
        private void SetSlaveProvisionData(MagiComUtils magiCom, string handle, string pipeHandle, string pipeIfcGuid)
        {
            magiCom.SetPartAttribute(handle, "/part/void/note", "Brinebex");
            // Clearing variable 0 is already enough for TryGetUnitType, which stops at the first
            // empty variable and so finds no data on this part.
            for (byte i = 0; i < 4; i++)
            {
                magiCom.SetPartAttribute(handle, "/part/uservar[" + i + "]", string.Empty);
            }

            BrinebexUtils.SaveDataToProvisionObject(handle, AppName, wallSelection, new List<string> { pipeHandle }, new List<string> { pipeIfcGuid }, pipeSelection.XrefFile);
        }
        #endregion Modify provision/es

        #region Input selection
        /// <summary>
        /// Resets all selection state, so a repeated run on the same instance cannot reuse the
        /// previous wall, pipes or parts.
        /// </summary>
        private void InitEditUnit()
        {
            wallSelection = null;
            pipeSelection = null;
            provisionSelection = null;
            provisionsData = null;
        }

        /// <summary>
        /// A cancelled pick returns true and leaves IsCancelled set, which tells
        /// ProcessProvisionsData to take the wall from the stored record. Only an invalid pick
        /// fails.
        /// </summary>
        private bool SelectWall(bool showErrorMessage = true)
        {
            wallSelection = new WallInput().Select();

            if (wallSelection.IsCancelled)
            {
                return true;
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
        /// Unlike the wall, a cancelled part pick returns false and stops the command.
        /// </summary>
        private bool SelectProvisions(bool showErrorMessage = true)
        {
            var provisionInput = new ProvisionInput();
            provisionSelection = provisionInput.Select();

            if (provisionSelection.IsCancelled)
            {
                return false;
            }

            if (!provisionSelection.IsValid)
            {
                if (showErrorMessage)
                {
                    ErrorUtils.ShowInfoMessage(Resources.InvalidProvisionSelection);
                }

                return false;
            }

            return true;
        }

        /// <summary>
        /// For each selected part, the manufacturer XRecord is compared first, and parts from other
        /// makers are skipped. Any exception, such as a record with an empty pipe list, makes the
        /// whole read fail.
        /// </summary>
        private bool ReadDataFromProvisionObjects()
        {
            try
            {
                provisionsData = new List<ProvisionData>();
                foreach (var provision in provisionSelection.Provisions)
                {
                    if (XDataUtils.GetXrecord(provision.Handle, MCCApp.AllSettings.AppName, MCCApp.AllSettings.XRecordKeyManufacturerName) != MCCApp.AllSettings.ManufacturerName)
                    {
                        continue;
                    }

                    var provisionData = JsonConvert.DeserializeObject<ProvisionData>(XDataUtils.GetXrecord(provision.Handle, MCCApp.AllSettings.AppName, MCCApp.AllSettings.XRecordKey));
                    provisionsData.Add(provisionData);

                    // Only the first stored pipe handle and GUID are linked to the part;
                    // ModifyProvisionObjects and the master lookup match on this entry.
                    provision.Pipes.Add(new Model.Pipe(provisionData.PipeHandles.First(), provisionData.PipeIfcGuids.First()));
                }
            }
            catch
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Rebuilds the pipe selection from the first stored record's xref file and the pipes named
        /// by every record. With no matching records, nothing is built and the method still returns
        /// true.
        /// </summary>
        private bool ProcessProvisionsData()
        {
            try
            {
                if (provisionsData != null && provisionsData.Any())
                {
                    var firstProvisionData = provisionsData.First();

                    // When the wall pick was skipped, the first record's stored wall points stand
                    // in for it.
                    if (wallSelection.IsCancelled)
                    {
                        wallSelection.StartPoint = firstProvisionData.StartPoint;
                        wallSelection.EndPoint = firstProvisionData.EndPoint;
                    }

                    pipeSelection = new PipeSelection()
                    {
                        XrefFile = firstProvisionData.XrefFile,
                        Operation = this
                    };

                    List<Model.Pipe> pipes = new List<Model.Pipe>();
                    if (UseXref)
                    {
                        var ifcGuids = provisionsData.Select(provisionData => provisionData.PipeIfcGuids.First()).ToList();
                        // The xref is opened with the GUID list as the argument passed to
                        // ReadObjectsFromXref, which runs against that file and returns the pipes
                        // it finds.
                        pipes = XrefUtils.OpenXref(pipeSelection.XrefFile, args => ReadObjectsFromXref(args), ifcGuids) as List<Model.Pipe>;
                    }
                    else
                    {
                        foreach (var provisionData in provisionsData)
                        {
                            var pipe = GetPipeData(provisionData.PipeHandles.First());
                            if (pipe != null)
                            {
                                pipes.Add(pipe);
                            }
                        }
                    }

                    if (pipes?.Count < 1)
                    {
                        ErrorUtils.ShowInfoMessage(Resources.BrinebexPipesNotfound);
                        return false;
                    }

                    // The sort order matters: the first sorted pipe decides which part becomes the
                    // master in ModifyProvisionObjects.
                    pipeSelection.Pipes = BrinebexUtils.SortPipes(ref pipes);
                    pipeSelection.Distance = 100;
                    pipeSelection.Editor = Application.DocumentManager.MdiActiveDocument.Editor;
                }
            }
            catch
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Finds pipes by IFC GUID in one of two ways. If every selected part has a stored pipe
        /// handle, it checks those handles. Otherwise it scans every object handle in the open
        /// database and stops once one pipe per GUID has been found.
        /// </summary>
        private object GetPipeData(List<string> ifcGuids)
        {
            List<Model.Pipe> pipeData = new List<Model.Pipe>();
            if (ifcGuids == null || ifcGuids.Count < 1)
            {
                return pipeData;
            }

            int found = 0;
            // In this branch a pipe is read through the handle stored on the part, and found is
            // not counted, so every part is checked.
            if (provisionSelection.Provisions.All(provision => !string.IsNullOrEmpty(provision.Pipes.First().Handle)))
            {
                foreach (var provision in provisionSelection.Provisions)
                {
                    foreach (var ifcGuid in ifcGuids)
                    {
                        if (provision.Pipes.First().IfcGuid == ifcGuid)
                        {
                            var pipe = GetPipeData(provision.Pipes.First().Handle);
                            if (pipe != null)
                            {
                                pipeData.Add(pipe);
                            }
                        }
                    }
                }
            }
            else
            {
                var handles = ACADUtils.GetAllObjectHandles();
                foreach (var handle in handles)
                {
                    foreach (var ifcGuid in ifcGuids)
                    {
                        if (PipeDataCollector.GetIfcGuid(handle, out string guid))
                        {
                            if (ifcGuid.Equals(guid))
                            {
                                var pipe = GetPipeData(handle);
                                if (pipe != null)
                                {
                                    pipeData.Add(pipe);
                                    found++;
                                }
                            }
                        }

                        // Checked after each GUID comparison, so the scan stops as soon as the
                        // count of pipes read equals the count of GUIDs.
                        if (found == ifcGuids.Count)
                        {
                            return pipeData;
                        }
                    }
                }
            }

            return pipeData;
        }

        /// <summary>
        /// Callback run against the opened xref; a null argument yields an empty string list
        /// instead of pipes.
        /// </summary>
        private object ReadObjectsFromXref(object args)
        {
            if (args != null)
            {
                return GetPipeData(args as List<string>);
            }

            return new List<string>();
        }

        /// <summary>
        /// Every check runs even after one fails, because the &amp;= operator on bools does not
        /// short-circuit. The pipe is built only when the part class, size, material, end points
        /// and IFC GUID are all read; otherwise the result is null.
        /// </summary>
        private Model.Pipe GetPipeData(string pipeHandle)
        {
            bool success = true;
            success &= PipeDataCollector.CheckPartClassName(pipeHandle);
            success &= PipeDataCollector.GetSize(pipeHandle, out double diameter);
            success &= PipeDataCollector.GetMaterial(pipeHandle, out string material);
            success &= PipeDataCollector.GetStartAndEndPoints(pipeHandle, out Point3d startPoint, out Point3d endPoint);
            success &= PipeDataCollector.GetIfcGuid(pipeHandle, out string ifcGuid);

            if (success)
            {
                // Convert.ToInt32 rounds halves to the even neighbour, so a diameter of 110.5
                // becomes 110 and 111.5 becomes 112.
                return new Model.Pipe(pipeHandle, ifcGuid, Convert.ToInt32(diameter), material, startPoint, endPoint);
            }

            return null;
        }

        /// <summary>
        /// True when the product dialog returned no data, which makes the post-operation stop
        /// without changing any part.
        /// </summary>
        private bool IsCancelled()
        {
            return productSelection.CustomData == null;
        }
        #endregion Input selection
    }
}
