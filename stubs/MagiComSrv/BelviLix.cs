// Stand-in for the CAD add-on's COM server MagiComSrv (ProgID MagiComSrv.BelviLix; the add-on cannot be had): the part
// attributes of the active drawing that the plug-in manager asks for.
using System.IO;
using System.Runtime.InteropServices;

namespace MagiComSrv
{
    [ComVisible(true)]
    [ProgId("MagiComSrv.BelviLix")]
    public class BelviLix
    {
        /// <summary>
        /// Reads an attribute of a part ("0" is the drawing itself). "/dwg/epjfilename" is the project file of the
        /// active drawing: the .epj file of the same name beside it, empty when there is none. Returns 0 when the
        /// attribute was read, 1 for an unknown part or attribute.
        /// </summary>
        public int getPartAtt(string handle, string attribute, out string value)
        {
            value = string.Empty;
            var drawing = Autodesk.AutoCAD.ApplicationServices.Core.Application.DocumentManager.MdiActiveDocument?.Name;
            if (handle != "0" || attribute != "/dwg/epjfilename" || drawing == null)
            {
                return 1;
            }

            var project = Path.ChangeExtension(Path.GetFullPath(drawing), ".epj");
            value = File.Exists(project) ? project : string.Empty;
            return 0;
        }
    }
}
