using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Media.Media3D;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.EditorInput;
using Autodesk.AutoCAD.Geometry;
using AcadApp = Autodesk.AutoCAD.ApplicationServices.Core.Application;

namespace BelviLix.Plugins.CAD.Utils
{
    /// <summary>
    /// AutoCAD helpers of the plug-ins: release, selections, handles of the drawing and the user coordinate system.
    /// </summary>
    public static partial class ACADUtils
    {
        private static Editor Editor => AcadApp.DocumentManager.MdiActiveDocument.Editor;

        private static Database Database => AcadApp.DocumentManager.MdiActiveDocument.Database;

        /// <summary>
        /// The AutoCAD release year (R25.0 is 2025; each major version is one year).
        /// </summary>
        public static int GetAutoCADYear()
        {
            return 2000 + AcadApp.Version.Major;
        }

        /// <summary>
        /// Asks for objects (one with single); their handles. Cancel for Esc, NoEntries for an empty selection.
        /// </summary>
        public static AcadHandlesList SelectObjects(string prompt, out SelectObjectsRetVal retVal, bool single)
        {
            var result = Editor.GetSelection(new PromptSelectionOptions { MessageForAdding = prompt, SingleOnly = single });
            if (result.Status == PromptStatus.Cancel)
            {
                retVal = SelectObjectsRetVal.Cancel;
                return new AcadHandlesList();
            }

            var handles = result.Status == PromptStatus.OK ? new AcadHandlesList(result.Value.GetObjectIds().Select(id => id.Handle.ToString())) : new AcadHandlesList();
            retVal = handles.Count > 0 ? SelectObjectsRetVal.OK : SelectObjectsRetVal.NoEntries;
            return handles;
        }

        /// <summary>
        /// True when exactly one object was selected before the command started; its handle.
        /// </summary>
        public static bool SingleObjectSelected(out string handle)
        {
            handle = null;
            if (ObjectsSelected(out var handles) && handles.Count == 1)
            {
                handle = handles[0];
                return true;
            }

            return false;
        }

        /// <summary>
        /// True when objects were selected before the command started (the pick-first set); their handles.
        /// </summary>
        public static bool ObjectsSelected(out List<string> handles)
        {
            var result = Editor.SelectImplied();
            handles = result.Status == PromptStatus.OK ? result.Value.GetObjectIds().Select(id => id.Handle.ToString()).ToList() : new List<string>();
            return handles.Count > 0;
        }

        /// <summary>
        /// The newest object of the drawing's current space; ObjectId.Null when it is empty.
        /// </summary>
        public static ObjectId GetLastObjectId()
        {
            var last = ObjectId.Null;
            using (var transaction = Database.TransactionManager.StartTransaction())
            {
                var space = (BlockTableRecord)transaction.GetObject(Database.CurrentSpaceId, OpenMode.ForRead);
                foreach (ObjectId id in space)
                {
                    if (last.IsNull || id.Handle.Value > last.Handle.Value)
                    {
                        last = id;
                    }
                }

                transaction.Commit();
            }

            return last;
        }

        /// <summary>
        /// Handles of the objects of the current space made after the given object, oldest first.
        /// </summary>
        public static List<string> GetInstalledObjectHandles(ObjectId lastObjectId)
        {
            return SpaceObjectIds().Where(id => id.Handle.Value > lastObjectId.Handle.Value).Select(id => id.Handle.ToString()).ToList();
        }

        /// <summary>
        /// Handles of all objects of the current space, oldest first.
        /// </summary>
        public static List<string> GetAllObjectHandles()
        {
            return SpaceObjectIds().Select(id => id.Handle.ToString()).ToList();
        }

        public static bool IsMTEXTObject(string handle)
        {
            var id = ToObjectId(handle);
            if (id.IsNull)
            {
                return false;
            }

            using (var transaction = Database.TransactionManager.StartTransaction())
            {
                bool isMText = transaction.GetObject(id, OpenMode.ForRead) is MText;
                transaction.Commit();
                return isMText;
            }
        }

        /// <summary>
        /// A point given in the current UCS, in world coordinates.
        /// </summary>
        public static Point3D TransformByUCS(Point3D point)
        {
            var p = new Point3d(point.X, point.Y, point.Z).TransformBy(Editor.CurrentUserCoordinateSystem);
            return new Point3D(p.X, p.Y, p.Z);
        }

        /// <summary>
        /// A direction given in the current UCS, in world coordinates.
        /// </summary>
        public static Vector3D TransformByUCS(Vector3D vector)
        {
            var v = new Vector3d(vector.X, vector.Y, vector.Z).TransformBy(Editor.CurrentUserCoordinateSystem);
            return new Vector3D(v.X, v.Y, v.Z);
        }

        /// <summary>
        /// A point given along the UCS axes but measured from the world origin: only the UCS rotation is applied.
        /// </summary>
        public static Point3D TransformByUCSNoInverse(Point3D point)
        {
            var v = new Vector3d(point.X, point.Y, point.Z).TransformBy(Editor.CurrentUserCoordinateSystem);
            return new Point3D(v.X, v.Y, v.Z);
        }

        internal static ObjectId ToObjectId(string handle)
        {
            if (string.IsNullOrEmpty(handle) || !long.TryParse(handle, System.Globalization.NumberStyles.HexNumber, System.Globalization.CultureInfo.InvariantCulture, out var value))
            {
                return ObjectId.Null;
            }

            return Database.TryGetObjectId(new Handle(value), out var id) && !id.IsErased ? id : ObjectId.Null;
        }

        private static List<ObjectId> SpaceObjectIds()
        {
            var ids = new List<ObjectId>();
            using (var transaction = Database.TransactionManager.StartTransaction())
            {
                var space = (BlockTableRecord)transaction.GetObject(Database.CurrentSpaceId, OpenMode.ForRead);
                foreach (ObjectId id in space)
                {
                    ids.Add(id);
                }

                transaction.Commit();
            }

            return ids.OrderBy(id => id.Handle.Value).ToList();
        }
    }
}
