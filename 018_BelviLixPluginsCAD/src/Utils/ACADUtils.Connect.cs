using System;
using System.Collections.Generic;
using System.Windows.Media.Media3D;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.EditorInput;
using Autodesk.AutoCAD.Geometry;
using BelviLix.Plugins.MagiCOM;

namespace BelviLix.Plugins.CAD.Utils
{
    /// <summary>
    /// Text alignment of a multiline text (as AutoCAD's attachment points).
    /// </summary>
    public enum MtextAlign
    {
        TopLeft = 1, TopCenter, TopRight, MiddleLeft, MiddleCenter, MiddleRight, BottomLeft, BottomCenter, BottomRight
    }

    /// <summary>
    /// Vector helpers and info texts for the Connect module layer (044).
    /// </summary>
    public static partial class ACADUtils
    {
        public static Point3D MovePointByVector(Point3D point, Vector3D vector) => point + vector;

        public static Vector3D AcadVectorToDotNetVector(Vector3d vector) => new Vector3D(vector.X, vector.Y, vector.Z);

        public static double ToRadians(double degrees) => degrees * Math.PI / 180.0;

        /// <summary>
        /// Rotates the vector about the Z axis (counter-clockwise for a positive angle in radians).
        /// </summary>
        public static Vector3D RotateVector(Vector3D vector, double radians) =>
            new Vector3D(vector.X * Math.Cos(radians) - vector.Y * Math.Sin(radians),
                         vector.X * Math.Sin(radians) + vector.Y * Math.Cos(radians), vector.Z);

        /// <summary>
        /// Adds a multiline text to model space on the layer (created when missing), along the direction; answers its handle.
        /// </summary>
        public static string CreateMultilineText(string text, Point3D position, Vector3D direction, double width, string textStyle,
            string layer, double height, int color, MtextAlign align)
        {
            using (var transaction = Database.TransactionManager.StartTransaction())
            {
                var layers = (LayerTable)transaction.GetObject(Database.LayerTableId, OpenMode.ForWrite);
                if (!layers.Has(layer))
                {
                    var record = new LayerTableRecord { Name = layer };
                    layers.Add(record);
                    transaction.AddNewlyCreatedDBObject(record, true);
                }

                var mtext = new MText
                {
                    Contents = text,
                    Location = new Point3d(position.X, position.Y, position.Z),
                    Direction = new Vector3d(direction.X, direction.Y, direction.Z),
                    Width = width,
                    TextHeight = height,
                    Attachment = (AttachmentPoint)(int)align,
                    Layer = layer,
                    ColorIndex = color
                };
                var space = (BlockTableRecord)transaction.GetObject(Database.CurrentSpaceId, OpenMode.ForWrite);
                space.AppendEntity(mtext);
                transaction.AddNewlyCreatedDBObject(mtext, true);
                transaction.Commit();
                return mtext.Handle.ToString();
            }
        }
    }

    /// <summary>
    /// Drags inserted parts to the point the user picks: the parts move by the offset from the base point, at the height.
    /// </summary>
    public static class JigglerUtils
    {
        public static bool Jigg(AcadHandlesList handles, Point3D basePoint, double height = double.NaN)
        {
            var editor = Autodesk.AutoCAD.ApplicationServices.Core.Application.DocumentManager.MdiActiveDocument.Editor;
            var result = editor.GetPoint(new PromptPointOptions("\nSpecify insertion point:")
            {
                BasePoint = new Point3d(basePoint.X, basePoint.Y, basePoint.Z),
                UseBasePoint = true
            });
            if (result.Status != PromptStatus.OK)
            {
                return false;
            }

            var target = new Point3D(result.Value.X, result.Value.Y, double.IsNaN(height) ? result.Value.Z : height);
            var magiCom = MagiComUtils.GetMagiComUtilsInstance();
            var moved = true;
            foreach (var handle in handles)
            {
                var direction = magiCom.GetPartAttribute<Vector3D>(handle, MagiComConsts.MC_PART_DIRECTION_PATH);
                var normal = magiCom.GetPartAttribute<Vector3D>(handle, MagiComConsts.MC_PART_NORMAL_PATH);
                moved &= magiCom.MovePart(new List<string> { handle }, basePoint, direction, normal, target, direction, normal);
            }

            return moved;
        }
    }
}
