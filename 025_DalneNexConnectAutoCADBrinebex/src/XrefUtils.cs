using System;
using System.IO;
using System.Linq;
using Autodesk.AutoCAD.ApplicationServices.Core;
using Autodesk.AutoCAD.DatabaseServices;

namespace DalneNex.Connect.AutoCAD.Brinebex
{
    /// <summary>
    /// Runs code in the drawing of an external reference.
    /// </summary>
    public static class XrefUtils
    {
        /// <summary>
        /// Makes the open drawing of the xref file the current one while the callback runs with args, then goes back;
        /// answers the callback's result, or null when that drawing is not open.
        /// </summary>
        public static object OpenXref(string xrefFile, Func<object, object> callback, object args)
        {
            var documents = Application.DocumentManager;
            var xrefDocument = documents.Cast<Autodesk.AutoCAD.ApplicationServices.Document>().FirstOrDefault(document =>
                string.Equals(document.Name, xrefFile, StringComparison.OrdinalIgnoreCase)
                || string.Equals(Path.GetFileName(document.Name), Path.GetFileName(xrefFile), StringComparison.OrdinalIgnoreCase));
            if (xrefDocument == null)
            {
                return null;
            }

            var current = documents.MdiActiveDocument;
            try
            {
                documents.MdiActiveDocument = xrefDocument;
                HostApplicationServices.WorkingDatabase = xrefDocument.Database;
                return callback(args);
            }
            finally
            {
                documents.MdiActiveDocument = current;
                HostApplicationServices.WorkingDatabase = current?.Database;
            }
        }
    }
}
