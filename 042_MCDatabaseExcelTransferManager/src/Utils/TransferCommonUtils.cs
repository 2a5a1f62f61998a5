using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices;

namespace MCDatabaseExcelTransferManager.Utils
{
    public static class TransferCommonUtils
    {
        [DllImport("user32.dll")]
        private static extern bool SetForegroundWindow(IntPtr hWnd);

        /// <summary> True when another program holds the file open. </summary>
        public static bool IsFileLocked(FileInfo fileInfo)
        {
            try
            {
                using (fileInfo.Open(FileMode.Open, FileAccess.ReadWrite, FileShare.None))
                {
                }
                return false;
            }
            catch (IOException)
            {
                return true;
            }
        }

        /// <summary>
        /// Asks the spreadsheet program that shows the workbook (a window titled with the file name) to close it.
        /// </summary>
        public static void CloseExcelWorkbook(string fileName)
        {
            foreach (var process in Process.GetProcessesByName("EXCEL"))
            {
                if (process.MainWindowTitle.IndexOf(Path.GetFileNameWithoutExtension(fileName), StringComparison.OrdinalIgnoreCase) >= 0)
                {
                    process.CloseMainWindow();
                    process.WaitForExit(5000);
                }
            }
        }

        /// <summary> Brings the window to the front; false where there is no window system to ask. </summary>
        public static bool BringToFront(IntPtr windowHandle)
        {
            try
            {
                return windowHandle != IntPtr.Zero && SetForegroundWindow(windowHandle);
            }
            catch (Exception ex) when (ex is DllNotFoundException || ex is EntryPointNotFoundException)
            {
                return false;
            }
        }

        /// <summary>
        /// The attribute id held by a cell of the sheet's id row (the last row), as text. Throws
        /// FormatException for a cell that holds no attribute id.
        /// </summary>
        public static string DecodeAttributeId(string cellText)
        {
            var text = cellText?.Trim();
            if (!short.TryParse(text, NumberStyles.Integer, CultureInfo.InvariantCulture, out short id))
            {
                throw new FormatException($"'{cellText}' is not an attribute id.");
            }
            return id.ToString(CultureInfo.InvariantCulture);
        }

        /// <summary> True for collection types (arrays, lists), not for strings. </summary>
        public static bool IsICollectionType(Type type)
        {
            return type != typeof(string) &&
                (typeof(ICollection).IsAssignableFrom(type) ||
                 type.GetInterfaces().Any(i => i.IsGenericType && i.GetGenericTypeDefinition() == typeof(ICollection<>)));
        }

        /// <summary>
        /// The public fields (then properties) of a record in declaration order; the sheet holds one column for each.
        /// </summary>
        public static List<MemberInfo> GetRecordMembers(Type type)
        {
            var members = new List<MemberInfo>();
            members.AddRange(type.GetFields(BindingFlags.Instance | BindingFlags.Public));
            members.AddRange(type.GetProperties(BindingFlags.Instance | BindingFlags.Public).Where(p => p.CanWrite && p.GetIndexParameters().Length == 0));
            return members;
        }

        /// <summary>
        /// Fills the members of the record with the values in order; returns null when every value is empty.
        /// A value that does not parse leaves the member at its default.
        /// </summary>
        public static object FillValues(object instance, List<string> values)
        {
            if (instance == null || values == null || values.All(string.IsNullOrWhiteSpace))
            {
                return null;
            }
            var members = GetRecordMembers(instance.GetType());
            for (int i = 0; i < members.Count && i < values.Count; i++)
            {
                var memberType = members[i] is FieldInfo field ? field.FieldType : ((PropertyInfo)members[i]).PropertyType;
                if (!TryParse(values[i], memberType, out object value))
                {
                    continue;
                }
                if (members[i] is FieldInfo fieldInfo)
                {
                    fieldInfo.SetValue(instance, value);
                }
                else
                {
                    ((PropertyInfo)members[i]).SetValue(instance, value);
                }
            }
            return instance;
        }

        private static bool TryParse(string text, Type type, out object value)
        {
            value = null;
            if (type == typeof(string))
            {
                value = text;
                return true;
            }
            if (string.IsNullOrWhiteSpace(text))
            {
                return false;
            }
            try
            {
                value = Convert.ChangeType(double.Parse(text.Replace(",", "."), NumberStyles.Any, NumberFormatInfo.InvariantInfo), type, CultureInfo.InvariantCulture);
                return true;
            }
            catch (Exception ex) when (ex is FormatException || ex is InvalidCastException || ex is OverflowException)
            {
                return false;
            }
        }
    }
}
