using System.Linq;
using System.Windows.Media.Media3D;
using Autodesk.AutoCAD.EditorInput;
using BelviLix.Plugins.CAD.Utils;
using BelviLix.Plugins.MagiCOM;
using DalneNex.Connect.Common.Models;
using Newtonsoft.Json;
using RenriRix.Data.Cloud;
using AcadApp = Autodesk.AutoCAD.ApplicationServices.Core.Application;

namespace DalneNex.Connect.AutoCAD.Product
{
    /// <summary>
    /// Kitchen hoods in the drawing: a hood is a custom object of the add-on at its bottom level, dragged to the
    /// point the user picks, with its data (JSON) and manufacturer in the XRecords the edit command reads back.
    /// </summary>
    public class HoodService
    {
        public const string HoodClass = "KitchenHood";

        /// <summary>
        /// Places the hood (at the given handle's place when keepPosition, else dragged to a picked point).
        /// </summary>
        public bool InsertHood(ApplicationSettings settings, ref KitchenHood hood, bool isImport, bool keepPosition)
        {
            hood.Init(isImport);
            var magiCom = MagiComUtils.GetMagiComUtilsInstance();
            var productData = hood.SelectionToolProductDatas.ProductDataList.FirstOrDefault();
            string productId = productData != null ? ((ProductDataCloud)productData).ProductID : hood.ProductCode;
            var position = keepPosition ? hood.Position : new Point3D(0, 0, hood.BottomLevelOfTheHood);
            var direction = keepPosition && hood.Direction.Length > 0 ? hood.Direction : new Vector3D(1, 0, 0);
            var handle = magiCom.CreateCustomObject(hood.ExtractSystemID, position, direction, new Vector3D(0, 0, 1), HoodClass, productId, hood.UserCode);
            magiCom.SetPartAttribute(handle, "/part/productcode", hood.ProductCode);
            magiCom.SetPartAttribute(handle, "/part/qv_set/ls", hood.ExtractAirflow);
            foreach (var parameter in hood.QmodelParams)
            {
                magiCom.SetPartAttribute(handle, $"/part/geometry/qmodel/params/{parameter.Key}", parameter.Value);
            }

            if (!keepPosition && !JigglerUtils.Jigg(new AcadHandlesList(handle), position, hood.BottomLevelOfTheHood))
            {
                magiCom.ErasePart(new[] { handle });
                return false;
            }

            hood.ObjectHandle = handle;
            hood.Position = magiCom.GetPartAttribute<Point3D>(handle, MagiComConsts.MC_PART_POSITION_PATH);
            hood.Direction = direction;
            StoreHoodData(settings, hood);
            return true;
        }

        /// <summary>
        /// The same product with other data: the part's attributes and XRecords take the new hood's data.
        /// </summary>
        public void UpdateHood(ApplicationSettings settings, KitchenHood oldHood, KitchenHood newHood)
        {
            var magiCom = MagiComUtils.GetMagiComUtilsInstance();
            newHood.ObjectHandle = oldHood.ObjectHandle;
            newHood.Position = oldHood.Position;
            newHood.Direction = oldHood.Direction;
            magiCom.SetPartAttribute(newHood.ObjectHandle, "/part/productcode", newHood.ProductCode);
            magiCom.SetPartAttribute(newHood.ObjectHandle, "/part/qv_set/ls", newHood.ExtractAirflow);
            StoreHoodData(settings, newHood);
        }

        /// <summary>
        /// Another product: the old hood is erased and the new one placed where it stood.
        /// </summary>
        public void ReplaceHood(ApplicationSettings settings, KitchenHood oldHood, KitchenHood newHood)
        {
            var magiCom = MagiComUtils.GetMagiComUtilsInstance();
            newHood.Position = magiCom.GetPartAttribute<Point3D>(oldHood.ObjectHandle, MagiComConsts.MC_PART_POSITION_PATH);
            newHood.Direction = magiCom.GetPartAttribute<Vector3D>(oldHood.ObjectHandle, MagiComConsts.MC_PART_DIRECTION_PATH);
            magiCom.ErasePart(new[] { oldHood.ObjectHandle });
            InsertHood(settings, ref newHood, false, true);
        }

        /// <summary>
        /// Asks the length and the width of the area (distances on the command line); null when cancelled.
        /// </summary>
        public DeviceGroupArea MeasureKitchenDeviceGroupArea(bool selectProducts, string lengthPrompt, string widthPrompt)
        {
            var editor = AcadApp.DocumentManager.MdiActiveDocument.Editor;
            var length = editor.GetDistance(new PromptDistanceOptions("\n" + lengthPrompt));
            if (length.Status != PromptStatus.OK)
            {
                return null;
            }

            var width = editor.GetDistance(new PromptDistanceOptions("\n" + widthPrompt));
            if (width.Status != PromptStatus.OK)
            {
                return null;
            }

            return new DeviceGroupArea { Length = length.Value, Width = width.Value, SelectProducts = selectProducts };
        }

        private static void StoreHoodData(ApplicationSettings settings, KitchenHood hood)
        {
            XDataUtils.SetXrecord(hood.ObjectHandle, settings.AppName, settings.XRecordKey, JsonConvert.SerializeObject(hood));
            XDataUtils.SetXrecord(hood.ObjectHandle, settings.AppName, settings.XRecordKeyManufacturerName, settings.ManufacturerName);
        }
    }
}
