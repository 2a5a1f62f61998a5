// Stand-in for the CAD add-on's own command-line commands (the add-on cannot be had): what the project runs through
// Editor.Command, working on the parts of the stand-in drawing.
using System.Globalization;
using System.Linq;
using System.Xml.Linq;
using Autodesk.AutoCAD.Runtime;

namespace BelviLix.Plugins.MagiCOM
{
    public static class AddOnCommands
    {
        /// <summary>
        /// Installs a connection set on every radiator that has none: a "RadiatorConnectionSet" part with the
        /// radiator as parent, on the project's first heating supply system, with the radiator's two connection ports,
        /// and a "RadiatorValve" part on the first heating return system as the return side.
        /// </summary>
        [CommandMethod("MAGIINSTALLRADIATOR")]
        public static void InstallRadiator()
        {
            var com = new MagiCOM();
            string supply = FirstSystem("HeatingSupply");
            string ret = FirstSystem("HeatingReturn");
            var sets = com.GetParts("RadiatorConnectionSet");
            foreach (var radiator in com.GetParts("Radiator"))
            {
                if (sets.Any(s => com.GetPartAtt(s, "/part/parent", out var parent) == MagiCOM.OK && parent == radiator))
                    continue;

                string set = com.AddPart("RadiatorConnectionSet");
                com.SetPartAtt(set, "/part/parent", radiator);
                com.SetPartAtt(set, "/part/system/id", supply ?? "");
                string valve = com.AddPart("RadiatorValve");
                com.SetPartAtt(valve, "/part/parent", radiator);
                com.SetPartAtt(valve, "/part/system/id", ret ?? "");
                for (int i = 0; i < 2; i++)
                {
                    string position = com.GetPartAtt(radiator, $"/part/connection[{i}]/position/wcs", out var p) == MagiCOM.OK ? p
                        : com.GetPartAtt(radiator, "/part/position/wcs", out var q) == MagiCOM.OK ? q : "0,0,0";
                    com.SetPartAtt(set, $"/part/connection[{i}]/position/wcs", position);
                    com.SetPartAtt(set, $"/part/connection[{i}]/direction/wcs", "0,0,-1");
                    com.SetPartAtt(set, $"/part/connection[{i}]/normal/wcs", "1,0,0");
                    com.SetPartAtt(set, $"/part/connection[{i}]/size", "15");
                }
                com.SetPartAtt(set, "/part/connection[1]/handle", valve);
                AutoCADStandIn.Host.Record($"Connection set {set} installed on radiator {radiator}.");
            }
        }

        /// <summary>
        /// Id of the project's first system of the type, or null.
        /// </summary>
        private static string FirstSystem(string type) =>
            MagiCOM.Project.Element("systems")?.Elements("system")
                .FirstOrDefault(s => string.Equals((string)s.Element("type"), type, System.StringComparison.OrdinalIgnoreCase))
                ?.Element("id")?.Value;
    }
}
