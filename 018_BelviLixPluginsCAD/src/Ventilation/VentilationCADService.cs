/*
 * Inserts an air device package. Each device, and then the optional inlet, is first added to the
 * BelviLix project. Only when that call returns 0 is it created as an air terminal part at the
 * package height, pointing along the UCS x axis. With at least two parts, the handles are grouped
 * into a product package under the first one. The parts are then dragged together to a picked
 * point at that height. The created handles are returned even if the drag is cancelled, since
 * Jigg's result is not checked.
 */
using System.Collections.Generic;
using System.Windows.Media.Media3D;
using BelviLix.Plugins.CAD.Utils;
using BelviLix.Plugins.Extensions;
using BelviLix.Plugins.MagiCOM;
using BelviLix.Plugins.Models.Ventilation;
using BelviLix.Plugins.Services;

namespace BelviLix.Plugins.CAD.Ventilation
{
    /// <summary>
    /// AutoCAD side of the ventilation inserts: an air device package becomes project devices and air terminal
    /// parts of the CAD add-on, grouped under the first device and dragged together to the picked point.
    /// </summary>
    public class VentilationCADService : VentilationService
    {
        public override List<string> InsertAirDevicePackage(AirDevicePackage package)
        {
            var magiCom = MagiComUtils.GetMagiComUtilsInstance();
            var handles = new AcadHandlesList();
            // Only the UCS rotation is applied to the height offset. For example, HeightLevel 3000
            // in an unrotated UCS gives (0, 0, 3000).
            var position = ACADUtils.TransformByUCSNoInverse(new Point3D(0, 0, package.HeightLevel));
            var direction = ACADUtils.TransformByUCS(new Vector3D(1, 0, 0));
            foreach (var device in package.Devices)
            {
                // The first variant is used when the device has one. Otherwise the variant id is
                // null and the air flow is 0.
                var variant = device.Variants?.Count > 0 ? device.Variants[0] : null;
                // Supply devices are attached to the outdoor system and all others to the exhaust
                // system.
                bool supply = device.Class.ToClassId() == Models.ClassIds.ProductSupply;
                // A nonzero result means the device was not added, so no part or handle is created
                // for it.
                if (magiCom.AddDeviceToBelviLixProject(device.QpdMemoryStream, device.Class, package.UserCode, device.ID, variant?.ID, out _) != 0)
                {
                    continue;
                }

                handles.Add(magiCom.CreateAirTerminalDevice(device.Class, package.UserCode, device.ID, variant?.ID,
                    device.Class.ToClassId().ToTypeDefine(), supply ? package.OutdoorSystemId : package.ExhaustSystemId,
                    position, direction, new Vector3D(0, 0, 1), variant?.AirFlow ?? 0, 0, 1));
            }

            // The inlet always goes to the outdoor system, with air flow 0.
            if (package.Inlet != null && magiCom.AddDeviceToBelviLixProject(package.Inlet.QpdMemoryStream, package.Inlet.Class,
                    package.InletUserCode, package.Inlet.ID, package.Inlet.Variant?.ID, out _) == 0)
            {
                handles.Add(magiCom.CreateAirTerminalDevice(package.Inlet.Class, package.InletUserCode, package.Inlet.ID,
                    package.Inlet.Variant?.ID, package.Inlet.Class.ToClassId().ToTypeDefine(), package.OutdoorSystemId,
                    position, direction, new Vector3D(0, 0, 1), 0, 0, 1));
            }

            if (handles.Count > 1)
            {
                // The first handle becomes the main part and the rest its members. For example,
                // with three handles, handles[0] is main and handles[1] and handles[2] are
                // members.
                magiCom.CreateProductPackage(handles[0], handles.GetRange(1, handles.Count - 1), "All", "Hide", "Main", package.UserCode);
            }

            if (handles.Count > 0)
            {
                // The base point is the insertion position, so the parts move by the offset to the
                // picked point, with Z fixed at HeightLevel.
                JigglerUtils.Jigg(handles, position, package.HeightLevel);
            }

            return handles;
        }
    }
}
