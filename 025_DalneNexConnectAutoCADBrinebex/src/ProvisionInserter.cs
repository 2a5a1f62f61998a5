/*
 * Creates one void provision object for a pipe through the shared MagiComUtils instance. For the
 * first pipe of a selection, the serialized provision is cut into 61-character pieces and passed
 * as user data, and the provision code and comment are passed as the text. For every later pipe, a
 * single empty piece and the text "Brinebex" are passed instead.
 */
using BelviLix.Plugins.MagiCOM;
using DalneNex.Connect.AutoCAD.Brinebex.Model;
using DalneNex.Connect.AutoCAD.Brinebex.Serialization;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Media.Media3D;
using Autodesk.AutoCAD.ApplicationServices.Core;
using Autodesk.AutoCAD.Geometry;

namespace DalneNex.Connect.AutoCAD.Brinebex
{
    public class ProvisionInserter
    {
        public void Create(Provision provision, Point3d position, Vector3d direction, Pipe pipe, int originalThickness, bool isFirst = default(bool), Vector3d sideVector = default(Vector3d))
        {
            MagiComUtils component = MagiComUtils.GetMagiComUtilsInstance();
            List<string> result;
            if (isFirst)
            {
                result = BrinebexUtils.Split(new ProvisionSerializer().Serialize(provision, sideVector), 61).ToList();
            }
            else
            {
                result = new List<string>() { string.Empty };
            }

            // The hole size is looked up from the provision series and the pipe size.
            int hole = BrinebexUtils.GetDiameter(provision.Series, pipe.Size);
            // Series "h" uses the Y axis as its orientation vector; any other series uses the Z
            // axis.
            Vector3D directionVector = (provision.Series == "h")
                ? new Vector3D(0, 1, 0)
                : new Vector3D(0, 0, 1);

            // The position is shifted against the direction by half the thickness difference. For
            // example, a 300 provision in a 200 wall moves 50 units back, while a thinner
            // provision moves forward.
            double thicknessDifference = provision.Thickness - originalThickness;
            var providerPosition = position - direction * (thicknessDifference / 2);

            // The point and the direction are converted from the current UCS to world coordinates
            // before being passed on.
            var coordSys = Application.DocumentManager.MdiActiveDocument.Editor.CurrentUserCoordinateSystem;
            providerPosition = providerPosition.TransformBy(coordSys);
            direction = direction.TransformBy(coordSys);

            component.CreateProvisionForVoid(
                "MyLayerVar",
                new Point3D(providerPosition.X, providerPosition.Y, providerPosition.Z),
                new Vector3D(direction.X, direction.Y, direction.Z),
                directionVector,
                "0",
                hole.ToString(),
                provision.Thickness.ToString(),
                false, //isSleeve
                true, //isTransparent
                false, //isRoundedCorner
                false, //not mounted by default
                false,
                true,
                string.Empty,
                "2",
                result,
                isFirst ? provision.Code + Environment.NewLine + provision.Comment : "Brinebex"
                );
        }
    }
}
