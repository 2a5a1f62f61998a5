// Stand-in for the native product database file library Qbase (cannot be had): only the members the project calls.
// A database is a set of records (class id + record id), each with attribute values by attribute id, and a set of
// named streams (3D models, attachments). It lives in memory; databases opened under the same path share their content
// within the process, and writeStreamBuffer hands out a copy of the whole database as a stream.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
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

        /// <summary> A copy of the whole database as a stream (record and stream counts, then the stream names). </summary>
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
                foreach (var key in database.Records.Keys)
                {
                    writer.Write(key.ClassId);
                    writer.Write(key.Id ?? string.Empty);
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

        /// <summary> Opens a database from a stream that <see cref="writeStreamBuffer"/> made (records and streams). </summary>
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
                        read.Records[(classId, reader.ReadString())] = new Dictionary<short, object>();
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
