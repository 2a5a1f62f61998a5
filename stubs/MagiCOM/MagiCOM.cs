// Stand-in for the CAD add-on's COM API (MagiCOM; cannot be had): parts are entities of the stand-in drawing, each with
// an attribute tree; the project data is one tree per drawing. Paths read like "/Part/Connection[0]/Position/WCS".
using System;
using System.IO;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Text;
using System.Xml.Linq;
using System.Xml.XPath;
using Autodesk.AutoCAD.ApplicationServices.Core;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.Geometry;

namespace BelviLix.Plugins.MagiCOM
{
    /// <summary>
    /// A part of the add-on in the drawing: its class name and attribute tree (root element "part").
    /// </summary>
    public class MagiPart : Entity
    {
        public MagiPart(string className)
        {
            ClassName = className;
            Attributes = new XElement("part", new XElement("qpdclass", new XElement("name", className)));
        }

        public string ClassName { get; }
        public XElement Attributes { get; }

        public override void TransformBy(Matrix3d transform)
        {
            foreach (var wcs in Attributes.Descendants("wcs").ToList())
                if (MagiCOM.TryParsePoint(wcs.Value, out var p)) wcs.Value = MagiCOM.FormatPoint(p.TransformBy(transform));
        }

        public override string Describe() => $"Part {ClassName} {Attributes.ToString(SaveOptions.DisableFormatting)} layer={Layer}";
    }

    /// <summary>
    /// Answers 0 for success; any other code is a failure (1 = no such attribute, 2 = no such part, 3 = bad path).
    /// The part handle "0" names the project. Paths are case-insensitive and their indexes count from 0.
    /// </summary>
    public class MagiCOM
    {
        public const int OK = 0;
        public const int NotFound = 1;
        public const int NoPart = 2;
        public const int BadPath = 3;

        private static readonly ConditionalWeakTable<Database, XElement> projects = new ConditionalWeakTable<Database, XElement>();

        private static Database Db => Application.DocumentManager.MdiActiveDocument?.Database;

        /// <summary>
        /// The project data tree of the active drawing (root element "project"): the add-on's open project, read from the
        /// XML file named by the environment variable STANDIN_MAGICOM_PROJECT when it is set, else empty (no project).
        /// The file's <c>drawing</c> element holds the parts of the drawing the project is open in
        /// (<c>&lt;part class="dDuctType"&gt;</c> with its attribute tree), put into that drawing when the project is read there.
        /// </summary>
        public static XElement Project => projects.GetValue(Db, _ => OpenProject());

        private static XElement OpenProject()
        {
            var file = Environment.GetEnvironmentVariable("STANDIN_MAGICOM_PROJECT");
            var project = !string.IsNullOrEmpty(file) && File.Exists(file) ? XElement.Load(file) : new XElement("project");
            foreach (var part in project.Elements("drawing").Elements("part"))
                Root(new MagiCOM().AddPart((string)part.Attribute("class"))).Add(part.Elements());
            return project;
        }

        private static XElement Root(string handle)
        {
            if (handle == "0") return Project;
            if (Db == null || !long.TryParse(handle, NumberStyles.HexNumber, CultureInfo.InvariantCulture, out var h)
                || !Db.TryGetObjectId(new Handle(h), out var id) || id.IsErased)
                return null;
            return (id.GetObject(OpenMode.ForRead) as MagiPart)?.Attributes;
        }

        /// <summary>
        /// Lower-cases the path outside quoted strings, and turns each numeric index [n] into XPath's [n+1].
        /// </summary>
        internal static string ToXPath(string path)
        {
            var sb = new StringBuilder();
            char quote = '\0';
            for (int i = 0; i < path.Length; i++)
            {
                char c = path[i];
                if (quote != '\0') { sb.Append(c); if (c == quote) quote = '\0'; continue; }
                if (c == '\'' || c == '"') { quote = c; sb.Append(c); continue; }
                if (c == '[')
                {
                    int end = path.IndexOf(']', i);
                    if (end > i && int.TryParse(path.Substring(i + 1, end - i - 1), NumberStyles.Integer, CultureInfo.InvariantCulture, out var n))
                    {
                        sb.Append('[').Append((n + 1).ToString(CultureInfo.InvariantCulture)).Append(']');
                        i = end;
                        continue;
                    }
                }
                sb.Append(char.ToLowerInvariant(c));
            }
            return sb.ToString();
        }

        private static int Evaluate(string handle, string path, out object result)
        {
            result = null;
            var root = Root(handle);
            if (root == null) return NoPart;
            var doc = new XDocument(new XElement(root));
            try
            {
                result = doc.XPathEvaluate(ToXPath(path));
            }
            catch (XPathException)
            {
                return BadPath;
            }
            if (result is IEnumerable<object> nodes)
            {
                var first = nodes.FirstOrDefault();
                if (first == null) return NotFound;
                result = first is XElement e ? e.Value : first is XAttribute a ? a.Value : first.ToString();
            }
            return OK;
        }

        public int GetPartAtt(string handle, string path, out string value)
        {
            int r = Evaluate(handle, path, out var result);
            value = r == OK ? Convert.ToString(result, CultureInfo.InvariantCulture) : "";
            return r;
        }

        public int GetPartAttDouble(string handle, string path, out double value)
        {
            value = 0;
            int r = Evaluate(handle, path, out var result);
            if (r != OK) return r;
            if (result is double d) { value = d; return OK; }
            return double.TryParse(Convert.ToString(result, CultureInfo.InvariantCulture), NumberStyles.Float, CultureInfo.InvariantCulture, out value) ? OK : BadPath;
        }

        public int GetPartAttPoint(string handle, string path, out double x, out double y, out double z)
        {
            x = y = z = 0;
            int r = GetPartAtt(handle, path, out var s);
            if (r != OK) return r;
            if (!TryParsePoint(s, out var p)) return BadPath;
            x = p.X; y = p.Y; z = p.Z;
            return OK;
        }

        /// <summary>
        /// Sets a plain path (elements with optional indexes), creating the elements it lacks.
        /// </summary>
        public int SetPartAtt(string handle, string path, string value)
        {
            var root = Root(handle);
            if (root == null) return NoPart;
            var steps = path.Trim('/').Split('/');
            if (steps.Length == 0 || !string.Equals(steps[0], root.Name.LocalName, StringComparison.OrdinalIgnoreCase)) return BadPath;
            var current = root;
            foreach (var step in steps.Skip(1))
            {
                var name = step.ToLowerInvariant();
                int index = 0;
                int b = name.IndexOf('[');
                if (b >= 0)
                {
                    if (!int.TryParse(name.Substring(b + 1).TrimEnd(']'), NumberStyles.Integer, CultureInfo.InvariantCulture, out index)) return BadPath;
                    name = name.Substring(0, b);
                }
                var existing = current.Elements(name).ToList();
                while (existing.Count <= index)
                {
                    var e = new XElement(name);
                    current.Add(e);
                    existing.Add(e);
                }
                current = existing[index];
            }
            current.Value = value ?? "";
            return OK;
        }

        /// <summary>
        /// Adds a part of the class to model space of the active drawing and answers its handle.
        /// </summary>
        public string AddPart(string className)
        {
            var db = Db;
            using (var t = db.TransactionManager.StartTransaction())
            {
                var space = (BlockTableRecord)t.GetObject(db.CurrentSpaceId, OpenMode.ForWrite);
                var part = new MagiPart(className);
                space.AppendEntity(part);
                t.AddNewlyCreatedDBObject(part, true);
                t.Commit();
                return part.Handle.ToString();
            }
        }

        public int ErasePart(string handle)
        {
            if (handle == "0" || Root(handle) == null) return NoPart;
            var id = Db.GetObjectId(false, new Handle(long.Parse(handle, NumberStyles.HexNumber, CultureInfo.InvariantCulture)), 0);
            id.GetObject(OpenMode.ForWrite).Erase();
            return OK;
        }

        /// <summary>
        /// Handles of the parts in the active drawing whose class name is one of the given ones (all with none given).
        /// </summary>
        public List<string> GetParts(params string[] classNames) =>
            Db == null ? new List<string>() :
            Db.ModelSpaceEntities.OfType<MagiPart>()
                .Where(p => classNames.Length == 0 || classNames.Contains(p.ClassName, StringComparer.OrdinalIgnoreCase))
                .Select(p => p.Handle.ToString()).ToList();

        internal static string FormatPoint(Point3d p) => string.Format(CultureInfo.InvariantCulture, "{0},{1},{2}", p.X, p.Y, p.Z);

        internal static bool TryParsePoint(string s, out Point3d p)
        {
            p = default;
            var parts = (s ?? "").Split(',');
            if (parts.Length != 3) return false;
            var v = new double[3];
            for (int i = 0; i < 3; i++)
                if (!double.TryParse(parts[i], NumberStyles.Float, CultureInfo.InvariantCulture, out v[i])) return false;
            p = new Point3d(v[0], v[1], v[2]);
            return true;
        }
    }
}
