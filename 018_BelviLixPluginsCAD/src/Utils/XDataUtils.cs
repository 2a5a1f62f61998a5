/*
 * Keeps one text value per application name and key on a drawing object. The object's extension
 * dictionary holds a dictionary per application name, and that dictionary holds an Xrecord per
 * key. SetXrecord creates any missing level and overwrites an existing record within one
 * transaction. GetXrecord walks the same path read-only and returns null at the first missing
 * level. Both resolve the handle through ACADUtils.ToObjectId, so an unparsable, unknown or erased
 * handle gives false or null.
 */
using Autodesk.AutoCAD.DatabaseServices;
using AcadApp = Autodesk.AutoCAD.ApplicationServices.Core.Application;

namespace BelviLix.Plugins.CAD.Utils
{
    /// <summary>
    /// Data of an application kept on a drawing object: in the object's extension dictionary, an XRecord per
    /// application name and key, holding the text value.
    /// </summary>
    public static class XDataUtils
    {
        public static bool SetXrecord(string handle, string appName, string key, string value)
        {
            var id = ACADUtils.ToObjectId(handle);
            // Returns before any transaction starts, so nothing is written for a bad handle or an
            // empty name.
            if (id.IsNull || string.IsNullOrEmpty(appName) || string.IsNullOrEmpty(key))
            {
                return false;
            }

            var db = AcadApp.DocumentManager.MdiActiveDocument.Database;
            using (var transaction = db.TransactionManager.StartTransaction())
            {
                var obj = transaction.GetObject(id, OpenMode.ForWrite);
                // The object is open for write here, which CreateExtensionDictionary needs; the
                // new dictionary is then opened through its id.
                if (obj.ExtensionDictionary.IsNull)
                {
                    obj.CreateExtensionDictionary();
                }

                var extension = (DBDictionary)transaction.GetObject(obj.ExtensionDictionary, OpenMode.ForWrite);
                DBDictionary appDictionary;
                if (extension.Contains(appName))
                {
                    appDictionary = (DBDictionary)transaction.GetObject(extension.GetAt(appName), OpenMode.ForWrite);
                }
                else
                {
                    appDictionary = new DBDictionary();
                    extension.SetAt(appName, appDictionary);
                    // The new application dictionary is registered with the transaction so it is
                    // committed along with the owner's entry.
                    transaction.AddNewlyCreatedDBObject(appDictionary, true);
                }

                if (appDictionary.Contains(key))
                {
                    var record = (Xrecord)transaction.GetObject(appDictionary.GetAt(key), OpenMode.ForWrite);
                    // The record's whole data is replaced. A null value is stored as an empty
                    // string, so a later GetXrecord returns "" and not null.
                    record.Data = new ResultBuffer(new TypedValue((int)DxfCode.Text, value ?? string.Empty));
                }
                else
                {
                    var record = new Xrecord { Data = new ResultBuffer(new TypedValue((int)DxfCode.Text, value ?? string.Empty)) };
                    appDictionary.SetAt(key, record);
                    transaction.AddNewlyCreatedDBObject(record, true);
                }

                // Disposing without Commit would abort the transaction and undo every dictionary
                // and record created above.
                transaction.Commit();
            }

            return true;
        }

        /// <summary>
        /// The text kept under the application name and key; null when the object has none.
        /// </summary>
        public static string GetXrecord(string handle, string appName, string key)
        {
            var id = ACADUtils.ToObjectId(handle);
            if (id.IsNull || string.IsNullOrEmpty(appName) || string.IsNullOrEmpty(key))
            {
                return null;
            }

            var db = AcadApp.DocumentManager.MdiActiveDocument.Database;
            using (var transaction = db.TransactionManager.StartTransaction())
            {
                string value = null;
                var obj = transaction.GetObject(id, OpenMode.ForRead);
                if (!obj.ExtensionDictionary.IsNull)
                {
                    var extension = (DBDictionary)transaction.GetObject(obj.ExtensionDictionary, OpenMode.ForRead);
                    if (extension.Contains(appName))
                    {
                        var appDictionary = (DBDictionary)transaction.GetObject(extension.GetAt(appName), OpenMode.ForRead);
                        if (appDictionary.Contains(key))
                        {
                            var record = (Xrecord)transaction.GetObject(appDictionary.GetAt(key), OpenMode.ForRead);
                            // Only the first typed value is read. A record whose first value is
                            // not a string yields null, and a record with null data is treated as
                            // empty.
                            foreach (var typedValue in record.Data ?? new ResultBuffer())
                            {
                                value = typedValue.Value as string;
                                break;
                            }
                        }
                    }
                }

                transaction.Commit();
                return value;
            }
        }
    }
}
