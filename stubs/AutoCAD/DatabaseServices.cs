// Stand-in for Autodesk.AutoCAD.DatabaseServices (AutoCAD cannot be had): a drawing database of objects with handles,
// transactions, dictionaries, XRecords, extension data and a few entity types.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Autodesk.AutoCAD.Geometry;
using Autodesk.AutoCAD.Runtime;

namespace Autodesk.AutoCAD.DatabaseServices
{
    public struct Handle : IEquatable<Handle>
    {
        public Handle(long value) { Value = value; }
        public long Value { get; }
        public bool IsNull => Value == 0;
        public bool Equals(Handle h) => h.Value == Value;
        public override bool Equals(object obj) => obj is Handle h && Equals(h);
        public override int GetHashCode() => Value.GetHashCode();
        public static bool operator ==(Handle a, Handle b) => a.Value == b.Value;
        public static bool operator !=(Handle a, Handle b) => a.Value != b.Value;
        public override string ToString() => Value.ToString("X");
    }

    public struct ObjectId : IEquatable<ObjectId>
    {
        internal ObjectId(Database db, Handle handle) { Database = db; Handle = handle; }
        public static ObjectId Null => default;
        public Database Database { get; }
        public Handle Handle { get; }
        public bool IsNull => Database == null || Handle.IsNull;
        public bool IsValid => !IsNull && Database.objects.ContainsKey(Handle.Value);
        public bool IsErased => IsValid && Database.objects[Handle.Value].IsErased;
        public DBObject GetObject(OpenMode mode) => Database.GetObjectInternal(this, mode, false);
        public bool Equals(ObjectId o) => o.Database == Database && o.Handle == Handle;
        public override bool Equals(object obj) => obj is ObjectId o && Equals(o);
        public override int GetHashCode() => Handle.GetHashCode();
        public static bool operator ==(ObjectId a, ObjectId b) => a.Equals(b);
        public static bool operator !=(ObjectId a, ObjectId b) => !a.Equals(b);
        public override string ToString() => "(" + Handle + ")";
    }

    public class RXClass
    {
        private RXClass(Type t) { Type = t; }
        public Type Type { get; }
        public string Name => "AcDb" + Type.Name;
        public string DxfName => Type.Name.ToUpperInvariant();
        /// <summary>
        /// Names are built from the .NET type name. Line gives AcDbLine and LINE, as in AutoCAD.
        /// Types whose AutoCAD names differ do not match: BlockReference gives BLOCKREFERENCE where
        /// AutoCAD reports INSERT, and MLeader gives MLEADER where AutoCAD reports MULTILEADER.
        /// </summary>
        public static RXClass GetClass(Type t) => new RXClass(t);
        public override bool Equals(object obj) => obj is RXClass c && c.Type == Type;
        public override int GetHashCode() => Type.GetHashCode();
    }

    public class ObjectIdCollection : List<ObjectId>
    {
        public ObjectIdCollection() { }
        public ObjectIdCollection(ObjectId[] ids) : base(ids) { }
    }

    public enum OpenMode { ForRead = 0, ForWrite = 1, ForNotify = 2 }

    public enum DxfCode
    {
        Invalid = -9999, Start = 0, Text = 1, XRefPath = 1, ShapeName = 2, BlockName = 2, AttributeTag = 2, SymbolTableName = 2,
        Handle = 5, LayerName = 8, XCoordinate = 10, Real = 40, Int16 = 70, Int32 = 90, Int64 = 160, Bool = 290,
        SoftPointerId = 330, HardPointerId = 340, ExtendedDataAsciiString = 1000, ExtendedDataRegAppName = 1001,
        ExtendedDataControlString = 1002, ExtendedDataLayerName = 1003, ExtendedDataBinaryChunk = 1004,
        ExtendedDataHandle = 1005, ExtendedDataXCoordinate = 1010, ExtendedDataReal = 1040, ExtendedDataInteger16 = 1070,
        ExtendedDataInteger32 = 1071,
    }

    public struct TypedValue
    {
        public TypedValue(int typeCode, object value) { TypeCode = (short)typeCode; Value = value; }
        public TypedValue(int typeCode) : this(typeCode, null) { }
        public short TypeCode { get; }
        public object Value { get; }
        public override string ToString() => "(" + TypeCode + "," + Convert.ToString(Value, CultureInfo.InvariantCulture) + ")";
    }

    public class ResultBuffer : DisposableWrapper, IEnumerable<TypedValue>
    {
        private readonly List<TypedValue> values = new List<TypedValue>();
        public ResultBuffer() { }
        public ResultBuffer(params TypedValue[] values) { this.values.AddRange(values); }
        public void Add(TypedValue value) => values.Add(value);
        public TypedValue[] AsArray() => values.ToArray();
        public IEnumerator<TypedValue> GetEnumerator() => values.GetEnumerator();
        IEnumerator IEnumerable.GetEnumerator() => values.GetEnumerator();
        public override string ToString() => string.Join("", values);
    }

    public abstract class DBObject : RXObject
    {
        internal Database database;
        internal OpenMode openMode = OpenMode.ForWrite;
        internal ResultBuffer xdata;

        public ObjectId ObjectId => database == null ? ObjectId.Null : new ObjectId(database, Handle);
        public Handle Handle { get; internal set; }
        public Database Database => database;
        public bool IsErased { get; private set; }
        public ObjectId OwnerId { get; internal set; }
        public ObjectId ExtensionDictionary { get; private set; }

        public void UpgradeOpen() => openMode = OpenMode.ForWrite;

        protected void AssertWrite()
        {
            if (database != null && openMode != OpenMode.ForWrite) throw new Runtime.Exception(ErrorStatus.NotOpenForWrite);
        }

        public void Erase() => Erase(true);
        public void Erase(bool erasing) { AssertWrite(); IsErased = erasing; }

        /// <summary>
        /// No write check is made here, unlike AutoCAD, which needs the object open for write
        /// before it can create an extension dictionary.
        /// </summary>
        public void CreateExtensionDictionary()
        {
            if (!ExtensionDictionary.IsNull) return;
            if (database == null) throw new Runtime.Exception(ErrorStatus.NullObjectId);
            var dict = new DBDictionary();
            ExtensionDictionary = database.AddObject(dict);
            dict.OwnerId = ObjectId;
        }

        public ResultBuffer XData
        {
            get => xdata == null ? null : new ResultBuffer(xdata.AsArray());
            // The registered application names in the incoming data are not looked up in the
            // RegAppTable. AutoCAD throws eRegappIdNotFound for a name that was never registered,
            // so data this setter accepts can fail there.
            set
            {
                AssertWrite();
                // Extended data is stored per registered application name (code 1001); setting one application's data
                // replaces that application's part only.
                var incoming = value?.AsArray() ?? new TypedValue[0];
                var groups = Split(xdata?.AsArray());
                foreach (var g in Split(incoming))
                    groups[g.Key] = g.Value;
                xdata = new ResultBuffer(groups.Values.SelectMany(v => v).ToArray());
            }
        }

        private static Dictionary<string, List<TypedValue>> Split(TypedValue[] values)
        {
            var result = new Dictionary<string, List<TypedValue>>();
            List<TypedValue> current = null;
            foreach (var v in values ?? new TypedValue[0])
            {
                if (v.TypeCode == (short)DxfCode.ExtendedDataRegAppName)
                {
                    current = new List<TypedValue>();
                    result[(string)v.Value] = current;
                }
                current?.Add(v);
            }
            return result;
        }

        public virtual string Describe() => GetType().Name;
    }

    public class DBDictionary : DBObject, IEnumerable<DBDictionaryEntry>
    {
        private readonly SortedDictionary<string, ObjectId> entries = new SortedDictionary<string, ObjectId>(StringComparer.OrdinalIgnoreCase);
        public int Count => entries.Count;
        public bool Contains(string key) => entries.ContainsKey(key);
        public bool Contains(ObjectId id) => entries.ContainsValue(id);
        public ObjectId GetAt(string key) => entries.TryGetValue(key, out var id) ? id : throw new Runtime.Exception(ErrorStatus.KeyNotFound);

        public ObjectId SetAt(string key, DBObject value)
        {
            AssertWrite();
            var id = value.database == null ? database.AddObject(value) : value.ObjectId;
            value.OwnerId = ObjectId;
            entries[key] = id;
            return id;
        }

        /// <summary>
        /// This returns nothing, whereas AutoCAD's Remove(string) returns the ObjectId of the entry
        /// it removed.
        /// </summary>
        public void Remove(string key) { AssertWrite(); entries.Remove(key); }
        public IEnumerator<DBDictionaryEntry> GetEnumerator() => entries.Select(e => new DBDictionaryEntry(e.Key, e.Value)).GetEnumerator();
        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
        public override string Describe() => "Dictionary [" + string.Join(", ", entries.Keys) + "]";
    }

    public struct DBDictionaryEntry
    {
        public DBDictionaryEntry(string key, ObjectId value) { Key = key; Value = value; }
        public string Key { get; }
        public ObjectId Value { get; }
    }

    public class Xrecord : DBObject
    {
        public ResultBuffer Data { get; set; }
        public override string Describe() => "Xrecord " + Data;
    }

    public abstract class SymbolTableRecord : DBObject
    {
        public string Name { get; set; }
    }

    public abstract class SymbolTable : DBObject, IEnumerable<ObjectId>
    {
        protected readonly Dictionary<string, ObjectId> records = new Dictionary<string, ObjectId>(StringComparer.OrdinalIgnoreCase);
        public bool Has(string name) => records.ContainsKey(name);
        public ObjectId this[string name] => records.TryGetValue(name, out var id) ? id : throw new Runtime.Exception(ErrorStatus.KeyNotFound);

        public ObjectId Add(SymbolTableRecord record)
        {
            AssertWrite();
            // A name already taken throws DuplicateKey here, where AutoCAD reports
            // eDuplicateRecordName.
            if (records.ContainsKey(record.Name)) throw new Runtime.Exception(ErrorStatus.DuplicateKey);
            var id = database.AddObject(record);
            record.OwnerId = ObjectId;
            records[record.Name] = id;
            return id;
        }

        public IEnumerator<ObjectId> GetEnumerator() => records.Values.GetEnumerator();
        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }

    public class BlockTable : SymbolTable { }
    public class LayerTable : SymbolTable { }
    public class RegAppTable : SymbolTable { }
    public class LayerTableRecord : SymbolTableRecord
    {
        public bool IsFrozen { get; set; }
        public bool IsLocked { get; set; }
    }

    public class BlockTableRecord : SymbolTableRecord, IEnumerable<ObjectId>
    {
        public const string ModelSpace = "*Model_Space";
        public const string PaperSpace = "*Paper_Space";
        private readonly List<ObjectId> entities = new List<ObjectId>();

        public ObjectId AppendEntity(Entity entity)
        {
            AssertWrite();
            var id = database.AddObject(entity);
            entity.OwnerId = ObjectId;
            entities.Add(id);
            return id;
        }

        public IEnumerator<ObjectId> GetEnumerator() => entities.Where(e => !e.IsErased).ToList().GetEnumerator();
        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }

    public abstract class Entity : DBObject
    {
        public string Layer { get; set; } = "0";
        public int ColorIndex { get; set; } = 256;
        public bool Visible { get; set; } = true;
        /// <summary>
        /// An entity type that does not override this ignores the transform, whereas AutoCAD's
        /// TransformBy moves the entity.
        /// </summary>
        public virtual void TransformBy(Matrix3d transform) { }
        public override string Describe() => GetType().Name + " layer=" + Layer;
    }

    public abstract class Curve : Entity
    {
        public virtual Point3d StartPoint { get; set; }
        public virtual Point3d EndPoint { get; set; }
    }

    public class Line : Curve
    {
        public Line() { }
        public Line(Point3d start, Point3d end) { StartPoint = start; EndPoint = end; }
        public double Length => StartPoint.DistanceTo(EndPoint);
        public override void TransformBy(Matrix3d m) { StartPoint = StartPoint.TransformBy(m); EndPoint = EndPoint.TransformBy(m); }
        public override string Describe() => $"Line {StartPoint}-{EndPoint} layer={Layer}";
    }

    public class Circle : Curve
    {
        public Circle() { }
        public Circle(Point3d center, Vector3d normal, double radius) { Center = center; Normal = normal; Radius = radius; }
        public Point3d Center { get; set; }
        public Vector3d Normal { get; set; } = Vector3d.ZAxis;
        public double Radius { get; set; }
        /// <summary>
        /// Only the center and the normal move and Radius is kept. Scaling a radius of 5 by 2
        /// leaves it at 5 here, where AutoCAD gives 10.
        /// </summary>
        public override void TransformBy(Matrix3d m) { Center = Center.TransformBy(m); Normal = Normal.TransformBy(m).GetNormal(); }
        public override string Describe() => $"Circle c={Center} r={Radius.ToString(CultureInfo.InvariantCulture)} layer={Layer}";
    }

    public enum AttachmentPoint { TopLeft = 1, TopCenter = 2, TopRight = 3, MiddleLeft = 4, MiddleCenter = 5, MiddleRight = 6, BottomLeft = 7, BottomCenter = 8, BottomRight = 9 }

    public class MText : Entity
    {
        public string Contents { get; set; } = "";
        /// <summary>
        /// This returns Contents unchanged, formatting codes included. In AutoCAD, Text gives the
        /// contents with the formatting stripped.
        /// </summary>
        public string Text => Contents;
        public Point3d Location { get; set; }
        public double TextHeight { get; set; } = 2.5;
        public double Width { get; set; }
        public double Rotation { get; set; }
        public Vector3d Normal { get; set; } = Vector3d.ZAxis;
        public Vector3d Direction { get; set; } = Vector3d.XAxis;
        public AttachmentPoint Attachment { get; set; } = AttachmentPoint.TopLeft;
        /// <summary>
        /// Height, width, rotation and normal stay as they were, whereas AutoCAD scales and turns
        /// them along with the text.
        /// </summary>
        public override void TransformBy(Matrix3d m) { Location = Location.TransformBy(m); Direction = Direction.TransformBy(m); }
        public override string Describe() => $"MText \"{Contents}\" at {Location} layer={Layer}";
    }

    public enum ContentType { NoneContent = 0, BlockContent = 1, MTextContent = 2, ToleranceContent = 3 }

    /// <summary>
    /// Multileader: leaders (each a list of leader lines of vertices) pointing to an MText.
    /// </summary>
    public class MLeader : Entity
    {
        private readonly List<List<List<Point3d>>> leaders = new List<List<List<Point3d>>>();
        private readonly List<(int leader, int line)> lines = new List<(int, int)>();

        public ContentType ContentType { get; set; } = ContentType.MTextContent;
        public MText MText { get; set; }
        public double ArrowSize { get; set; } = 1;

        public int AddLeader() { leaders.Add(new List<List<Point3d>>()); return leaders.Count - 1; }

        public int AddLeaderLine(int leaderIndex)
        {
            leaders[leaderIndex].Add(new List<Point3d>());
            lines.Add((leaderIndex, leaders[leaderIndex].Count - 1));
            return lines.Count - 1;
        }

        public int AddLeaderLine(Point3d point)
        {
            if (leaders.Count == 0) AddLeader();
            int i = AddLeaderLine(0);
            AddFirstVertex(i, point);
            return i;
        }

        private List<Point3d> Line(int lineIndex) { var l = lines[lineIndex]; return leaders[l.leader][l.line]; }
        public void AddFirstVertex(int lineIndex, Point3d p) => Line(lineIndex).Insert(0, p);
        public void AddLastVertex(int lineIndex, Point3d p) => Line(lineIndex).Add(p);
        public void SetLastVertex(int lineIndex, Point3d p) { var l = Line(lineIndex); if (l.Count == 0) l.Add(p); else l[l.Count - 1] = p; }
        public Vector3d Dogleg { get; private set; } = Vector3d.XAxis;
        /// <summary>
        /// The leader index is ignored, so one dogleg is kept for the whole multileader. AutoCAD
        /// stores a dogleg direction for each leader.
        /// </summary>
        public void SetDogleg(int leaderIndex, Vector3d direction) => Dogleg = direction;

        public override void TransformBy(Matrix3d m)
        {
            foreach (var leader in leaders)
                foreach (var line in leader)
                    for (int i = 0; i < line.Count; i++) line[i] = line[i].TransformBy(m);
            MText?.TransformBy(m);
        }

        public override string Describe() => $"MLeader \"{MText?.Contents}\" lines={lines.Count} layer={Layer}";
    }

    public class BlockReference : Entity
    {
        public BlockReference(Point3d position, ObjectId blockTableRecord) { Position = position; BlockTableRecord = blockTableRecord; }
        public Point3d Position { get; set; }
        public ObjectId BlockTableRecord { get; }
        public double Rotation { get; set; }
        /// <summary>
        /// Name is settable and not tied to BlockTableRecord here. In AutoCAD it is read-only and
        /// gives the name of the referenced block.
        /// </summary>
        public string Name { get; set; }
        /// <summary>
        /// Only the insertion point moves and Rotation is left untouched, whereas AutoCAD updates
        /// the rotation and scale of the reference.
        /// </summary>
        public override void TransformBy(Matrix3d m) => Position = Position.TransformBy(m);
        public override string Describe() => $"BlockReference {Name} at {Position} layer={Layer}";
    }

    public class Database : DisposableWrapper
    {
        internal readonly Dictionary<long, DBObject> objects = new Dictionary<long, DBObject>();
        private long nextHandle = 1;

        public Database() : this(true, false) { }

        /// <summary>
        /// Both flags are ignored, so this always builds the named objects dictionary, the tables,
        /// layer 0 and both spaces. In AutoCAD, buildDefaultDrawing false gives an empty database
        /// to read a DWG into.
        /// </summary>
        public Database(bool buildDefaultDrawing, bool noDocument)
        {
            TransactionManager = new TransactionManager(this);
            var nod = new DBDictionary();
            NamedObjectsDictionaryId = AddObject(nod);
            var bt = new BlockTable();
            BlockTableId = AddObject(bt);
            var lt = new LayerTable();
            LayerTableId = AddObject(lt);
            var rat = new RegAppTable();
            RegAppTableId = AddObject(rat);
            lt.Add(new LayerTableRecord { Name = "0" });
            Clayer = lt["0"];
            CurrentSpaceId = bt.Add(new BlockTableRecord { Name = BlockTableRecord.ModelSpace });
            bt.Add(new BlockTableRecord { Name = BlockTableRecord.PaperSpace });
        }

        public string Filename { get; set; } = "Drawing1.dwg";
        public ObjectId NamedObjectsDictionaryId { get; }
        public ObjectId BlockTableId { get; }
        public ObjectId LayerTableId { get; }
        public ObjectId RegAppTableId { get; }
        public ObjectId CurrentSpaceId { get; set; }
        public ObjectId Clayer { get; set; }
        public TransactionManager TransactionManager { get; }
        public Transaction TopTransaction => TransactionManager.TopTransaction;

        internal ObjectId AddObject(DBObject obj)
        {
            if (obj.database != null) throw new Runtime.Exception(ErrorStatus.InvalidInput, "object already in a database");
            obj.database = this;
            obj.Handle = new Handle(nextHandle++);
            objects[obj.Handle.Value] = obj;
            return obj.ObjectId;
        }

        internal DBObject GetObjectInternal(ObjectId id, OpenMode mode, bool openErased)
        {
            if (id.IsNull || id.Database != this) throw new Runtime.Exception(ErrorStatus.NullObjectId);
            if (!objects.TryGetValue(id.Handle.Value, out var obj)) throw new Runtime.Exception(ErrorStatus.KeyNotFound);
            if (obj.IsErased && !openErased) throw new Runtime.Exception(ErrorStatus.WasErased);
            obj.openMode = mode;
            return obj;
        }

        /// <summary>
        /// createIfNotFound and reserved are ignored, so a handle that is not present always throws
        /// KeyNotFound. In AutoCAD, createIfNotFound true yields an id for that handle instead.
        /// </summary>
        public ObjectId GetObjectId(bool createIfNotFound, Handle handle, int reserved) =>
            objects.ContainsKey(handle.Value) ? new ObjectId(this, handle) : throw new Runtime.Exception(ErrorStatus.KeyNotFound);

        public bool TryGetObjectId(Handle handle, out ObjectId id)
        {
            id = objects.ContainsKey(handle.Value) ? new ObjectId(this, handle) : ObjectId.Null;
            return !id.IsNull;
        }

        /// <summary>
        /// All live objects, in creation order.
        /// </summary>
        public IEnumerable<DBObject> Objects => objects.Values.Where(o => !o.IsErased).OrderBy(o => o.Handle.Value);

        /// <summary>
        /// Entities of model space, in creation order.
        /// </summary>
        public IEnumerable<Entity> ModelSpaceEntities =>
            ((BlockTableRecord)objects[CurrentSpaceId.Handle.Value]).Select(id => objects[id.Handle.Value]).OfType<Entity>();
    }

    public class TransactionManager
    {
        private readonly Database db;
        private readonly Stack<Transaction> transactions = new Stack<Transaction>();
        internal TransactionManager(Database db) { this.db = db; }
        public Transaction StartTransaction() { var t = new Transaction(db, this); transactions.Push(t); return t; }
        public Transaction TopTransaction => transactions.Count > 0 ? transactions.Peek() : null;
        /// <summary>
        /// No open transaction is needed here, whereas AutoCAD's TransactionManager.GetObject
        /// throws eNoActiveTransactions when none is active.
        /// </summary>
        public DBObject GetObject(ObjectId id, OpenMode mode) => db.GetObjectInternal(id, mode, false);
        public DBObject GetObject(ObjectId id, OpenMode mode, bool openErased) => db.GetObjectInternal(id, mode, openErased);
        public void AddNewlyCreatedDBObject(DBObject obj, bool add) => TopTransaction?.AddNewlyCreatedDBObject(obj, add);
        internal void End(Transaction t) { if (transactions.Count > 0 && transactions.Peek() == t) transactions.Pop(); }
    }

    /// <summary>
    /// Changes are made to the objects directly; an aborted (not committed) transaction erases the objects it created.
    /// </summary>
    public class Transaction : DisposableWrapper
    {
        private readonly Database db;
        private readonly TransactionManager manager;
        private readonly List<DBObject> created = new List<DBObject>();
        private bool committed;
        internal Transaction(Database db, TransactionManager manager) { this.db = db; this.manager = manager; }
        public TransactionManager TransactionManager => manager;
        public DBObject GetObject(ObjectId id, OpenMode mode) => db.GetObjectInternal(id, mode, false);
        public DBObject GetObject(ObjectId id, OpenMode mode, bool openErased) => db.GetObjectInternal(id, mode, openErased);
        /// <summary>
        /// forceOpenOnLockedLayer is ignored and IsLocked is never checked, so entities on a locked
        /// layer open for write here. AutoCAD throws eOnLockedLayer in that case unless the open is
        /// forced.
        /// </summary>
        public DBObject GetObject(ObjectId id, OpenMode mode, bool openErased, bool forceOpenOnLockedLayer) => db.GetObjectInternal(id, mode, openErased);
        public void AddNewlyCreatedDBObject(DBObject obj, bool add) { if (add) created.Add(obj); }
        public void Commit() { committed = true; manager.End(this); }
        public void Abort() { Rollback(); manager.End(this); }

        private void Rollback()
        {
            if (committed) return;
            foreach (var o in created) { o.UpgradeOpen(); o.Erase(); }
            created.Clear();
        }

        protected override void DeleteUnmanagedObject() { if (!committed) { Rollback(); manager.End(this); } }
    }

    public static class HostApplicationServices
    {
        public static Database WorkingDatabase { get; set; }
        public static HostApplicationServicesCurrent Current { get; } = new HostApplicationServicesCurrent();
    }

    public class HostApplicationServicesCurrent
    {
        public string UserRegistryProductRootKey => @"Software\Autodesk\AutoCAD\R25.0\ACAD-8101:409";
        public string MachineRegistryProductRootKey => @"Software\Autodesk\AutoCAD\R25.0\ACAD-8101:409";
    }
}
