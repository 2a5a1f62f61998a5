// Stand-in for the Windows registry (Microsoft.Win32.Registry; there is no registry here): keys and values kept in one
// XML file, named by the environment variable STANDIN_REGISTRY_FILE (default: registry.xml in the user's data folder).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Xml.Linq;

namespace Microsoft.Win32
{
    /// <summary>
    /// Keeps registry keys and values as nested key and value elements of one XML document, loaded
    /// on first use and reloaded when the resolved file name changes, and names match without
    /// regard to case. Registry's static members split a full key name into root and path and hand
    /// the work to RegistryKey. Every RegistryKey operation takes one static lock, and every change
    /// saves the whole file.
    /// </summary>
    public enum RegistryHive { ClassesRoot = -2147483648, CurrentUser = -2147483647, LocalMachine = -2147483646, Users = -2147483645, PerformanceData = -2147483644, CurrentConfig = -2147483643 }

    public enum RegistryView { Default = 0, Registry64 = 256, Registry32 = 512 }

    public enum RegistryValueKind { None = -1, Unknown = 0, String = 1, ExpandString = 2, Binary = 3, DWord = 4, MultiString = 7, QWord = 11 }

    public enum RegistryKeyPermissionCheck { Default = 0, ReadSubTree = 1, ReadWriteSubTree = 2 }

    [Flags]
    public enum RegistryValueOptions { None = 0, DoNotExpandEnvironmentNames = 1 }

    public static class Registry
    {
        public static readonly RegistryKey CurrentUser = RegistryKey.Root("HKEY_CURRENT_USER");
        public static readonly RegistryKey LocalMachine = RegistryKey.Root("HKEY_LOCAL_MACHINE");
        public static readonly RegistryKey ClassesRoot = RegistryKey.Root("HKEY_CLASSES_ROOT");
        public static readonly RegistryKey Users = RegistryKey.Root("HKEY_USERS");
        public static readonly RegistryKey CurrentConfig = RegistryKey.Root("HKEY_CURRENT_CONFIG");

        private static RegistryKey RootOf(string keyName, out string subKey)
        {
            int i = keyName.IndexOf('\\');
            string root = i < 0 ? keyName : keyName.Substring(0, i);
            subKey = i < 0 ? "" : keyName.Substring(i + 1);
            // Also takes HKCU and HKLM, which Windows' Registry rejects with ArgumentException,
            // and has no HKEY_PERFORMANCE_DATA root, which Windows accepts.
            switch (root.ToUpperInvariant())
            {
                case "HKEY_CURRENT_USER": case "HKCU": return CurrentUser;
                case "HKEY_LOCAL_MACHINE": case "HKLM": return LocalMachine;
                case "HKEY_CLASSES_ROOT": return ClassesRoot;
                case "HKEY_USERS": return Users;
                case "HKEY_CURRENT_CONFIG": return CurrentConfig;
                default: throw new ArgumentException("Invalid root key: " + root, nameof(keyName));
            }
        }

        /// <summary>
        /// The value, defaultValue when the key has no such value, null when the key does not exist.
        /// </summary>
        public static object GetValue(string keyName, string valueName, object defaultValue)
        {
            using var key = RootOf(keyName, out var sub).OpenSubKey(sub);
            return key == null ? null : key.GetValue(valueName, defaultValue);
        }

        public static void SetValue(string keyName, string valueName, object value) => SetValue(keyName, valueName, value, RegistryValueKind.Unknown);

        public static void SetValue(string keyName, string valueName, object value, RegistryValueKind valueKind)
        {
            using var key = RootOf(keyName, out var sub).CreateSubKey(sub);
            key.SetValue(valueName, value, valueKind);
        }
    }

    public sealed class RegistryKey : MarshalByRefObject, IDisposable
    {
        private static readonly object sync = new object();
        private static XDocument store;

        private readonly string path;
        private readonly bool writable;

        private RegistryKey(string path, bool writable) { this.path = path; this.writable = writable; }

        internal static RegistryKey Root(string name) => new RegistryKey(name, true);

        private static string FileName => Environment.GetEnvironmentVariable("STANDIN_REGISTRY_FILE")
            ?? Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "registry.xml");

        private static XElement Store
        {
            get
            {
                if (store == null || (string)store.Root.Attribute("file") != FileName)
                {
                    store = File.Exists(FileName) ? XDocument.Load(FileName) : new XDocument(new XElement("registry"));
                    store.Root.SetAttributeValue("file", FileName);
                }
                return store.Root;
            }
        }

        private static void Save()
        {
            var dir = Path.GetDirectoryName(FileName);
            if (!string.IsNullOrEmpty(dir)) Directory.CreateDirectory(dir);
            store.Save(FileName);
        }

        private static IEnumerable<string> Parts(string p) => p.Split(new[] { '\\' }, StringSplitOptions.RemoveEmptyEntries);

        private XElement Find(bool create)
        {
            XElement e = Store;
            foreach (var part in Parts(path))
            {
                var child = e.Elements("key").FirstOrDefault(k => string.Equals((string)k.Attribute("name"), part, StringComparison.OrdinalIgnoreCase));
                if (child == null)
                {
                    if (!create) return null;
                    child = new XElement("key", new XAttribute("name", part));
                    e.Add(child);
                }
                e = child;
            }
            return e;
        }

        public string Name => path;
        public RegistryView View => RegistryView.Default;

        /// <summary>
        /// The view is ignored and View reports Default, and every hive not listed, PerformanceData
        /// included, gives CurrentConfig; Windows opens the requested hive in the requested view.
        /// </summary>
        public static RegistryKey OpenBaseKey(RegistryHive hKey, RegistryView view)
        {
            switch (hKey)
            {
                case RegistryHive.CurrentUser: return Registry.CurrentUser;
                case RegistryHive.LocalMachine: return Registry.LocalMachine;
                case RegistryHive.ClassesRoot: return Registry.ClassesRoot;
                case RegistryHive.Users: return Registry.Users;
                default: return Registry.CurrentConfig;
            }
        }

        public RegistryKey OpenSubKey(string name) => OpenSubKey(name, false);

        public RegistryKey OpenSubKey(string name, bool writable)
        {
            var sub = new RegistryKey(path + "\\" + name.Trim('\\'), writable);
            lock (sync) return sub.Find(false) == null ? null : sub;
        }

        public RegistryKey OpenSubKey(string name, RegistryKeyPermissionCheck permissionCheck) =>
            OpenSubKey(name, permissionCheck == RegistryKeyPermissionCheck.ReadWriteSubTree);

        public RegistryKey CreateSubKey(string subkey) => CreateSubKey(subkey, true);

        /// <summary>
        /// Neither this nor the delete methods check that this key is writable; Windows throws
        /// UnauthorizedAccessException for these on a key opened read-only.
        /// </summary>
        public RegistryKey CreateSubKey(string subkey, bool writable)
        {
            var sub = new RegistryKey(path + "\\" + subkey.Trim('\\'), writable);
            lock (sync) { sub.Find(true); Save(); }
            return sub;
        }

        public RegistryKey CreateSubKey(string subkey, RegistryKeyPermissionCheck permissionCheck) => CreateSubKey(subkey, true);

        public void DeleteSubKey(string subkey) => DeleteSubKey(subkey, true);

        public void DeleteSubKey(string subkey, bool throwOnMissingSubKey)
        {
            lock (sync)
            {
                var e = new RegistryKey(path + "\\" + subkey.Trim('\\'), true).Find(false);
                if (e == null) { if (throwOnMissingSubKey) throw new ArgumentException("No such subkey: " + subkey); return; }
                if (e.Elements("key").Any()) throw new InvalidOperationException("The key has subkeys.");
                e.Remove();
                Save();
            }
        }

        public void DeleteSubKeyTree(string subkey) => DeleteSubKeyTree(subkey, true);

        public void DeleteSubKeyTree(string subkey, bool throwOnMissingSubKey)
        {
            lock (sync)
            {
                var e = new RegistryKey(path + "\\" + subkey.Trim('\\'), true).Find(false);
                if (e == null) { if (throwOnMissingSubKey) throw new ArgumentException("No such subkey: " + subkey); return; }
                e.Remove();
                Save();
            }
        }

        public string[] GetSubKeyNames() { lock (sync) return Find(false)?.Elements("key").Select(k => (string)k.Attribute("name")).ToArray() ?? new string[0]; }

        public string[] GetValueNames() { lock (sync) return Find(false)?.Elements("value").Select(k => (string)k.Attribute("name")).ToArray() ?? new string[0]; }

        private XElement Value(string name) =>
            Find(false)?.Elements("value").FirstOrDefault(v => string.Equals((string)v.Attribute("name"), name ?? "", StringComparison.OrdinalIgnoreCase));

        public object GetValue(string name) => GetValue(name, null);

        public object GetValue(string name, object defaultValue) => GetValue(name, defaultValue, RegistryValueOptions.None);

        public object GetValue(string name, object defaultValue, RegistryValueOptions options)
        {
            lock (sync)
            {
                var v = Value(name);
                if (v == null) return defaultValue;
                var kind = Enum.Parse<RegistryValueKind>((string)v.Attribute("kind"));
                switch (kind)
                {
                    case RegistryValueKind.DWord: return int.Parse(v.Value, CultureInfo.InvariantCulture);
                    case RegistryValueKind.QWord: return long.Parse(v.Value, CultureInfo.InvariantCulture);
                    case RegistryValueKind.Binary: return Convert.FromBase64String(v.Value);
                    case RegistryValueKind.MultiString: return v.Elements("s").Select(s => s.Value).ToArray();
                    case RegistryValueKind.ExpandString:
                        return (options & RegistryValueOptions.DoNotExpandEnvironmentNames) != 0 ? v.Value : Environment.ExpandEnvironmentVariables(v.Value);
                    default: return v.Value;
                }
            }
        }

        public void SetValue(string name, object value) => SetValue(name, value, RegistryValueKind.Unknown);

        /// <summary>
        /// Stores the value; with Unknown the kind follows the value (int DWord, long QWord, byte[] Binary, string[]
        /// MultiString, else String).
        /// </summary>
        public void SetValue(string name, object value, RegistryValueKind valueKind)
        {
            if (value == null) throw new ArgumentNullException(nameof(value));
            if (!writable) throw new UnauthorizedAccessException("Cannot write to the registry key.");
            // A long becomes QWord here, where Windows stores it as String under Unknown; other
            // arrays become their ToString text, where Windows throws ArgumentException.
            if (valueKind == RegistryValueKind.Unknown)
                valueKind = value is int ? RegistryValueKind.DWord : value is long ? RegistryValueKind.QWord : value is byte[] ? RegistryValueKind.Binary
                    : value is string[] ? RegistryValueKind.MultiString : RegistryValueKind.String;
            var e = new XElement("value", new XAttribute("name", name ?? ""), new XAttribute("kind", valueKind.ToString()));
            switch (valueKind)
            {
                case RegistryValueKind.Binary: e.Value = Convert.ToBase64String((byte[])value); break;
                case RegistryValueKind.MultiString: e.Add(((string[])value).Select(s => new XElement("s", s))); break;
                case RegistryValueKind.DWord: e.Value = Convert.ToInt32(value, CultureInfo.InvariantCulture).ToString(CultureInfo.InvariantCulture); break;
                case RegistryValueKind.QWord: e.Value = Convert.ToInt64(value, CultureInfo.InvariantCulture).ToString(CultureInfo.InvariantCulture); break;
                default: e.Value = Convert.ToString(value, CultureInfo.InvariantCulture); break;
            }
            lock (sync)
            {
                var key = Find(true);
                Value(name)?.Remove();
                key.Add(e);
                Save();
            }
        }

        public void DeleteValue(string name) => DeleteValue(name, true);

        public void DeleteValue(string name, bool throwOnMissingValue)
        {
            lock (sync)
            {
                var v = Value(name);
                if (v == null) { if (throwOnMissingValue) throw new ArgumentException("No such value: " + name); return; }
                v.Remove();
                Save();
            }
        }

        /// <summary>
        /// Close and Dispose leave the key usable, where Windows then throws
        /// ObjectDisposedException; Flush adds nothing because each change is saved at once.
        /// </summary>
        public void Flush() { }
        public void Close() { }
        public void Dispose() { }
        public override string ToString() => path;
    }
}
