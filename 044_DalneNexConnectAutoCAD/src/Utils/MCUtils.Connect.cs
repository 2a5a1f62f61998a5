using System.Collections.Generic;
using System.IO;
using System.Linq;
using BelviLix.Plugins.MagiCOM;
using MagiQpdSrv;
using RenriRix;
using RenriRix.Data;

namespace DalneNex.Connect.AutoCAD.Utils
{
    /// <summary>
    /// The add-on editions' disciplines, the active button of an insert and connection stubs of custom objects.
    /// </summary>
    public static partial class MCUtils
    {
        /// <summary>
        /// Disciplines of the piping and ventilation edition (HPV).
        /// </summary>
        public static readonly List<disciplineId> HPVdisciplines = new List<disciplineId> { disciplineId.hvac, disciplineId.piping, disciplineId.sprinkler };

        /// <summary>
        /// Disciplines of the electrical edition (MCE).
        /// </summary>
        public static readonly List<disciplineId> MCEdisciplines = new List<disciplineId> { disciplineId.electrical_114, disciplineId.fire_alarm_114, disciplineId.low_voltage_114 };

        /// <summary>
        /// The button of the feature the product was selected with (the browser's current feature), else the one
        /// already active; false when there is none.
        /// </summary>
        public static bool TakeActiveSettings(ApplicationSettings settings, ProductData productData, ref AutoCADButton activeButton)
        {
            string featureKey = BrowserManager.Instance.CurrentFeatureKey;
            activeButton = settings.AutoCADSettings?.Buttons?.FirstOrDefault(b => b.FeatureKey == featureKey && featureKey != null)
                ?? settings.ActiveButton;
            return activeButton != null;
        }

        /// <summary>
        /// Creates the connection stubs part of a custom object: a part carrying the object's position and system,
        /// child of the object; answers its handle (null when the object is unknown).
        /// </summary>
        public static string CreateConnectionStubs(string objectHandle, MemoryStream qpdStream, uint classId, string productId, string systemId)
        {
            var magiCom = MagiComUtils.GetMagiComUtilsInstance();
            string position = magiCom.GetPartAttribute(objectHandle, MagiComConsts.MC_PART_POSITION_PATH);
            if (position == null)
            {
                return null;
            }

            string handle = magiCom.AddPart("ConnectionStubs");
            magiCom.SetPartAttribute(handle, "/part/parent", objectHandle);
            magiCom.SetPartAttribute(handle, "/part/system/id", systemId);
            magiCom.SetPartAttribute(handle, "/part/productid", productId);
            magiCom.SetPartAttribute(handle, MagiComConsts.MC_PART_POSITION_PATH, position);
            return handle;
        }
    }
}
