using System;
using System.Collections.Generic;
using System.Globalization;
using BelviLix.Plugins.MagiDefines;

namespace BelviLix.Plugins.MagiCOM
{
    /// <summary>
    /// The plug-ins' access to the CAD add-on through its COM API (one instance per session): the open project, its
    /// systems and settings, and part attributes. Project data lives under part "0" ("/project/..."), part data
    /// under the part's handle ("/part/...").
    /// </summary>
    public partial class MagiComUtils
    {
        private static MagiComUtils instance;

        private readonly MagiCOM magiCom = new MagiCOM();

        private MagiComUtils()
        {
        }

        public static MagiComUtils GetMagiComUtilsInstance()
        {
            return instance ?? (instance = new MagiComUtils());
        }

        /// <summary>
        /// The host's platform settings (project language and units); null when no project is open.
        /// </summary>
        public Dictionary<string, string> ReadPlatformSettings()
        {
            if (magiCom.GetPartAtt("0", "/project/file", out var file) != MagiCOM.OK || string.IsNullOrEmpty(file))
            {
                return null;
            }

            var settings = new Dictionary<string, string>();
            foreach (var name in new[] { "Language", "FlowUnit", "PressureUnit", "PowerUnit" })
            {
                if (magiCom.GetPartAtt("0", "/project/settings/" + name, out var value) == MagiCOM.OK)
                {
                    settings[name] = value;
                }
            }

            return settings;
        }

        /// <summary>
        /// True when BelviLix of at least the given version (yyyymmdd, e.g. 20220000) runs with a project open.
        /// </summary>
        public bool IsBelviLixAndProjectLoaded(int minimumVersion)
        {
            if (magiCom.GetPartAtt("0", "/project/belvilix/version", out var version) != MagiCOM.OK
                || !int.TryParse(version, NumberStyles.Integer, CultureInfo.InvariantCulture, out var number)
                || number < minimumVersion)
            {
                return false;
            }

            return magiCom.GetPartAtt("0", "/project/file", out var file) == MagiCOM.OK && !string.IsNullOrEmpty(file);
        }

        /// <summary>
        /// The web page of a product inserted in the drawing, by its product code; empty when unknown.
        /// </summary>
        public string GetPartHyperlink(string productCode)
        {
            foreach (var handle in magiCom.GetParts())
            {
                if (magiCom.GetPartAtt(handle, "/part/productcode", out var code) == MagiCOM.OK && code == productCode
                    && magiCom.GetPartAtt(handle, "/part/hyperlink", out var link) == MagiCOM.OK)
                {
                    return link;
                }
            }

            return string.Empty;
        }

        public string GetPartAttribute(string handle, string path)
        {
            return magiCom.GetPartAtt(handle, path, out var value) == MagiCOM.OK ? value : null;
        }

        public bool SetPartAttribute(string handle, string path, string value)
        {
            return magiCom.SetPartAtt(handle, path, value) == MagiCOM.OK;
        }

        /// <summary>
        /// Adds a part of the class to the drawing; answers its handle.
        /// </summary>
        public string AddPart(string className)
        {
            return magiCom.AddPart(className);
        }

        /// <summary>
        /// Handles of the parts of the given classes in the drawing.
        /// </summary>
        public List<string> GetParts(params string[] classNames)
        {
            return magiCom.GetParts(classNames);
        }

        /// <summary>
        /// The systems of the open project ("/project/systems/system[i]" with id, name and type).
        /// </summary>
        public List<BelviLixProjectSystem> GetProjectSystems()
        {
            var systems = new List<BelviLixProjectSystem>();
            for (int i = 0; magiCom.GetPartAtt("0", $"/project/systems/system[{i}]/id", out var id) == MagiCOM.OK; i++)
            {
                magiCom.GetPartAtt("0", $"/project/systems/system[{i}]/name", out var name);
                magiCom.GetPartAtt("0", $"/project/systems/system[{i}]/type", out var type);
                Enum.TryParse(type, true, out EWA_SystemType systemType);
                systems.Add(new BelviLixProjectSystem(id, name, systemType));
            }

            return systems;
        }
    }
}
