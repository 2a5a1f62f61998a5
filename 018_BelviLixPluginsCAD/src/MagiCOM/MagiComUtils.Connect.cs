using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Windows.Media.Media3D;

namespace BelviLix.Plugins.MagiCOM
{
    /// <summary>
    /// The members the Connect module layer (044) calls: the add-on editions (HPV = piping, MCE = electrical), their
    /// market areas and version, the project's product dataset, devices added to the project, and the parts Connect
    /// creates (air terminal devices, custom objects with connection stubs, ducts, product packages).
    /// </summary>
    public partial class MagiComUtils
    {
        public const string AirTerminalDeviceClass = "AirTerminalDevice";
        public const string CustomObjectClass = "CustomObject";
        public const string DuctClass = "Duct";

        /// <summary>
        /// Reads an attribute as T (also an enum, by number or name); the default value when it is missing or does not parse.
        /// </summary>
        public T GetPartAttribute<T>(string handle, string path, T defaultValue)
        {
            var text = GetPartAttribute(handle, path);
            if (string.IsNullOrEmpty(text))
            {
                return defaultValue;
            }

            if (typeof(T).IsEnum)
            {
                return int.TryParse(text, NumberStyles.Integer, CultureInfo.InvariantCulture, out var number)
                    ? (T)Enum.ToObject(typeof(T), number)
                    : Enum.TryParse(typeof(T), text, true, out var named) ? (T)named : defaultValue;
            }

            return double.TryParse(text, NumberStyles.Float, CultureInfo.InvariantCulture, out _) || typeof(T) == typeof(string)
                ? GetPartAttribute<T>(handle, path)
                : defaultValue;
        }

        public bool SetPartAttribute<T>(string handle, string path, T value) =>
            SetPartAttribute(handle, path, Convert.ToString(value, CultureInfo.InvariantCulture));

        /// <summary>
        /// True when the part's type define (/part/type, e.g. EWAPART_DUCT) is the given one.
        /// </summary>
        public bool IsPartOfType(string handle, string typeDefine) =>
            string.Equals(GetPartAttribute(handle, "/part/type"), typeDefine, StringComparison.OrdinalIgnoreCase);

        public bool IsBelviLixForHpvLoaded() => IsBelviLixLoaded(0) && IsEdition("HPV");

        public bool IsBelviLixForMceLoaded() => IsBelviLixLoaded(0) && IsEdition("MCE");

        private bool IsEdition(string edition) =>
            (GetPartAttribute("0", "/project/belvilix/edition") ?? string.Empty).ToUpperInvariant().Contains(edition);

        public string GetMarketAreaForHPV() => GetPartAttribute("0", "/project/belvilix/hpv/marketarea") ?? string.Empty;

        public string GetMarketAreaFoMCE() => GetPartAttribute("0", "/project/belvilix/mce/marketarea") ?? string.Empty;

        /// <summary>
        /// The add-on's version text (e.g. "x2024.1").
        /// </summary>
        public string GetExcludeVersion() => GetPartAttribute("0", "/project/belvilix/excludeversion") ?? string.Empty;

        /// <summary>
        /// The project's product dataset (the file named by /project/dataset/file); null when the project has none.
        /// </summary>
        public MemoryStream GetDatasetStream()
        {
            var file = GetPartAttribute("0", "/project/dataset/file");
            return string.IsNullOrEmpty(file) || !File.Exists(file) ? null : new MemoryStream(File.ReadAllBytes(file));
        }

        /// <summary>
        /// Adds (or replaces) a device in the project's product database: /project/devices/device with its user code,
        /// class, product and variant and the product database stream's size. 0 on success; handle = the project ("0").
        /// </summary>
        public int AddDeviceToBelviLixProject(MemoryStream qpdStream, string className, string userCode, string productId, string variantId, out string handle)
        {
            handle = null;
            if (!IsBelviLixLoaded(0) || qpdStream == null)
            {
                return 1;
            }

            int index = 0;
            string code;
            while ((code = GetPartAttribute("0", $"/project/devices/device[{index}]/usercode")) != null && code != userCode)
            {
                index++;
            }

            var device = $"/project/devices/device[{index}]";
            bool ok = SetPartAttribute("0", device + "/usercode", userCode)
                && SetPartAttribute("0", device + "/class", className)
                && SetPartAttribute("0", device + "/productid", productId)
                && SetPartAttribute("0", device + "/variantid", variantId)
                && SetPartAttribute("0", device + "/qpdsize", qpdStream.Length);
            handle = "0";
            return ok ? 0 : 1;
        }

        /// <summary>
        /// Creates an air terminal device part of the project device (user code) at the position; answers its handle.
        /// </summary>
        public string CreateAirTerminalDevice(string className, string userCode, string productId, string variantId, string typeDefine,
            string systemId, Point3D position, Vector3D direction, Vector3D normal, double airflow, double angle, int connectionCount)
        {
            var handle = CreatePart(AirTerminalDeviceClass, systemId, position, direction, normal);
            SetPartAttribute(handle, "/part/qpdclass/name", className);
            SetPartAttribute(handle, "/part/usercode", userCode);
            SetPartAttribute(handle, "/part/productid", productId);
            SetPartAttribute(handle, "/part/variantid", variantId);
            SetPartAttribute(handle, "/part/type", typeDefine);
            SetPartAttribute(handle, "/part/qv_set/ls", airflow);
            SetPartAttribute(handle, "/part/angle", angle);
            SetPartAttribute(handle, "/part/connectioncount", connectionCount);
            return handle;
        }

        /// <summary>
        /// Creates a custom object (a part whose geometry is the product's model) in the system; answers its handle.
        /// </summary>
        public string CreateCustomObject(string systemId, Point3D position, Vector3D direction, Vector3D normal, string name, string productId, string userCode)
        {
            var handle = CreatePart(CustomObjectClass, systemId, position, direction, normal);
            SetPartAttribute(handle, "/part/name", name);
            SetPartAttribute(handle, "/part/productid", productId);
            SetPartAttribute(handle, "/part/usercode", userCode);
            return handle;
        }

        /// <summary>
        /// Creates a duct from a part's connection (position) to the end position in the system; answers its handle.
        /// </summary>
        public string CreateDuct(string fromHandle, Point3D fromPosition, string toHandle, Point3D toPosition, string systemId, int systemTypeId,
            Vector3D turnNormal, string seriesId, bool round, int diameter, int width, bool connect)
        {
            var direction = toPosition - fromPosition;
            var handle = CreatePart(DuctClass, systemId, fromPosition, direction, turnNormal);
            SetPartAttribute(handle, "/part/system/type/id", systemTypeId);
            SetPartAttribute(handle, "/part/serie/id", seriesId);
            SetPartAttribute(handle, "/part/ductsize/diameter", diameter);
            SetPartAttribute(handle, "/part/ductsize/width", width);
            SetPartAttribute(handle, "/part/length", direction.Length);
            SetPartAttribute(handle, "/part/connection[0]/position/wcs", Format(fromPosition.X, fromPosition.Y, fromPosition.Z));
            SetPartAttribute(handle, "/part/connection[1]/position/wcs", Format(toPosition.X, toPosition.Y, toPosition.Z));
            if (connect)
            {
                SetPartAttribute(handle, "/part/connection[0]/handle", fromHandle);
            }

            return handle;
        }

        /// <summary>
        /// Groups the parts under the main part as one product package: each part's /part/parent is the main part.
        /// </summary>
        public bool CreateProductPackage(string mainHandle, IEnumerable<string> handles, string area, string visibility, string role, string name)
        {
            bool result = SetPartAttribute(mainHandle, "/part/package/role", role);
            foreach (var handle in handles)
            {
                result &= SetPartAttribute(handle, "/part/parent", mainHandle);
                result &= SetPartAttribute(handle, "/part/package/visibility", visibility);
            }

            return result;
        }

        private string CreatePart(string className, string systemId, Point3D position, Vector3D direction, Vector3D normal)
        {
            var handle = magiCom.AddPart(className);
            SetPartAttribute(handle, "/part/system/id", systemId);
            SetPartAttribute(handle, MagiComConsts.MC_PART_POSITION_PATH, Format(position.X, position.Y, position.Z));
            SetPartAttribute(handle, MagiComConsts.MC_PART_DIRECTION_PATH, Format(direction.X, direction.Y, direction.Z));
            SetPartAttribute(handle, MagiComConsts.MC_PART_NORMAL_PATH, Format(normal.X, normal.Y, normal.Z));
            return handle;
        }
    }
}
