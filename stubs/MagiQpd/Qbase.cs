// Stand-in for the native product database file library Qbase (cannot be had): only the members the project calls.
// A database is a set of records (class id + record id), each with attribute values by attribute id, and a set of
// named streams (3D models, attachments). It lives in memory; databases opened under the same path share their content
// within the process, and writeStreamBuffer hands out a copy of the whole database as a stream.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Runtime.Serialization;
using System.Text;

namespace Qbase
{
    public class CQbaseFile
    {
        private sealed class Database
        {
            public readonly Dictionary<(uint ClassId, string Id), Dictionary<short, object>> Records = new Dictionary<(uint, string), Dictionary<short, object>>();
            public readonly Dictionary<string, byte[]> Streams = new Dictionary<string, byte[]>(StringComparer.OrdinalIgnoreCase);
        }

        private static readonly Dictionary<string, Database> OpenDatabases = new Dictionary<string, Database>(StringComparer.OrdinalIgnoreCase);

        private Database database;
        private (uint ClassId, string Id)? active;
        private Dictionary<short, object> activeValues;
        private List<(uint ClassId, string Id)> members;
        private int memberIndex;

        public string FileName { get; private set; }

        /// <summary> Opens (or joins) the database of the given path; true on success. </summary>
        public bool openDatabase(string fileName)
        {
            lock (OpenDatabases)
            {
                if (!OpenDatabases.TryGetValue(fileName, out database))
                {
                    database = new Database();
                    OpenDatabases.Add(fileName, database);
                }
            }
            FileName = fileName;
            return true;
        }

        /// <summary> Starts a new, empty database not shared with any path. </summary>
        public bool createFile()
        {
            database = new Database();
            FileName = null;
            return true;
        }

        public bool closeDatabase()
        {
            database = null;
            active = null;
            activeValues = null;
            return true;
        }

        /// <summary> A copy of the whole database as a stream: the records with their attribute values, then the named streams. </summary>
        public bool writeStreamBuffer(ref MemoryStream stream)
        {
            if (database == null)
            {
                return false;
            }
            stream = new MemoryStream();
            using (var writer = new BinaryWriter(stream, Encoding.UTF8, leaveOpen: true))
            {
                writer.Write(database.Records.Count);
                foreach (var pair in database.Records)
                {
                    writer.Write(pair.Key.ClassId);
                    writer.Write(pair.Key.Id ?? string.Empty);
                    writer.Write(pair.Value.Count);
                    foreach (var value in pair.Value)
                    {
                        writer.Write(value.Key);
                        WriteValue(writer, value.Value);
                    }
                }
                writer.Write(database.Streams.Count);
                foreach (var pair in database.Streams)
                {
                    writer.Write(pair.Key);
                    writer.Write(pair.Value.Length);
                    writer.Write(pair.Value);
                }
            }
            stream.Position = 0;
            return true;
        }

        /// <summary> Opens a database from a stream that <see cref="writeStreamBuffer"/> made (records, values and streams). </summary>
        public bool readStreamBuffer(MemoryStream stream)
        {
            if (stream == null)
            {
                return false;
            }
            var read = new Database();
            try
            {
                stream.Position = 0;
                using (var reader = new BinaryReader(stream, Encoding.UTF8, leaveOpen: true))
                {
                    int records = reader.ReadInt32();
                    for (int i = 0; i < records; i++)
                    {
                        uint classId = reader.ReadUInt32();
                        var values = read.Records[(classId, reader.ReadString())] = new Dictionary<short, object>();
                        for (int count = reader.ReadInt32(); count > 0; count--)
                        {
                            values[reader.ReadInt16()] = ReadValue(reader);
                        }
                    }
                    int streams = reader.ReadInt32();
                    for (int i = 0; i < streams; i++)
                    {
                        string name = reader.ReadString();
                        read.Streams[name] = reader.ReadBytes(reader.ReadInt32());
                    }
                }
            }
            catch (EndOfStreamException)
            {
                return false;
            }
            database = read;
            FileName = null;
            return true;
        }

        /// <summary>
        /// A stored value in the stream: its type, then text for strings, types and simple values, the items of an
        /// array, or the fields of any other object.
        /// </summary>
        private static void WriteValue(BinaryWriter writer, object value)
        {
            Type type = value?.GetType();
            writer.Write(type?.AssemblyQualifiedName ?? string.Empty);
            if (type == null)
            {
                return;
            }
            if (value is string || value is Type || type.IsPrimitive || type.IsEnum || value is decimal)
            {
                writer.Write(value is Type valueType ? valueType.AssemblyQualifiedName : Convert.ToString(value, CultureInfo.InvariantCulture));
            }
            else if (value is Array array)
            {
                writer.Write(array.Length);
                foreach (object item in array)
                {
                    WriteValue(writer, item);
                }
            }
            else
            {
                foreach (FieldInfo field in Fields(type))
                {
                    WriteValue(writer, field.GetValue(value));
                }
            }
        }

        private static object ReadValue(BinaryReader reader)
        {
            string typeName = reader.ReadString();
            if (typeName.Length == 0)
            {
                return null;
            }
            Type type = Type.GetType(typeName, true);
            if (typeof(Type).IsAssignableFrom(type))
            {
                return Type.GetType(reader.ReadString(), true);
            }
            if (type == typeof(string) || type.IsPrimitive || type.IsEnum || type == typeof(decimal))
            {
                string text = reader.ReadString();
                return type.IsEnum ? Enum.Parse(type, text) : Convert.ChangeType(text, type, CultureInfo.InvariantCulture);
            }
            if (type.IsArray)
            {
                var array = Array.CreateInstance(type.GetElementType(), reader.ReadInt32());
                for (int i = 0; i < array.Length; i++)
                {
                    array.SetValue(ReadValue(reader), i);
                }
                return array;
            }
            object value = RuntimeHelpers.GetUninitializedObject(type);
            foreach (FieldInfo field in Fields(type))
            {
                field.SetValue(value, ReadValue(reader));
            }
            return value;
        }

        private static IEnumerable<FieldInfo> Fields(Type type)
        {
            for (; type != null; type = type.BaseType)
            {
                foreach (FieldInfo field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    yield return field;
                }
            }
        }

        public bool readStream(string name, ref MemoryStream stream)
        {
            if (database == null || !database.Streams.TryGetValue(name ?? string.Empty, out byte[] bytes))
            {
                return false;
            }
            stream = new MemoryStream(bytes, writable: false);
            return true;
        }

        #region Records

        public bool existRec(uint classId, string id) => database != null && database.Records.ContainsKey((classId, id));

        public bool createRec(uint classId, string id)
        {
            if (database == null || database.Records.ContainsKey((classId, id)))
            {
                return false;
            }
            database.Records.Add((classId, id), new Dictionary<short, object>());
            return fetchEqualRec(classId, id);
        }

        public bool fetchEqualRec(uint classId, string id)
        {
            if (database == null || !database.Records.TryGetValue((classId, id), out var values))
            {
                active = null;
                activeValues = null;
                return false;
            }
            active = (classId, id);
            activeValues = new Dictionary<short, object>(values);
            return true;
        }

        public bool deleteRec(uint classId, string id)
        {
            if (active.HasValue && active.Value == (classId, id))
            {
                active = null;
                activeValues = null;
            }
            return database != null && database.Records.Remove((classId, id));
        }

        /// <summary> Moves to the first record of the class (0 = every class); false when there is none. </summary>
        public bool fetchFirstMember(uint classId)
        {
            members = database?.Records.Keys.Where(k => classId == 0 || k.ClassId == classId).OrderBy(k => k.ClassId).ThenBy(k => k.Id, StringComparer.Ordinal).ToList()
                ?? new List<(uint, string)>();
            memberIndex = -1;
            return fetchNextMember();
        }

        public bool fetchNextMember()
        {
            if (members == null || ++memberIndex >= members.Count)
            {
                return false;
            }
            return fetchEqualRec(members[memberIndex].ClassId, members[memberIndex].Id);
        }

        public bool getObjId(ref string id)
        {
            if (!active.HasValue)
            {
                return false;
            }
            id = active.Value.Id;
            return true;
        }

        public bool getClassId(ref uint classId)
        {
            if (!active.HasValue)
            {
                return false;
            }
            classId = active.Value.ClassId;
            return true;
        }

        /// <summary> Writes the values of the active record back into the database. </summary>
        public bool saveRec()
        {
            if (database == null || !active.HasValue)
            {
                return false;
            }
            database.Records[active.Value] = new Dictionary<short, object>(activeValues);
            return true;
        }

        public bool getStruct(short attributeId, ref object value)
        {
            if (activeValues == null || !activeValues.TryGetValue(attributeId, out object stored))
            {
                return false;
            }
            value = stored;
            return true;
        }

        public bool setStruct(short attributeId, object value)
        {
            if (activeValues == null)
            {
                return false;
            }
            activeValues[attributeId] = value;
            return true;
        }

        public bool removeAttribute(short attributeId) => activeValues != null && activeValues.Remove(attributeId);

        public short[] getAttributeIds() => activeValues?.Keys.OrderBy(k => k).ToArray() ?? new short[0];

        #endregion
    }
}
