// Stand-in for Autodesk.AutoCAD.EditorInput (AutoCAD cannot be had): an editor whose prompts are answered from
// the host's script (one answer a line), selections, jigs.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Autodesk.AutoCAD.ApplicationServices;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.Geometry;

namespace Autodesk.AutoCAD.EditorInput
{
    /// <summary>
    /// Holds prompt results, prompt options, selection sets and a command-line editor that reads
    /// its answers from the host's script. Ask echoes each answer and turns it into a status.
    /// GetPoint, GetDistance and GetEntity then try to read the answer as a point, a number or
    /// handles, and if that fails they match it against the keywords. GetSelection runs the
    /// answer's handles through an optional SelectionFilter before it builds a SelectionSet.
    /// </summary>
    public enum PromptStatus { Cancel = -5002, None = 5000, Error = -5001, Keyword = -5005, OK = 5100, Modeless = 5027, Other = 5028 }

    public class PromptResult
    {
        internal PromptResult(PromptStatus status, string stringResult = null) { Status = status; StringResult = stringResult; }
        public PromptStatus Status { get; }
        public string StringResult { get; }
        public override string ToString() => Status + (StringResult == null ? "" : " " + StringResult);
    }

    public class PromptPointResult : PromptResult
    {
        internal PromptPointResult(PromptStatus status, Point3d value = default, string s = null) : base(status, s) { Value = value; }
        public Point3d Value { get; }
    }

    public class PromptDoubleResult : PromptResult
    {
        internal PromptDoubleResult(PromptStatus status, double value = 0, string s = null) : base(status, s) { Value = value; }
        public double Value { get; }
    }

    public class PromptEntityResult : PromptResult
    {
        internal PromptEntityResult(PromptStatus status, ObjectId id = default, Point3d picked = default, string s = null) : base(status, s) { ObjectId = id; PickedPoint = picked; }
        public ObjectId ObjectId { get; }
        public Point3d PickedPoint { get; }
    }

    public class PromptSelectionResult : PromptResult
    {
        internal PromptSelectionResult(PromptStatus status, SelectionSet value = null) : base(status) { Value = value; }
        public SelectionSet Value { get; }
    }

    public class SelectedObject
    {
        public SelectedObject(ObjectId id) { ObjectId = id; }
        public ObjectId ObjectId { get; }
    }

    public class SelectionSet : IEnumerable<SelectedObject>
    {
        private readonly List<ObjectId> ids;
        private SelectionSet(IEnumerable<ObjectId> ids) { this.ids = ids.ToList(); }
        public static SelectionSet FromObjectIds(ObjectId[] ids) => new SelectionSet(ids);
        public int Count => ids.Count;
        public SelectedObject this[int index] => new SelectedObject(ids[index]);
        public ObjectId[] GetObjectIds() => ids.ToArray();
        public IEnumerator<SelectedObject> GetEnumerator() => ids.Select(i => new SelectedObject(i)).GetEnumerator();
        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }

    public class SelectionFilter
    {
        public SelectionFilter(TypedValue[] values) { Values = values; }
        public TypedValue[] Values { get; }

        internal bool Accepts(DBObject obj)
        {
            // Only the entity type (code 0, wildcard list "LINE,CIRCLE") and layer (code 8) are filtered.
            foreach (var v in Values)
            {
                var pattern = Convert.ToString(v.Value, CultureInfo.InvariantCulture) ?? "";
                var options = pattern.Split(',').Select(p => p.Trim());
                if (v.TypeCode == 0 && !options.Any(p => p == "*" || string.Equals(p, RXClass.GetClass(obj.GetType()).DxfName, StringComparison.OrdinalIgnoreCase))) return false;
                if (v.TypeCode == 8 && !(obj is Entity e && options.Any(p => p == "*" || string.Equals(p, e.Layer, StringComparison.OrdinalIgnoreCase)))) return false;
            }
            return true;
        }
    }

    public class KeywordCollection : IEnumerable<string>
    {
        private readonly List<string> keywords = new List<string>();
        public string Default { get; set; }
        public int Count => keywords.Count;
        public void Add(string globalName) => keywords.Add(globalName);
        /// <summary>
        /// Only globalName is kept here, so the local name, display name and flags are dropped and
        /// Match compares input with global names alone, whereas AutoCAD keeps the local name and
        /// accepts it as typed input.
        /// </summary>
        public void Add(string globalName, string localName) => keywords.Add(globalName);
        public void Add(string globalName, string localName, string displayName) => keywords.Add(globalName);
        public void Add(string globalName, string localName, string displayName, bool visible, bool enabled) => keywords.Add(globalName);
        public void Clear() => keywords.Clear();
        internal string Match(string input) => keywords.FirstOrDefault(k => string.Equals(k, input, StringComparison.OrdinalIgnoreCase));
        /// <summary>
        /// This stub ignores showNoDefault and never puts Default into the string, unlike AutoCAD,
        /// which uses the argument to decide whether the default keyword is shown.
        /// </summary>
        public string GetDisplayString(bool showNoDefault) => keywords.Count == 0 ? "" : " [" + string.Join("/", keywords) + "]";
        public IEnumerator<string> GetEnumerator() => keywords.GetEnumerator();
        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }

    public abstract class PromptOptions
    {
        protected PromptOptions(string message) { Message = message; }
        public string Message { get; set; }
        public KeywordCollection Keywords { get; } = new KeywordCollection();
        public bool IsReadOnly => false;
        public void SetMessageAndKeywords(string messageAndKeywords, string globalKeywords)
        {
            Message = messageAndKeywords;
            foreach (var k in (globalKeywords ?? "").Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries)) Keywords.Add(k);
        }
    }

    public class PromptPointOptions : PromptOptions
    {
        public PromptPointOptions(string message) : base(message) { }
        public PromptPointOptions(string messageAndKeywords, string globalKeywords) : base(messageAndKeywords) { SetMessageAndKeywords(messageAndKeywords, globalKeywords); }
        public Point3d BasePoint { get; set; }
        public bool UseBasePoint { get; set; }
        public bool AllowNone { get; set; }
        public bool AllowArbitraryInput { get; set; }
    }

    public class PromptDistanceOptions : PromptPointOptions
    {
        public PromptDistanceOptions(string message) : base(message) { }
        public bool AllowNegative { get; set; }
        public bool AllowZero { get; set; } = true;
        public double DefaultValue { get; set; }
        public bool UseDefaultValue { get; set; }
    }

    public class PromptStringOptions : PromptOptions
    {
        public PromptStringOptions(string message) : base(message) { }
        public bool AllowSpaces { get; set; }
        public string DefaultValue { get; set; }
        public bool UseDefaultValue { get; set; }
    }

    public class PromptEntityOptions : PromptOptions
    {
        private readonly List<Type> allowed = new List<Type>();
        public PromptEntityOptions(string message) : base(message) { }
        public string RejectMessage { get; private set; }
        public bool AllowNone { get; set; }
        /// <summary>
        /// Nothing in this class adds to allowed, so Allows passes every object, unlike AutoCAD,
        /// where GetEntity rejects objects whose classes were not given through AddAllowedClass.
        /// </summary>
        internal bool Allows(DBObject o) => allowed.Count == 0 || allowed.Any(t => t.IsInstanceOfType(o));
    }

    public class PromptSelectionOptions
    {
        public string MessageForAdding { get; set; }
        public bool SingleOnly { get; set; }
        public KeywordCollection Keywords { get; } = new KeywordCollection();
    }

    /// <summary>
    /// The command line. Each prompt takes the next line of the host's script as the user's answer:
    /// "x,y[,z]" a point, hex handles "1A 2B" (or "last", "all") a selection, a number, a keyword or text,
    /// an empty line Enter, "*cancel*" Esc. With no line left the prompt is cancelled.
    /// </summary>
    public class Editor
    {
        private readonly Document document;
        private ObjectId[] implied = new ObjectId[0];

        internal Editor(Document document) { this.document = document; }

        public Document Document => document;
        public Matrix3d CurrentUserCoordinateSystem { get; set; } = Matrix3d.Identity;

        public void WriteMessage(string message) => AutoCADStandIn.Host.Write(message);
        public void WriteMessage(string format, params object[] args) => AutoCADStandIn.Host.Write(string.Format(CultureInfo.InvariantCulture, format, args));

        private string Ask(string message, out PromptStatus status)
        {
            var answer = AutoCADStandIn.Host.NextAnswer();
            AutoCADStandIn.Host.Write((message ?? "").TrimStart('\n') + " " + (answer ?? "*cancel*") + "\n");
            if (answer == null || answer.Trim() == "*cancel*") { status = PromptStatus.Cancel; return null; }
            status = answer.Length == 0 ? PromptStatus.None : PromptStatus.OK;
            return answer.Trim();
        }

        internal static bool TryParsePoint(string s, out Point3d p)
        {
            p = default;
            var parts = s.Split(',');
            if (parts.Length < 2 || parts.Length > 3) return false;
            var v = new double[3];
            for (int i = 0; i < parts.Length; i++)
                if (!double.TryParse(parts[i], NumberStyles.Float, CultureInfo.InvariantCulture, out v[i])) return false;
            p = new Point3d(v[0], v[1], v[2]);
            return true;
        }

        private PromptStatus KeywordOrError(string answer, KeywordCollection keywords, out string keyword)
        {
            keyword = keywords.Match(answer);
            return keyword != null ? PromptStatus.Keyword : PromptStatus.Error;
        }

        public PromptPointResult GetPoint(string message) => GetPoint(new PromptPointOptions(message));

        public PromptPointResult GetPoint(PromptPointOptions options)
        {
            var a = Ask(options.Message + options.Keywords.GetDisplayString(false), out var st);
            if (st != PromptStatus.OK) return new PromptPointResult(st);
            if (TryParsePoint(a, out var p)) return new PromptPointResult(PromptStatus.OK, p);
            // A point given relative to the base point: "@dx,dy[,dz]".
            if (a.StartsWith("@") && options.UseBasePoint && TryParsePoint(a.Substring(1), out var d)) return new PromptPointResult(PromptStatus.OK, options.BasePoint + d.GetAsVector());
            // An answer that is neither a point nor a keyword gives Error at once in this stub,
            // whereas AutoCAD reports the invalid input and prompts again.
            st = KeywordOrError(a, options.Keywords, out var k);
            return new PromptPointResult(st, default, k);
        }

        /// <summary>
        /// AllowNegative and AllowZero are never checked here, so an answer such as -5 or 0 comes
        /// back OK, unlike AutoCAD, which rejects such a value and prompts again unless the
        /// matching option allows it.
        /// </summary>
        public PromptDoubleResult GetDistance(PromptDistanceOptions options)
        {
            var a = Ask(options.Message, out var st);
            if (st == PromptStatus.None && options.UseDefaultValue) return new PromptDoubleResult(PromptStatus.OK, options.DefaultValue);
            if (st != PromptStatus.OK) return new PromptDoubleResult(st);
            if (double.TryParse(a, NumberStyles.Float, CultureInfo.InvariantCulture, out var d)) return new PromptDoubleResult(PromptStatus.OK, d);
            if (TryParsePoint(a, out var p) && options.UseBasePoint) return new PromptDoubleResult(PromptStatus.OK, options.BasePoint.DistanceTo(p));
            return new PromptDoubleResult(KeywordOrError(a, options.Keywords, out var k), 0, k);
        }

        public PromptResult GetString(string message) => GetString(new PromptStringOptions(message));

        public PromptResult GetString(PromptStringOptions options)
        {
            var a = Ask(options.Message, out var st);
            if (st == PromptStatus.None) return new PromptResult(PromptStatus.OK, options.UseDefaultValue ? options.DefaultValue : "");
            return new PromptResult(st, a);
        }



        private ObjectId[] ParseHandles(string answer)
        {
            var db = document.Database;
            if (answer.Equals("last", StringComparison.OrdinalIgnoreCase))
                return db.ModelSpaceEntities.Select(e => e.ObjectId).TakeLast(1).ToArray();
            if (answer.Equals("all", StringComparison.OrdinalIgnoreCase))
                return db.ModelSpaceEntities.Select(e => e.ObjectId).ToArray();
            var ids = new List<ObjectId>();
            foreach (var h in answer.Split(new[] { ' ', ',' }, StringSplitOptions.RemoveEmptyEntries))
            {
                if (long.TryParse(h, NumberStyles.HexNumber, CultureInfo.InvariantCulture, out var v) && db.TryGetObjectId(new Handle(v), out var id) && !id.IsErased)
                    ids.Add(id);
            }
            return ids.ToArray();
        }

        public PromptEntityResult GetEntity(string message) => GetEntity(new PromptEntityOptions(message));

        /// <summary>
        /// Answer: a hex handle, optionally "@ x,y,z" for the picked point.
        /// </summary>
        public PromptEntityResult GetEntity(PromptEntityOptions options)
        {
            var a = Ask(options.Message, out var st);
            if (st != PromptStatus.OK) return new PromptEntityResult(st);
            var parts = a.Split('@');
            var ids = ParseHandles(parts[0]);
            if (ids.Length == 0)
            {
                st = KeywordOrError(a, options.Keywords, out var k);
                return new PromptEntityResult(st, default, default, k);
            }
            if (!options.Allows(ids[0].GetObject(OpenMode.ForRead)))
            {
                WriteMessage(options.RejectMessage ?? "\nInvalid selection.");
                return new PromptEntityResult(PromptStatus.Error);
            }
            TryParsePoint(parts.Length > 1 ? parts[1].Trim() : "", out var picked);
            return new PromptEntityResult(PromptStatus.OK, ids[0], picked);
        }

        public PromptSelectionResult GetSelection() => GetSelection(new PromptSelectionOptions(), null);
        public PromptSelectionResult GetSelection(SelectionFilter filter) => GetSelection(new PromptSelectionOptions(), filter);
        public PromptSelectionResult GetSelection(PromptSelectionOptions options) => GetSelection(options, null);

        public PromptSelectionResult GetSelection(PromptSelectionOptions options, SelectionFilter filter)
        {
            var a = Ask(options.MessageForAdding ?? "Select objects:", out var st);
            if (st == PromptStatus.None) return new PromptSelectionResult(PromptStatus.Error);
            if (st != PromptStatus.OK) return new PromptSelectionResult(st);
            var ids = ParseHandles(a).Where(id => filter == null || filter.Accepts(id.GetObject(OpenMode.ForRead))).ToArray();
            if (options.SingleOnly) ids = ids.Take(1).ToArray();
            return ids.Length == 0 ? new PromptSelectionResult(PromptStatus.Error) : new PromptSelectionResult(PromptStatus.OK, SelectionSet.FromObjectIds(ids));
        }


        /// <summary>
        /// implied starts empty and no shown member assigns it, so this stub always returns Error,
        /// while AutoCAD returns the objects already selected when the command started.
        /// </summary>
        public PromptSelectionResult SelectImplied() =>
            implied.Length == 0 ? new PromptSelectionResult(PromptStatus.Error) : new PromptSelectionResult(PromptStatus.OK, SelectionSet.FromObjectIds(implied));


        /// <summary>
        /// Runs a command with its answers: the first argument names the command, the rest answer its prompts in order.
        /// </summary>
        public void Command(params object[] parameters)
        {
            if (parameters == null || parameters.Length == 0) return;
            var name = Convert.ToString(parameters[0], CultureInfo.InvariantCulture);
            var answers = parameters.Skip(1).Select(p => p is Point3d pt ? string.Format(CultureInfo.InvariantCulture, "{0},{1},{2}", pt.X, pt.Y, pt.Z) : Convert.ToString(p, CultureInfo.InvariantCulture));
            AutoCADStandIn.Host.RunWithAnswers(name, answers);
        }

    }

    public enum SamplerStatus { OK = 0, NoChange = 1, Cancel = 2 }

    [Flags]
    public enum UserInputControls
    {
        Accept3dCoordinates = 128, AcceptMouseUpAsPoint = 256, AnyBlankTerminatesInput = 512, DoNotEchoCancelForCtrlC = 4,
        DoNotUpdateLastPoint = 8, GovernedByOrthoMode = 1, GovernedByUCSDetect = 4096, InitialBlankTerminatesInput = 1024,
        NoDwgLimitsChecking = 16, NoNegativeResponseAccepted = 64, NoZDirectionOrtho = 8192, NoZeroResponseAccepted = 32,
        NullResponseAccepted = 2, UseBasePointElevation = 16384, AcceptOtherInputString = 2048, Accept = 128,
    }

    public class JigPromptPointOptions : PromptPointOptions
    {
        public JigPromptPointOptions() : base("") { }
        public JigPromptPointOptions(string message) : base(message) { }
        public UserInputControls UserInputControls { get; set; }
    }

    public class JigPrompts
    {
        private readonly Editor editor;
        internal JigPrompts(Editor editor) { this.editor = editor; }
        public PromptPointResult AcquirePoint(JigPromptPointOptions options) => editor.GetPoint(options);
    }

    public abstract class Jig
    {
    }

    public abstract class EntityJig : Jig
    {
        protected EntityJig(Entity entity) { Entity = entity; }
        protected Entity Entity { get; }
        protected abstract SamplerStatus Sampler(JigPrompts prompts);
        protected abstract bool Update();
    }

}

namespace Autodesk.AutoCAD.GraphicsInterface
{
    /// <summary>
    /// Drawing context of a jig; nothing is drawn by the stand-in.
    /// </summary>
    public class WorldDraw
    {
        public WorldGeometry Geometry { get; } = new WorldGeometry();
    }

    public class WorldGeometry
    {
        public bool Draw(DatabaseServices.Entity entity) => true;
    }
}
