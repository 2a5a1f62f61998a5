using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.AutoCAD.ApplicationServices.Core;
using Autodesk.AutoCAD.EditorInput;
using Autodesk.AutoCAD.Geometry;
using BelviLix.Plugins.CAD.Utils;
using BelviLix.Plugins.MagiCOM;
using DalneNex.Connect.AutoCAD.Brinebex.Input;
using DalneNex.Connect.AutoCAD.Brinebex.Model;
using DalneNex.Connect.Common;
using Newtonsoft.Json;

namespace DalneNex.Connect.AutoCAD.Brinebex
{
    /// <summary>
    /// The rules of the Brinebex units: which pipes a unit can take, pipe spacing, hole sizes, the side on which the
    /// pipes lie, and the data kept on the voids.
    /// </summary>
    public static class BrinebexUtils
    {
        /// <summary>
        /// Oldest add-on version (yyyymmdd) that can create voids.
        /// </summary>
        public const int MinimumBelviLixVersion = 20173206;

        /// <summary>
        /// Pipe materials for which units exist (compared without case).
        /// </summary>
        public static readonly List<string> SupportedMaterials = new List<string> { "Steel", "Stainless steel", "Copper", "Cast iron", "PE", "PEX", "PP", "PVC", "Multilayer" };

        /// <summary>
        /// Free space around a pipe in its hole, on each side, in mm.
        /// </summary>
        public const int HoleClearance = 10;

        public static bool IsBelviLixLoaded()
        {
            return MagiComUtils.GetMagiComUtilsInstance().IsBelviLixAndProjectLoaded(MinimumBelviLixVersion);
        }

        public static bool PipeSelectionMaterialsAreSupported(PipeSelection pipeSelection, bool showErrorMessage = true)
        {
            var unsupported = pipeSelection.Pipes
                .Select(pipe => pipe.Material)
                .Where(material => !SupportedMaterials.Any(supported => string.Equals(supported, material?.Trim(), StringComparison.OrdinalIgnoreCase)))
                .Distinct()
                .ToList();
            if (unsupported.Count == 0)
            {
                return true;
            }

            if (showErrorMessage)
            {
                ErrorUtils.ShowInfoMessage(string.Format(Resources.UnsupportedPipeMaterial, string.Join(", ", unsupported)));
            }

            return false;
        }

        /// <summary>
        /// Centre distance of the pipes, measured at their points nearest the wall start point (the rounded mean of the
        /// neighbour distances); a single pipe gives the default distance.
        /// </summary>
        public static int CalculateDistance(List<Pipe> pipes, Point3d wallStartPoint)
        {
            var distances = new SelectionValidator(new PipeSelection { Pipes = pipes }, new WallSelection(wallStartPoint, wallStartPoint)).Distances;
            return distances.Count == 0 ? PipeSelection.DefaultDistance : (int)Math.Round(distances.Average());
        }

        /// <summary>
        /// One pipe is always valid; several need equal spacing (vertical pipes) or spacing within one nominal band
        /// (horizontal pipes), see SelectionValidator.
        /// </summary>
        public static bool IsPipeSelectionValid(PipeSelection pipeSelection, WallSelection wallSelection, bool showErrorMessage = true)
        {
            if (pipeSelection.Pipes.Count < 2)
            {
                return true;
            }

            var validator = new SelectionValidator(pipeSelection, wallSelection);
            bool valid = (!pipeSelection.IsVertical || validator.AreDistancesSame) && validator.AreDistancesValid();
            if (!valid && showErrorMessage)
            {
                ErrorUtils.ShowInfoMessage(string.Format(Resources.InvalidPipeSpacing, string.Join(", ", validator.Distances)));
            }

            return valid;
        }

        /// <summary>
        /// A horizontal spacing within ±5 of a nominal value becomes that value (98 gives 100); others stay.
        /// </summary>
        public static int AdjustToHorizontalNominalValue(int distance)
        {
            foreach (var nominal in SelectionValidator.HorizontalNominalValues)
            {
                if (distance.IsBetween(nominal - 5, nominal + 5))
                {
                    return nominal;
                }
            }

            return distance;
        }

        /// <summary>
        /// The direction in the wall plane along which the pipes lie: across the wall direction and the pipes' rotation
        /// vector, pointing from the first pipe towards the others.
        /// </summary>
        public static Vector3d GetSideVector(PipeSelection pipeSelection, WallSelection wallSelection)
        {
            var side = wallSelection.Direction.CrossProduct(pipeSelection.RotationVector);
            if (side.Length == 0)
            {
                side = wallSelection.Direction.GetPerpendicularVector();
            }

            side = side.GetNormal();
            if (pipeSelection.Pipes.Count > 1)
            {
                var first = new Line3d(pipeSelection.Pipes.First().StartPoint, pipeSelection.Pipes.First().EndPoint).GetClosestPointTo(wallSelection.StartPoint).Point;
                var last = new Line3d(pipeSelection.Pipes.Last().StartPoint, pipeSelection.Pipes.Last().EndPoint).GetClosestPointTo(wallSelection.StartPoint).Point;
                if ((last - first).DotProduct(side) < 0)
                {
                    side = -side;
                }
            }

            return side;
        }

        /// <summary>
        /// Cuts the text into pieces of at most chunkSize characters, in order.
        /// </summary>
        public static IEnumerable<string> Split(string text, int chunkSize)
        {
            for (int i = 0; i < text.Length; i += chunkSize)
            {
                yield return text.Substring(i, Math.Min(chunkSize, text.Length - i));
            }
        }

        /// <summary>
        /// Hole diameter for a pipe of the given outer diameter: the clearance on both sides, rounded up to whole 10 mm;
        /// floor units ("h") take the same holes as wall units.
        /// </summary>
        public static int GetDiameter(string series, int size)
        {
            int hole = size + 2 * HoleClearance;
            return (hole + 9) / 10 * 10;
        }

        /// <summary>
        /// Asks for one void; its handle, or null when nothing was picked.
        /// </summary>
        public static string GetHandle()
        {
            var editor = Application.DocumentManager.MdiActiveDocument.Editor;
            var selection = editor.GetSelection(new PromptSelectionOptions { SingleOnly = true, MessageForAdding = "Select a Brinebex void" });
            if (selection.Status != PromptStatus.OK || selection.Value.GetObjectIds().Length == 0)
            {
                return null;
            }

            return selection.Value.GetObjectIds().First().Handle.Value.ToString("X");
        }

        public static string GetNote(MagiCOM magicom, string handle)
        {
            magicom.GetPartAtt(handle, "/Part/Void/Note", out var note);
            return note;
        }

        /// <summary>
        /// Sorts the pipes in place by the position of their midpoints (x, then y, then z, to the millimetre) and
        /// returns the list.
        /// </summary>
        public static List<Pipe> SortPipes(ref List<Pipe> pipes)
        {
            pipes = pipes
                .OrderBy(pipe => Math.Round((pipe.StartPoint.X + pipe.EndPoint.X) / 2))
                .ThenBy(pipe => Math.Round((pipe.StartPoint.Y + pipe.EndPoint.Y) / 2))
                .ThenBy(pipe => Math.Round((pipe.StartPoint.Z + pipe.EndPoint.Z) / 2))
                .ToList();
            return pipes;
        }

        /// <summary>
        /// The voids created for a unit, in the order of the pipes: each gets the wall points and its own pipe.
        /// </summary>
        public static void SaveDataToProvisionObjects(List<string> handles, string appName, WallSelection wallSelection, PipeSelection pipeSelection)
        {
            var magiCom = MagiComUtils.GetMagiComUtilsInstance();
            var voids = handles.Where(handle => magiCom.GetPartAttribute(handle, "/part/void/note") != null).ToList();
            for (int i = 0; i < voids.Count && i < pipeSelection.Pipes.Count; i++)
            {
                var pipe = pipeSelection.Pipes[i];
                SaveDataToProvisionObject(voids[i], appName, wallSelection, new List<string> { pipe.Handle }, new List<string> { pipe.IfcGuid }, pipeSelection.XrefFile);
            }
        }

        /// <summary>
        /// Writes the manufacturer record and the ProvisionData record (wall points, pipe handles and GUIDs, xref file)
        /// to the void, read back by the edit command.
        /// </summary>
        public static void SaveDataToProvisionObject(string handle, string appName, WallSelection wallSelection, List<string> pipeHandles, List<string> pipeIfcGuids, string xrefFile)
        {
            var data = new ProvisionData
            {
                StartPoint = wallSelection.StartPoint,
                EndPoint = wallSelection.EndPoint,
                PipeHandles = pipeHandles,
                PipeIfcGuids = pipeIfcGuids,
                XrefFile = xrefFile,
            };

            XDataUtils.SetXrecord(handle, appName, MCCApp.AllSettings.XRecordKeyManufacturerName, MCCApp.AllSettings.ManufacturerName);
            XDataUtils.SetXrecord(handle, appName, MCCApp.AllSettings.XRecordKey, JsonConvert.SerializeObject(data));
        }
    }
}
