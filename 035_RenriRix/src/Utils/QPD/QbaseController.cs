/*
 * Wraps a single CQbaseFile handle and gives record and attribute access over it. A file is opened
 * from a DDQ/QPD path pair or a memory stream, or created empty, and the other calls then work on
 * that one handle until CloseQbaseFile releases it. Access follows a cursor pattern: a record is
 * made active with fetchEqualRec or createRec, its attributes are read or written, and saveRec
 * commits the record. The active record is shared state inside the handle, so most operations that
 * move the cursor and then read or write hold threadLock for the whole sequence. Values move
 * between CLR types and the store's datatypes by matching type names, with unsigned, long and
 * decimal values going through the short, int and double accessors.
 */
#region

using EO.Base;
using RenriRix.Utils.QPD.Data;
using RenriRix.Utils.QPD.Extensions;
using MagiQpdSrv;
using Qbase;

using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Runtime.InteropServices;
using System.Threading;

#endregion

namespace RenriRix.Utils.QPD
{
    /// <summary>
    /// Holds at most one open handle at a time: every create and open path throws while
    /// currentQbaseFile is set, so CloseQbaseFile has to run before another file can be opened on
    /// the same instance.
    /// </summary>
    public class QbaseController
    {
        #region Fields

        /// <summary>
        /// Guards currentQbaseFile and its active-record cursor. System.Threading.Lock lets the
        /// thread that holds it enter again, so methods such as SetEntry can keep it held while
        /// they call HasEntry, SetActiveRecord and the other helpers that also take it.
        /// </summary>
        private readonly Lock threadLock = new();
        /// <summary>
        /// Null means no file is held. HasOpenFile reads this field, and the record and attribute
        /// methods use it without a null check, so a file has to be created or opened before they
        /// are called.
        /// </summary>
        private CQbaseFile currentQbaseFile = null;
        private Dictionary<short, Type> AttributeTypeDictionary_m = null;

        #endregion

        #region Properties

        private CQbaseFile currentDDQFile = null;
        public bool HasOpenFile => currentQbaseFile != null;
        public string DDQFile { get; private set; }

        /// <summary>
        /// Creates the backing dictionary on first read, so AttributeTypeDictionary_m stays null
        /// until something asks for it and every later read returns the same instance.
        /// </summary>
        private Dictionary<short, Type> AttributeTypeDictionary
        {
            get
            {
                if (AttributeTypeDictionary_m == null)
                {
                    AttributeTypeDictionary_m = new();
                }

                return AttributeTypeDictionary_m;
            }
        }

        #endregion

        #region Constructors

        /// <summary>
        /// Leaves DDQFile null; OpenQbaseFile(string) then passes that null straight to
        /// openDatabase, so this instance is meant for CreateQbaseFile, the stream overload or the
        /// two-path overload.
        /// </summary>
        public QbaseController()
        {
            DDQFile = null;
        }

        /// <summary>
        /// Stores the definition path used later by OpenQbaseFile(string); nothing is opened and
        /// the path is not checked here.
        /// </summary>
        public QbaseController(string ddqFile)
        {
            DDQFile = ddqFile;
        }

        /// <summary>
        /// Adopts a handle that is already open, so HasOpenFile is true at once and the open and
        /// create methods throw until CloseQbaseFile has run.
        /// </summary>
        public QbaseController(string ddqFile, CQbaseFile qbaseFile) : this(ddqFile)
        {
            currentQbaseFile = qbaseFile;
        }

        #endregion

        #region File

        /// <summary>
        /// Installs a fresh CQbaseFile without reading any file or calling openDatabase.
        /// </summary>
        public void CreateQbaseFile()
        {
            if (currentQbaseFile != null)
            {
                throw new ApplicationException("Has already an open Qbase file!");
            }

            using (threadLock.EnterScope())
            {
                CQbaseFile qbaseFile = new();

                currentQbaseFile = qbaseFile;
            }
        }

        /// <summary>
        /// Opens the QPD file against the DDQFile given at construction. The new handle is stored
        /// only after openDatabase returns true, so a failed open leaves the controller with no
        /// file and ready for another attempt.
        /// </summary>
        public void OpenQbaseFile(string qpdFile)
        {
            if (currentQbaseFile != null)
            {
                throw new ApplicationException("Has already an open Qbase file!");
            }

            if (!File.Exists(qpdFile))
            {
                throw new ApplicationException("QPD file doesn't exist!");
            }

            using (threadLock.EnterScope())
            {
                CQbaseFile qbaseFile = new();

                // The third argument is passed as false in every openDatabase call in this class.
                if (!qbaseFile.openDatabase(DDQFile, qpdFile, false))
                {
                    throw new ApplicationException("Failed to open QPD file.");
                }

                currentQbaseFile = qbaseFile;
            }
        }

        /// <summary>
        /// Same as the one-path overload but takes the DDQ path per call and checks that it exists;
        /// the DDQFile property is left unchanged. Here the already-open check runs inside the
        /// lock, after both existence checks.
        /// </summary>
        public void OpenQbaseFile(string ddqFile, string qpdFile)
        {
            if (!File.Exists(ddqFile))
            {
                throw new ApplicationException("DDQ file doesn't exist!");
            }

            if (!File.Exists(qpdFile))
            {
                throw new ApplicationException("QPD file doesn't exist!");
            }

            using (threadLock.EnterScope())
            {
                if (currentQbaseFile != null)
                {
                    throw new ApplicationException("Has already an open Qbase file!");
                }

                CQbaseFile qbaseFile = new();
                if (!qbaseFile.openDatabase(ddqFile, qpdFile, false))
                {
                    throw new ApplicationException("Failed to open QPD file.");
                }

                currentQbaseFile = qbaseFile;
            }
        }

        /// <summary>
        /// Loads the database from an in-memory buffer through readStreamBuffer instead of from
        /// paths; no DDQ path is involved.
        /// </summary>
        public void OpenQbaseFile(MemoryStream qpdStream)
        {
            if (currentQbaseFile != null)
            {
                throw new ApplicationException("Has already an open Qbase file!");
            }

            using (threadLock.EnterScope())
            {
                CQbaseFile qbaseFile = new();

                if (!qbaseFile.readStreamBuffer(qpdStream))
                {
                    throw new ApplicationException("Failed to open QPD stream.");
                }

                currentQbaseFile = qbaseFile;
            }
        }

        /// <summary>
        /// Releases the handle. Calling it with no open file throws NullReferenceException before
        /// the lock is taken.
        /// </summary>
        public void CloseQbaseFile()
        {
            if (currentQbaseFile == null)
            {
                throw new NullReferenceException("There is no open Qbase file.");
            }

            using (threadLock.EnterScope())
            {
                // The field is cleared only when closeDatabase reports success; on failure the
                // handle is kept, HasOpenFile stays true and the close can be tried again.
                if (currentQbaseFile.closeDatabase())
                {
                    currentQbaseFile = null;
                }
                else
                {
                    throw new ApplicationException("Failed to close Qbase file!");
                }
            }
        }

        /// <summary>
        /// Serialises the open database into a new MemoryStream that the caller owns and must
        /// dispose; writeStreamBuffer receives the stream by ref.
        /// </summary>
        public MemoryStream GetStream()
        {
            using (threadLock.EnterScope())
            {
                MemoryStream stream = new();
                currentQbaseFile.writeStreamBuffer(ref stream);
                return stream;
            }
        }

        #endregion

        #region Groups und Entries

        /// <summary>
        /// Convenience form with T fixed to string. With attrId null only the filters are reset;
        /// with an attrId a filter is set using an empty operator and an empty string as the value.
        /// </summary>
        public Dictionary<string, uint> ReadAllIDsForClass(uint classID, short? attrId = null)
            => ReadAllIDsForClass<string>(classID, attrId, string.Empty, string.Empty);

        /// <summary>
        /// Unpacks the filter object; a null filter becomes attrId null, so only the reset happens
        /// and every member of the class is listed.
        /// </summary>
        public Dictionary<string, uint> ReadAllIDsForClass<T>(uint classId, AttributeSearchFilter<T> attrFilter = null)
            => ReadAllIDsForClass<T>(classId, attrFilter?.AttributeID, attrFilter?.CompareOperator, attrFilter == null ? default : attrFilter.Value);

        /// <summary>
        /// Setting the filter and walking the members happen under one lock hold, so no other call
        /// can replace the filter or move the cursor between the two steps. The call on the last
        /// line binds to the private one-argument overload, which walks the class.
        /// </summary>
        public Dictionary<string, uint> ReadAllIDsForClass<T>(uint classId, short? attrId = null, string compareOperator = null, T value = default)
        {
            using (threadLock.EnterScope())
            {
                SetAttributeSearchFilter(attrId, compareOperator, value);

                return ReadAllIDsForClass(classId);
            }
        }

        /// <summary>
        /// Reduces each record id to the first class it was found in. With classID null the classes
        /// come in the order ecid.GetClassIDs yields them, so for an id present in classes 3 then 5
        /// the result is 3.
        /// </summary>
        public Dictionary<string, uint> ReadAllIDsWithFirstClass(uint? classID = null, short? attrId = null)
        {
            Dictionary<string, uint[]> ids = ReadAllIDs<string>(classID, attrId, string.Empty, string.Empty);

            Dictionary<string, uint> idsWithClass = new();

            foreach (KeyValuePair<string, uint[]> pair in ids)
            {
                idsWithClass.Add(pair.Key, pair.Value[0]);
            }

            return idsWithClass;
        }

        /// <summary>
        /// Picks one class per record id, preferring classes that appear earlier in
        /// classPreferences. Example: preferences {7, 3} and an id found in classes {3, 5, 7}: i=0
        /// sets 3 with index 1, i=1 finds 5 unlisted, i=2 finds 7 at index 0 which beats 1, so 7 is
        /// chosen.
        /// </summary>
        public Dictionary<string, uint> ReadAllIDsWithPreferences(uint[] classPreferences = null)
        {

            // Always reads every class without an attribute filter; only the preference list
            // shapes the result.
            Dictionary<string, uint[]> ids = ReadAllIDs();

            Dictionary<string, uint> idsWithClass = new();

            foreach (KeyValuePair<string, uint[]> pair in ids)
            {
                // Default when no class of the id is in the preference list: the first class it
                // was found in, taken at i == 0.
                uint classID = 0;
                int currIndex = -1;

                for (int i = 0; i < pair.Value.Length; i++)
                {
                    if (i == 0)
                    {
                        classID = pair.Value[i];
                    }

                    // A smaller index in classPreferences means a stronger preference; with a null
                    // array every index is -1, nothing beats the default and the first class wins.
                    int index = classPreferences == null ? -1 : Array.IndexOf(classPreferences, pair.Value[i]);

                    if (index >= 0)
                    {
                        // currIndex < 0 means no preferred class has been seen yet for this id;
                        // after that only a strictly smaller index replaces the choice, so among
                        // equal matches the earlier one stays.
                        if (currIndex < 0 || currIndex > index)
                        {
                            currIndex = index;
                            classID = pair.Value[i];
                        }
                    }
                }

                idsWithClass.Add(pair.Key, classID);
            }

            return idsWithClass;
        }

        /// <summary>
        /// Unfiltered flat listing; T is fixed to string with empty operator and value, as in the
        /// other convenience overloads.
        /// </summary>
        public List<KeyValuePair<string, uint>> ReadAllIDsFlat(uint? classId = null, short? attrId = null)
            => ReadAllIDsFlat<string>(classId, attrId, string.Empty, string.Empty);

        public List<KeyValuePair<string, uint>> ReadAllIDsFlat<T>(uint? classId = null, short? attrId = null, string compareOperator = null, T value = default)
            => MakeFlat(ReadAllIDs(classId, attrId, compareOperator, value));

        /// <summary>
        /// Expands each id with n classes into n pairs, so an id found in classes 3 and 5 yields
        /// (id, 3) and (id, 5). Unlike the dictionaries, the list can hold the same id more than
        /// once.
        /// </summary>
        public static List<KeyValuePair<string, uint>> MakeFlat(Dictionary<string, uint[]> ids)
        {
            List<KeyValuePair<string, uint>> list = new();
            foreach (KeyValuePair<string, uint[]> idPair in ids)
            {
                foreach (uint classID in idPair.Value)
                {
                    list.Add(new KeyValuePair<string, uint>(idPair.Key, classID));
                }
            }

            return list;
        }

        public Dictionary<string, uint[]> ReadAllIDs(uint? classID = null, short? attrId = null)
            => ReadAllIDs<string>(classID, attrId, string.Empty, string.Empty);

        /// <summary>
        /// Unpacks the filter object the same way as the class-specific overload; a null filter
        /// means no filter.
        /// </summary>
        public Dictionary<string, uint[]> ReadAllIDs<T>(uint? classId = null, AttributeSearchFilter<T> attrFilter = null)
            => ReadAllIDs(classId, attrFilter?.AttributeID, attrFilter?.CompareOperator, attrFilter == null ? default : attrFilter.Value);

        /// <summary>
        /// Builds a map from record id to every class holding that id. The filter is set once and
        /// applies to each class walked, and the walks run under the same lock hold so the cursor
        /// and filter stay consistent; the filter stays set on the file after the call returns.
        /// </summary>
        public Dictionary<string, uint[]> ReadAllIDs<T>(uint? classId = null, short? attrId = null, string compareOperator = null, T value = default)
        {
            Dictionary<string, uint[]> ids = new();

            using (threadLock.EnterScope())
            {
                SetAttributeSearchFilter(attrId, compareOperator, value);

                Dictionary<string, uint> idsForClass;

                // A given classID restricts the walk to that one class, so each array in the
                // result has exactly one element.
                if (classId != null)
                {
                    idsForClass = ReadAllIDsForClass(classId.Value);
                    MergeClassSpecificDictionaryToCompleteDictionary(ids, idsForClass, out bool _);
                }
                else
                {
                    // Without a class, every class from ecid.GetClassIDs is walked in turn and ids
                    // found again in a later class get that class appended to their array.
                    foreach (uint classIdFromEnum in ecid.GetClassIDs())
                    {
                        idsForClass = ReadAllIDsForClass(classIdFromEnum);
                        MergeClassSpecificDictionaryToCompleteDictionary(ids, idsForClass, out bool _);
                    }
                }
            }

            return ids;
        }

        /// <summary>
        /// Replaces whatever filter the file holds with at most one attribute filter. Callers
        /// invoke it under threadLock because the filter is file state read by the following member
        /// walk.
        /// </summary>
        private void SetAttributeSearchFilter<T>(short? attrId = null, string compareOperator = null, T value = default)
        {
            // Reset runs first in every case, so a filter from an earlier listing never carries
            // over into this one, even when attrId is null.
            currentQbaseFile.resetFilters();

            if (attrId != null)
            {
                // A missing operator is sent as an empty string instead of null.
                if (compareOperator == null)
                {
                    compareOperator = string.Empty;
                }

                // Type.Name gives the CLR name of T, for example Int32 for int or String for
                // string; any T outside the listed cases throws NotSupportedException, and the
                // filter stays reset.
                switch (typeof(T).Name)
                {
                    case "short":
                    case "Int16":
                    case "int":
                    case "Int32":
                    case "float":
                    case "Single":
                    case "double":
                    case "Double":
                    case "string":
                    case "String":
                        // The cast to dynamic makes the runtime pick the setFilter overload that
                        // matches the boxed value's actual type, so one call site serves the
                        // numeric and the string cases.
                        currentQbaseFile.setFilter(attrId.Value, compareOperator, (dynamic)value);
                        break;
                    default:
                        throw new NotSupportedException($"The type {typeof(T)} is not supported.");
                }
            }
        }

        /// <summary>
        /// Walks the members of one class using the current filter and the file's cursor, so it
        /// must run while the caller holds threadLock. The loop ends when fetchFirstMember or
        /// fetchNextMember returns false, giving an empty dictionary when the first fetch already
        /// fails.
        /// </summary>
        private Dictionary<string, uint> ReadAllIDsForClass(uint classId)
        {
            Dictionary<string, uint> ids = new();

            bool member = currentQbaseFile.fetchFirstMember(classId);

            while (member)
            {
                string recordId = string.Empty;
                // getObjId fills the id of the member the cursor is on now, so it must come before
                // fetchNextMember moves on.
                currentQbaseFile.getObjId(ref recordId);
                // Dictionary.Add throws ArgumentException if the same record id is reported twice
                // for one class.
                ids.Add(recordId, classId);

                member = currentQbaseFile.fetchNextMember();
            }

            return ids;
        }

        /// <summary>
        /// Folds one class's id list into the combined map; duplicateIdFound becomes true when at
        /// least one of the ids was already present from an earlier class.
        /// </summary>
        private static void MergeClassSpecificDictionaryToCompleteDictionary(Dictionary<string, uint[]> ids, Dictionary<string, uint> idsForClass, out bool duplicateIdFound)
        {
            duplicateIdFound = false;

            foreach (KeyValuePair<string, uint> pair in idsForClass)
            {
                AddIdAndClass(ids, pair.Key, pair.Value, out bool alreadyFound);

                // The OR keeps the flag set once any id has repeated, even when later ids are new.
                duplicateIdFound |= alreadyFound;
            }
        }

        /// <summary>
        /// Adds classId to the id's class array, creating a one-element array for a new id.
        /// Example: "A" mapped to {3}, adding class 5 gives {3, 5} and sets duplicateIdFound.
        /// </summary>
        private static void AddIdAndClass(Dictionary<string, uint[]> ids, string id, uint classId, out bool duplicateIdFound)
        {
            if (ids.ContainsKey(id))
            {
                duplicateIdFound = true;
                uint[] existingClasses = ids[id];
                // Array.Resize allocates a new array and copies the old elements, which is why the
                // resized array is written back into the dictionary below.
                Array.Resize(ref existingClasses, existingClasses.Length + 1);
                existingClasses[existingClasses.Length - 1] = classId;
                ids[id] = existingClasses;
            }
            else
            {
                duplicateIdFound = false;
                ids.Add(id, new uint[] { classId });
            }
        }

        /// <summary>
        /// Checks a group through HasEntry with the group's ClassID and ID, so the string-keyed
        /// existRec is used rather than the numeric overload below.
        /// </summary>
        public bool HasGroup(Group group)
        {
            if (group == null)
            {
                throw new ArgumentNullException(nameof(group));
            }

            return HasEntry(group.ClassID, group.ID);
        }

        /// <summary>
        /// Numeric-id existence check; existRec does not move the active record as far as this
        /// class relies on it, and no fetch follows.
        /// </summary>
        public bool HasGroup(uint classID, uint id)
        {
            using (threadLock.EnterScope())
            {
                return currentQbaseFile.existRec(classID, id);
            }
        }

        public bool HasEntry(Entry entry)
        {
            if (entry == null)
            {
                throw new ArgumentNullException(nameof(entry));
            }

            return HasEntry(entry.ClassID, entry.ID);
        }

        /// <summary>
        /// String-keyed existence check used by SetEntry and ChangeId to decide between creating
        /// and fetching a record.
        /// </summary>
        public bool HasEntry(uint classID, string id)
        {
            using (threadLock.EnterScope())
            {
                return currentQbaseFile.existRec(classID, id);
            }
        }

        /// <summary>
        /// A class id of 0 or an empty id returns false without touching the file; otherwise the
        /// result of deleteRec is passed through.
        /// </summary>
        public bool RemoveEntry(uint classID, string id)
        {
            if (classID > 0 && !string.IsNullOrEmpty(id))
            {
                using (threadLock.EnterScope())
                {
                    return currentQbaseFile.deleteRec(classID, id);
                }
            }
            return false;
        }

        /// <summary>
        /// Loads a group by numeric id. Returns null when the record cannot be made active; a
        /// record that is found is read fully into the new Group.
        /// </summary>
        public Group GetGroup(uint classID, uint id)
        {
            using (threadLock.EnterScope())
            {
                // The record is fetched by its string form from Group.FormatID, so the lookup
                // matches how the numeric id is stored as an object id.
                if (!SetActiveRecord(classID, Group.FormatID(id)))
                {
                    return null;
                }

                // Group takes an int, so the uint id is cast here; the IDNumber check below throws
                // if the group does not report back the same number, which stops a group from
                // being filled under a different id.
                Group group = new(classID, (int)id);

                if (group.IDNumber != id)
                {
                    throw new ApplicationException($"Failed to set the ID number for group!");
                }

                // overwriteExisting is true so every attribute on the record is copied even if the
                // Group constructor already set some of them; ignoreValue is false so values are
                // read.
                FillEntryWithActive(group, true, false);
                return group;
            }
        }

        /// <summary>
        /// Makes the record active, then copies all of its readable attributes into a new Entry;
        /// null means fetchEqualRec found no such record.
        /// </summary>
        public Entry GetEntry(uint classID, string id)
        {
            using (threadLock.EnterScope())
            {
                if (!SetActiveRecord(classID, id))
                {
                    return null;
                }

                Entry entry = new(classID, id);
                // The return value is not checked: if no attribute iterator can be obtained the
                // entry comes back with only what its constructor set.
                FillEntryWithActive(entry, true, false);

                return entry;
            }
        }

        /// <summary>
        /// Loads every record of every class, one object per (id, class) pair, so an id held by two
        /// classes produces two entries. Each load takes the lock on its own, and a record that
        /// cannot be fetched at load time is added as null.
        /// </summary>
        public System.Collections.Generic.List<Entry> GetEntries()
        {
            var ids = ReadAllIDsFlat();

            System.Collections.Generic.List<Entry> list = new();

            foreach (KeyValuePair<string, uint> pair in ids)
            {
                // Records of class 4673584 are loaded as Group through the numeric id parsed from
                // the key; uint.Parse throws FormatException if such a key is not a decimal
                // number. All other classes load as plain Entry.
                Entry entry = pair.Value == 4673584u ? GetGroup(pair.Value, uint.Parse(pair.Key)) : GetEntry(pair.Value, pair.Key);
                list.Add(entry);
            }

            return list;
        }



        /// <summary>
        /// Copies the attributes of the active record into entry, choosing the getter from the
        /// datatype and array size each attribute reports. Callers must have made a record active
        /// first; null is returned only when no attribute iterator is available, otherwise the same
        /// entry object.
        /// </summary>
        private Entry FillEntryWithActive(Entry entry, bool overwriteExisting = false, bool ignoreValue = false)
        {
            using (threadLock.EnterScope())
            {
                CQbAttributeIterator iterator = null;
                if (!currentQbaseFile.getAttributeIterator(ref iterator))
                {
                    return null;
                }

                int max = iterator.nmbOfAttributes();
                for (int i = 0; i < max; i++)
                {
                    short id = 0;
                    // An attribute id that cannot be read is skipped; without overwriteExisting,
                    // ids the entry already holds are skipped too, so values set earlier on the
                    // entry win.
                    if (!iterator.getAttIdAt(i, ref id) || (!overwriteExisting && entry.HasAttribute(id)))
                    {
                        continue;
                    }

                    qbDatatypeId dataType = 0;
                    short dataTypeLength = 0;
                    short arraySize = 0;
                    // getAttInfoAt fills id again along with the datatype, element length and
                    // array size, so id is overwritten with the value reported for the same index.
                    if (!iterator.getAttInfoAt(i, ref id, ref dataType, ref dataTypeLength, ref arraySize))
                    {
                        continue;
                    }

                    // With ignoreValue the attribute is first registered by its CLR type from
                    // GetType, which throws for STRUCT, POINTER and WORD; the switch below still
                    // runs, so the value is read as well.
                    if (ignoreValue)
                    {
                        entry.AddAttribute(id, GetType(id, dataType));
                    }

                    // POINTER, BITFIELD and VARIANT attributes are skipped, and datatypes with no
                    // case here leave no attribute on the entry. A failed read in the handled
                    // cases throws NullReferenceException with the attribute id and the expected
                    // type.
                    switch (dataType)
                    {
                        case qbDatatypeId.qbdtPOINTER:
                            break;
                        case qbDatatypeId.qbdtBITFIELD:
                            break;
                        case qbDatatypeId.qbdtVARIANT:
                            break;
                        case qbDatatypeId.qbdtDOUBLE:
                            // An array size above 1 selects the array getter; a size of 1 or 0 is
                            // read as a single value. Example: arraySize 3 allocates double[3]
                            // before getDoubleArray fills it.
                            if (arraySize > 1)
                            {
                                double[] vals = new double[arraySize];
                                if (currentQbaseFile.getDoubleArray(id, ref vals))
                                {
                                    entry.SetAttribute(id, vals);
                                }
                                else
                                {
                                    throw new NullReferenceException($"attrId={id} type=double[]");
                                }
                            }
                            else
                            {
                                double val = 0;
                                if (currentQbaseFile.getDouble(id, ref val))
                                {
                                    entry.SetAttribute(id, val);
                                }
                                else
                                {
                                    throw new NullReferenceException($"attrId={id} type=double");
                                }
                            }
                            break;
                        case qbDatatypeId.qbdtFLOAT:
                            if (arraySize > 1)
                            {
                                float[] floatArr = new float[arraySize];
                                if (currentQbaseFile.getFloatArray(id, ref floatArr))
                                {
                                    entry.SetAttribute(id, floatArr);
                                }
                                else
                                {
                                    throw new NullReferenceException($"attrId={id} type=float[]");
                                }
                            }
                            else
                            {
                                float floatNum = 0;
                                if (currentQbaseFile.getFloat(id, ref floatNum))
                                {
                                    entry.SetAttribute(id, floatNum);
                                }
                                else
                                {
                                    throw new NullReferenceException($"attrId={id} type=float");
                                }
                            }
                            break;
                        // LONG maps to the 32-bit int accessors, so values come back as int and
                        // int[].
                        case qbDatatypeId.qbdtLONG:
                            if (arraySize > 1)
                            {
                                int[] intArr = new int[arraySize];
                                if (currentQbaseFile.getLongArray(id, ref intArr))
                                {
                                    entry.SetAttribute(id, intArr);
                                }
                                else
                                {
                                    throw new NullReferenceException($"attrId={id} type=int[]");
                                }
                            }
                            else
                            {
                                int intNum = 0;
                                if (currentQbaseFile.getLong(id, ref intNum))
                                {
                                    entry.SetAttribute(id, intNum);
                                }
                                else
                                {
                                    throw new NullReferenceException($"attrId={id} type=int");
                                }
                            }
                            break;
                        case qbDatatypeId.qbdtSHORT:
                            if (arraySize > 1)
                            {
                                short[] shortArr = new short[arraySize];
                                if (currentQbaseFile.getShortArray(id, ref shortArr))
                                {
                                    entry.SetAttribute(id, shortArr);
                                }
                                else
                                {
                                    throw new NullReferenceException($"attrId={id} type=short[]");
                                }
                            }
                            else
                            {
                                short shortNum = 0;
                                if (currentQbaseFile.getShort(id, ref shortNum))
                                {
                                    entry.SetAttribute(id, shortNum);
                                }
                                else
                                {
                                    throw new NullReferenceException($"attrId={id} type=short");
                                }
                            }
                            break;
                        case qbDatatypeId.qbdtBYTE:
                            if (arraySize > 1)
                            {
                                byte[] byteArr = new byte[arraySize];
                                if (currentQbaseFile.getByteArray(id, ref byteArr))
                                {
                                    entry.SetAttribute(id, byteArr);
                                }
                                else
                                {
                                    throw new NullReferenceException($"attrId={id} type=byte[]");
                                }
                            }
                            else
                            {
                                byte byteNum = 0;
                                if (currentQbaseFile.getByte(id, ref byteNum))
                                {
                                    entry.SetAttribute(id, byteNum);
                                }
                                else
                                {
                                    throw new NullReferenceException($"attrId={id} type=byte");
                                }
                            }
                            break;
                        case qbDatatypeId.qbdtSTRING:
                            // Attribute ids 1604, 1715 and 1716 are read as string arrays whether
                            // stored as STRING or STRUCT; every other STRING attribute is read as
                            // a single string.
                            switch (id)
                            {
                                case 1604:
                                case 1715:
                                case 1716:
                                    string[] list = null;
                                    if (currentQbaseFile.getStrArray(id, ref list))
                                    {
                                        entry.SetAttribute(id, list);
                                    }
                                    else
                                    {
                                        throw new NullReferenceException($"attrId={id} type=string[]");
                                    }
                                    break;
                                default:
                                    string str = null;
                                    if (currentQbaseFile.getStr(id, ref str))
                                    {
                                        entry.SetAttribute(id, str);
                                    }
                                    else
                                    {
                                        throw new NullReferenceException($"attrId={id} type=string");
                                    }
                                    break;
                            }
                            break;
                        case qbDatatypeId.qbdtSTRUCT:
                            switch (id)
                            {
                                case 1604:
                                case 1715:
                                case 1716:
                                    string[] list = null;
                                    if (currentQbaseFile.getStrArray(id, ref list))
                                    {
                                        entry.SetAttribute(id, list);
                                    }
                                    else
                                    {
                                        throw new NullReferenceException($"attrId={id} type=string[]");
                                    }
                                    break;
                                default:
                                    // Other STRUCT attributes are read into the CLR type eaid
                                    // reports for a single element; the type is then asked for
                                    // again with the array flag so the entry records the array
                                    // type when arraySize is above 1.
                                    bool arr = arraySize > 1;
                                    Type type = eaid.TryGetComplexTypeForAttribute(id, false);
                                    object obj = arr ? currentQbaseFile.getStructArray(id, type) : currentQbaseFile.getStruct(id, type);
                                    type = eaid.TryGetComplexTypeForAttribute(id, arr);
                                    entry.SetAttribute(id, obj, type);
                                    break;
                            }
                            break;
                    }
                }

                return entry;
            }
        }

        /// <summary>
        /// Lists attribute ids the active record has but entry does not, so SetEntry can delete
        /// them and make the stored record match the entry. STRUCT attributes are never listed, so
        /// they are kept even when the entry lacks them; null is returned if no iterator is
        /// available.
        /// </summary>
        private System.Collections.Generic.List<short> GetRemovedAttributes(Entry entry)
        {
            using (threadLock.EnterScope())
            {
                System.Collections.Generic.List<short> removedAttributes = new();

                CQbAttributeIterator iterator = null;
                if (!currentQbaseFile.getAttributeIterator(ref iterator))
                {
                    return null;
                }

                int max = iterator.nmbOfAttributes();
                for (int i = 0; i < max; i++)
                {
                    short id = 0;
                    if (!iterator.getAttIdAt(i, ref id))
                    {
                        continue;
                    }

                    qbDatatypeId dataType = 0;
                    short dataTypeLength = 0;
                    short arraySize = 0;
                    // An id is kept only if its info could be read, the entry lacks it and it is
                    // not a STRUCT attribute.
                    if (!iterator.getAttInfoAt(i, ref id, ref dataType, ref dataTypeLength, ref arraySize) || entry.HasAttribute(id) || dataType == qbDatatypeId.qbdtSTRUCT)
                    {
                        continue;
                    }

                    removedAttributes.Add(id);
                }

                return removedAttributes;
            }
        }

        /// <summary>
        /// Writes a whole Entry: creates the record if its id is new in that class, otherwise
        /// fetches it, then aligns its attributes with the entry and saves. Returns false when the
        /// record cannot be created or fetched, or when any removal or write fails.
        /// </summary>
        public bool SetEntry(Entry entry)
        {
            using (threadLock.EnterScope())
            {
                // Creation goes through the string overload of CreateActiveRecord, which calls
                // createRec only and does not follow it with a fetch.
                if (!HasEntry(entry.ClassID, entry.ID))
                {
                    if (!CreateActiveRecord(entry.ClassID, entry.ID))
                    {
                        return false;
                    }
                }
                else if (!SetActiveRecord(entry.ClassID, entry.ID))
                {
                    return false;
                }

                bool ret = true;

                // Deletions come first, before any writes; a failed removal marks the result false
                // but the loop continues.
                foreach (short attrID in GetRemovedAttributes(entry))
                {
                    if (!RemovePropertyFromActiveRecord(attrID))
                    {
                        ret = false;
                    }
                }

                // Attributes with a value are written and attributes without one are removed, so
                // an entry can clear a stored attribute by holding it unset.
                foreach (ProductAttribute attribute in entry.GetAttributes())
                {
                    // The non-short-circuit &= still evaluates the call after an earlier failure,
                    // so every attribute is attempted even once ret is false.
                    if (attribute.IsValueSet)
                        ret &= SetPropertyToActiveRecord(attribute);
                    else
                        ret &= RemovePropertyFromActiveRecord(attribute.AttributeID);
                }

                // The record is saved only when every removal and write succeeded; otherwise the
                // changes are left on the active record unsaved and false is returned.
                if (ret)
                {
                    ret &= currentQbaseFile.saveRec();
                }

                return ret;
            }
        }

        /// <summary>
        /// Renames a record within its class. The short-circuit chain stops at the first false: the
        /// new id already existing in the class, the old record not being found, setObjId failing,
        /// or saveRec failing, in that order.
        /// </summary>
        public bool ChangeId(uint classId, string currentRecordId, string newRecordId)
        {
            using (threadLock.EnterScope())
            {
                return !HasEntry(classId, newRecordId) && SetActiveRecord(classId, currentRecordId) && currentQbaseFile.setObjId(newRecordId) && currentQbaseFile.saveRec();
            }
        }

        /// <summary>
        /// Numeric-id creation also fetches the new record, so on success it is the active record.
        /// </summary>
        private bool CreateActiveRecord(uint classId, uint recordId)
        {
            using (threadLock.EnterScope())
            {
                if (currentQbaseFile.createRec(classId, recordId))
                {
                    return SetActiveRecord(classId, recordId);
                }
            }

            return false;
        }

        private bool CreateActiveRecord(uint classId, string recordId)
        {
            using (threadLock.EnterScope())
            {
                return currentQbaseFile.createRec(classId, recordId);
            }
        }

        /// <summary>
        /// Both SetActiveRecord overloads move the file's single cursor; any read or write after
        /// them applies to the record found, and a false result means no matching record.
        /// </summary>
        private bool SetActiveRecord(uint classId, uint recordId)
        {
            using (threadLock.EnterScope())
            {
                return currentQbaseFile.fetchEqualRec(classId, recordId);
            }
        }

        private bool SetActiveRecord(uint classId, string recordId)
        {
            using (threadLock.EnterScope())
            {
                return currentQbaseFile.fetchEqualRec(classId, recordId);
            }
        }

        #endregion

        #region Properties

        /// <summary>
        /// Reads one attribute of a record as the given CLR type; null when the record is missing,
        /// the type is null, or the read fails.
        /// </summary>
        public ProductAttribute GetProperty(uint classId, string id, short attrId, Type type)
        {
            using (threadLock.EnterScope())
            {
                if (!SetActiveRecord(classId, id))
                {
                    return null;
                }

                return GetPropertyFromActiveRecord(attrId, type);
            }
        }

        /// <summary>
        /// Reads attrId from the active record and wraps it in a ProductAttribute named through
        /// eaid.GetMCName. The branch is chosen by the QPD type-category extensions, and a type
        /// that fits none of them throws NotSupportedException.
        /// </summary>
        private ProductAttribute GetPropertyFromActiveRecord(short attrId, Type type)
        {
            if (type == null)
            {
                return null;
            }

            bool success;

            // The attribute object is built before any read, so its value is set even on a failed
            // read; the success check at the end then discards it.
            ProductAttribute prodAttr = new(attrId, eaid.GetMCName(attrId));

            using (threadLock.EnterScope())
            {
                // Unsigned, long and decimal types have no storage of their own: they are read
                // through the short, int or double getters and converted. Example for uint: a
                // stored int of -1 becomes 4294967295 after the cast.
                if (type.IsSimpleTypeInQpd())
                {
                    switch (type.Name)
                    {
                        case "byte":
                        case "Byte":
                            byte byteVal = 0;
                            success = currentQbaseFile.getByte(attrId, ref byteVal);
                            prodAttr.SetValue(byteVal);
                            break;
                        case "short":
                        case "Int16":
                            short shortVal = 0;
                            success = currentQbaseFile.getShort(attrId, ref shortVal);
                            prodAttr.SetValue(shortVal);
                            break;
                        case "int":
                        case "Int32":
                            int intVal = 0;
                            success = currentQbaseFile.getLong(attrId, ref intVal);
                            prodAttr.SetValue(intVal);
                            break;
                        case "long":
                        case "Int64":
                            // Int64 is read through the 32-bit getLong into an int and then
                            // widened to long.
                            int longVal = 0;
                            success = currentQbaseFile.getLong(attrId, ref longVal);
                            prodAttr.SetValue((long)longVal);
                            break;
                        case "ushort":
                        case "UInt16":
                            short ushortVal = 0;
                            success = currentQbaseFile.getShort(attrId, ref ushortVal);
                            prodAttr.SetValue((ushort)ushortVal);
                            break;
                        case "uint":
                        case "UInt32":
                            int uintVal = 0;
                            success = currentQbaseFile.getLong(attrId, ref uintVal);
                            prodAttr.SetValue((uint)uintVal);
                            break;
                        case "ulong":
                        case "UInt64":
                            int ulongVal = 0;
                            success = currentQbaseFile.getLong(attrId, ref ulongVal);
                            prodAttr.SetValue((ulong)ulongVal);
                            break;
                        case "float":
                        case "Single":
                            float floatVal = 0;
                            success = currentQbaseFile.getFloat(attrId, ref floatVal);
                            prodAttr.SetValue(floatVal);
                            break;
                        case "double":
                        case "Double":
                            double doubleVal = 0;
                            success = currentQbaseFile.getDouble(attrId, ref doubleVal);
                            prodAttr.SetValue(doubleVal);
                            break;
                        case "decimal":
                        case "Decimal":
                            // Decimal is read as double and converted, so its precision is that of
                            // the stored double.
                            double decimalVal = 0;
                            success = currentQbaseFile.getDouble(attrId, ref decimalVal);
                            prodAttr.SetValue((decimal)decimalVal);
                            break;
                        case "String":
                        case "string":
                            string stringVal = null;
                            // A string read counts as successful only if the getter both returns
                            // true and fills a non-null string.
                            success = currentQbaseFile.getStr(attrId, ref stringVal) && stringVal != null;
                            prodAttr.SetValue(stringVal);
                            break;
                        default:
                            success = false;
                            break;
                    }
                }
                else if (type.IsArrayInQpd())
                {
                    // Arrays dispatch on the element type from GetElementTypeInQpd; char arrays
                    // are stored as one string and split back into characters.
                    switch (type.GetElementTypeInQpd().Name)
                    {
                        case "char":
                        case "Char":
                            string charString = null;
                            success = currentQbaseFile.getStr(attrId, ref charString) && charString != null;
                            prodAttr.SetValue(charString == null ? null : charString.ToCharArray());
                            break;
                        case "byte":
                        case "Byte":
                            byte[] byteArr = null;
                            success = currentQbaseFile.getByteArray(attrId, ref byteArr) && byteArr != null;
                            prodAttr.SetValue(byteArr);
                            break;
                        case "short":
                        case "Int16":
                            short[] shortArr = null;
                            success = currentQbaseFile.getShortArray(attrId, ref shortArr) && shortArr != null;
                            prodAttr.SetValue(shortArr);
                            break;
                        case "int":
                        case "Int32":
                            int[] intArr = null;
                            success = currentQbaseFile.getLongArray(attrId, ref intArr) && intArr != null;
                            prodAttr.SetValue(intArr);
                            break;
                        case "long":
                        case "Int64":
                            int[] longArr = null;
                            success = currentQbaseFile.getLongArray(attrId, ref longArr) && longArr != null;
                            prodAttr.SetValue(longArr == null ? null : Array.ConvertAll(longArr, iv => (long)iv));
                            break;
                        case "ushort":
                        case "UInt16":
                            short[] ushortArr = null;
                            success = currentQbaseFile.getShortArray(attrId, ref ushortArr) && ushortArr != null;
                            prodAttr.SetValue(ushortArr == null ? null : Array.ConvertAll(ushortArr, iv => (ushort)iv));
                            break;
                        case "uint":
                        case "UInt32":
                            int[] uintArr = null;
                            success = currentQbaseFile.getLongArray(attrId, ref uintArr) && uintArr != null;
                            prodAttr.SetValue(uintArr == null ? null : Array.ConvertAll(uintArr, iv => (uint)iv));
                            break;
                        case "ulong":
                        case "UInt64":
                            int[] ulongArr = null;
                            success = currentQbaseFile.getLongArray(attrId, ref ulongArr) && ulongArr != null;
                            prodAttr.SetValue(ulongArr == null ? null : Array.ConvertAll(ulongArr, ulv => (ulong)ulv));
                            break;
                        case "float":
                        case "Single":
                            float[] floatArr = null;
                            success = currentQbaseFile.getFloatArray(attrId, ref floatArr) && floatArr != null;
                            prodAttr.SetValue(floatArr);
                            break;
                        case "double":
                        case "Double":
                            double[] doubleArr = null;
                            success = currentQbaseFile.getDoubleArray(attrId, ref doubleArr) && doubleArr != null;
                            prodAttr.SetValue(doubleArr);
                            break;
                        case "decimal":
                        case "Decimal":
                            double[] decimalArr = null;
                            success = currentQbaseFile.getDoubleArray(attrId, ref decimalArr) && decimalArr != null;
                            prodAttr.SetValue(decimalArr == null ? null : Array.ConvertAll(decimalArr, dv => (decimal)dv));
                            break;
                        case "String":
                        case "string":
                            string[] stringArr = null;
                            success = currentQbaseFile.getStrArray(attrId, ref stringArr) && stringArr != null;
                            prodAttr.SetValue(stringArr);
                            break;
                        // Any other element type is read as an array of structs through the
                        // complex type eaid reports for the attribute; a null array counts as
                        // failure.
                        default:
                            Type complexType = eaid.TryGetComplexTypeForAttribute(attrId, false);
                            Array arr = currentQbaseFile.getStructArray(attrId, complexType);
                            success = arr != null;
                            prodAttr.SetValue(arr, type);
                            break;
                    }
                }
                else if (type.IsComplexTypeInQpd())
                {
                    // A complex type is read as a struct of exactly the requested type.
                    object obj = currentQbaseFile.getStruct(attrId, type);
                    success = obj != null;
                    prodAttr.SetValue(obj, type);
                }
                else
                {
                    throw new NotSupportedException($"Type {type.Name} is not supported.");
                }
            }

            // Failure turns the result into null, so callers see a missing and an unreadable
            // attribute the same way.
            if (!success)
            {
                prodAttr = null;
            }

            return prodAttr;
        }

        /// <summary>
        /// Fetches the record, writes one attribute and saves; false if the record is missing, the
        /// write fails or saveRec fails, and a failed write skips the save.
        /// </summary>
        public bool SetProperty(uint classId, string id, ProductAttribute prodAttr)
        {
            using (threadLock.EnterScope())
            {
                if (!SetActiveRecord(classId, id))
                {
                    return false;
                }

                if (!SetPropertyToActiveRecord(prodAttr))
                {
                    return false;
                }

                return currentQbaseFile.saveRec();
            }
        }

        /// <summary>
        /// Writes each attribute then saves regardless of individual failures, so successful writes
        /// are kept even when the result is false; the &amp;= still attempts every attribute after
        /// a failure.
        /// </summary>
        public bool SetProperties(uint classID, string id, System.Collections.Generic.List<ProductAttribute> attributes)
        {
            using (threadLock.EnterScope())
            {
                if (!SetActiveRecord(classID, id))
                {
                    return false;
                }

                bool ret = true;
                foreach (ProductAttribute attribute in attributes)
                {
                    ret &= SetPropertyToActiveRecord(attribute);
                }

                ret &= currentQbaseFile.saveRec();

                return ret;
            }
        }

        /// <summary>
        /// Writes one attribute to the active record, the inverse of GetPropertyFromActiveRecord.
        /// Returns false for an attribute without a type; an unsupported type throws
        /// NotSupportedException.
        /// </summary>
        private bool SetPropertyToActiveRecord(ProductAttribute prodAttr)
        {
            if (prodAttr.Type == null)
            {
                return false;
            }

            using (threadLock.EnterScope())
            {
                if (prodAttr.IsSimpleType)
                {
                    switch (prodAttr.Type.Name)
                    {
                        case "byte":
                        case "Byte":
                            return currentQbaseFile.setByte(prodAttr.AttributeID, prodAttr.GetValue<byte>());
                        case "short":
                        case "Int16":
                            return currentQbaseFile.setShort(prodAttr.AttributeID, prodAttr.GetValue<short>());
                        case "int":
                        case "Int32":
                            return currentQbaseFile.setLong(prodAttr.AttributeID, prodAttr.GetValue<int>());
                        case "long":
                        case "Int64":
                            // Long, uint and ulong are stored through the 32-bit setLong after an
                            // unchecked cast to int; GetPropertyFromActiveRecord widens them back
                            // on read.
                            return currentQbaseFile.setLong(prodAttr.AttributeID, (int)prodAttr.GetValue<long>());
                        case "ushort":
                        case "UInt16":
                            // Ushort goes through setShort; example: 65535 is written as short -1
                            // and read back as 65535 by the (ushort) cast on load.
                            return currentQbaseFile.setShort(prodAttr.AttributeID, (short)prodAttr.GetValue<ushort>());
                        case "uint":
                        case "UInt32":
                            return currentQbaseFile.setLong(prodAttr.AttributeID, (int)prodAttr.GetValue<uint>());
                        case "ulong":
                        case "UInt64":
                            return currentQbaseFile.setLong(prodAttr.AttributeID, (int)prodAttr.GetValue<ulong>());
                        case "float":
                        case "Single":
                            return currentQbaseFile.setFloat(prodAttr.AttributeID, prodAttr.GetValue<float>());
                        case "double":
                        case "Double":
                            return currentQbaseFile.setDouble(prodAttr.AttributeID, prodAttr.GetValue<double>());
                        case "decimal":
                        case "Decimal":
                            // Decimal is stored through setDouble, so it comes back as the nearest
                            // double value.
                            return currentQbaseFile.setDouble(prodAttr.AttributeID, (double)prodAttr.GetValue<decimal>());
                        case "string":
                        case "String":
                            return currentQbaseFile.setStr(prodAttr.AttributeID, prodAttr.GetValue<string>());
                        default:
                            throw new NotSupportedException($"Unsupported primitive or value type (attrId={prodAttr.AttributeID} type={prodAttr.Type})");
                    }
                }
                else if (prodAttr.IsArray)
                {
                    switch (prodAttr.ElementType.Name)
                    {
                        case "char":
                        case "Char":
                            // A char array is written as one string, matching how the read side
                            // turns a string back into char[].
                            return currentQbaseFile.setStr(prodAttr.AttributeID, new string(prodAttr.GetValue<char[]>()));
                        case "byte":
                        case "Byte":
                            return currentQbaseFile.setByteArray(prodAttr.AttributeID, prodAttr.GetValue<byte[]>());
                        case "short":
                        case "Int16":
                            return currentQbaseFile.setShortArray(prodAttr.AttributeID, prodAttr.GetValue<short[]>());
                        case "int":
                        case "Int32":
                            return currentQbaseFile.setLongArray(prodAttr.AttributeID, prodAttr.GetValue<int[]>());
                        case "long":
                        case "Int64":
                            return currentQbaseFile.setLongArray(prodAttr.AttributeID, Array.ConvertAll(prodAttr.GetValue<long[]>(), lv => (int)lv));
                        case "UInt16":
                        case "ushort":
                            return currentQbaseFile.setShortArray(prodAttr.AttributeID, Array.ConvertAll(prodAttr.GetValue<ushort[]>(), lv => (short)lv));
                        case "uint":
                        case "UInt32":
                            return currentQbaseFile.setLongArray(prodAttr.AttributeID, Array.ConvertAll(prodAttr.GetValue<uint[]>(), lv => (int)lv));
                        case "ulong":
                        case "UInt64":
                            return currentQbaseFile.setLongArray(prodAttr.AttributeID, Array.ConvertAll(prodAttr.GetValue<ulong[]>(), lv => (int)lv));
                        case "float":
                        case "Single":
                            return currentQbaseFile.setFloatArray(prodAttr.AttributeID, prodAttr.GetValue<float[]>());
                        case "double":
                        case "Double":
                            return currentQbaseFile.setDoubleArray(prodAttr.AttributeID, prodAttr.GetValue<double[]>());
                        case "decimal":
                        case "Decimal":
                            return currentQbaseFile.setDoubleArray(prodAttr.AttributeID, Array.ConvertAll(prodAttr.GetValue<decimal[]>(), lv => (double)lv));
                        case "string":
                        case "String":
                            return currentQbaseFile.setStrArray(prodAttr.AttributeID, prodAttr.GetValue<string[]>());
                        default:
                            // Any other element type is written as a struct array.
                            return currentQbaseFile.setStructArray(prodAttr.AttributeID, prodAttr.GetValue<object[]>());
                    }
                }
                else if (prodAttr.IsComplexType)
                {
                    return currentQbaseFile.setStruct(prodAttr.AttributeID, prodAttr.GetValue<object>());
                }
                else
                {
                    throw new NotSupportedException($"Unsupported type (attrId={prodAttr.AttributeID} type={prodAttr.Type})");
                }
            }
        }

        /// <summary>
        /// Removes several attributes from one record and saves. It stops at the first failed
        /// removal without saving, leaving earlier removals on the active record unsaved, and
        /// returns false.
        /// </summary>
        public bool RemoveProperties(uint classId, string id, System.Collections.Generic.ICollection<short> attrIds)
        {
            using (threadLock.EnterScope())
            {
                if (!SetActiveRecord(classId, id))
                {
                    return false;
                }
                foreach (short attrId in attrIds)
                {
                    if (!RemovePropertyFromActiveRecord(attrId))
                    {
                        return false;
                    }
                }
                return currentQbaseFile.saveRec();
            }
        }

        /// <summary>
        /// Removes one attribute and saves only if the removal counted as successful.
        /// </summary>
        public bool RemoveProperty(uint classId, string id, short attrId)
        {
            using (threadLock.EnterScope())
            {
                if (!SetActiveRecord(classId, id))
                {
                    return false;
                }

                bool ret = RemovePropertyFromActiveRecord(attrId);

                if (ret)
                {
                    ret = currentQbaseFile.saveRec();
                }

                return ret;
            }
        }

        /// <summary>
        /// Removes an attribute from the active record. When removeAttribute returns false, the
        /// result is still true unless the attribute is still listed afterwards, so removing an
        /// attribute the record never had counts as success.
        /// </summary>
        private bool RemovePropertyFromActiveRecord(short attrId)
        {
            using (threadLock.EnterScope())
            {
                bool ret = true;
                if (!currentQbaseFile.removeAttribute(attrId))
                {
                    CQbAttributeIterator iterator = new();
                    // Failing to obtain an iterator makes the result false, since the attribute's
                    // absence cannot be confirmed.
                    ret = currentQbaseFile.getAttributeIterator(ref iterator);

                    if (ret)
                    {
                        int i = 0;
                        short id = 0;
                        // The post-increment moves i to the next index on each pass; the scan
                        // stops when getAttIdAt fails or reports an id of 0 or less.
                        while (iterator.getAttIdAt(i++, ref id) && id > 0)
                        {
                            if (id == attrId)
                            {
                                ret = false;
                                break;
                            }
                        }
                    }
                }

                return ret;
            }
        }

        /// <summary>
        /// Copies one attribute from a source record to a target record, dispatching on the type
        /// category. A class id of 0, an empty id, or a type that fits none of the three categories
        /// returns false. saveRec is not called on this path, so the written value is left on the
        /// target as the active record.
        /// </summary>
        public bool CopyProperty(uint fromClass, string fromID, uint toClass, string toID, short attID, Type type)
        {
            if (fromClass > 0 && !string.IsNullOrEmpty(fromID) && toClass > 0 && !string.IsNullOrEmpty(toID))
            {
                using (threadLock.EnterScope())
                {
                    if (type.IsSimpleTypeInQpd())
                    {
                        return CopyPrimitive(fromClass, fromID, toClass, toID, attID, type);
                    }
                    else if (type.IsArrayInQpd())
                    {
                        return CopyArray(fromClass, fromID, toClass, toID, attID, type);
                    }
                    else if (type.IsComplexTypeInQpd())
                    {
                        return CopyObject(fromClass, fromID, toClass, toID, attID, type);
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// Reads from the source record, then moves the cursor to the target and writes; the
        /// short-circuit chain stops at the first failed step, so the target is not touched when
        /// the read fails. The value keeps its stored form, so signed and unsigned types of the
        /// same width share one case.
        /// </summary>
        private bool CopyPrimitive(uint fromClass, string fromID, uint toClass, string toID, short attID, Type type)
        {
            if (!SetActiveRecord(fromClass, fromID))
            {
                return false;
            }

            // Char has no single-value storage here, so copying it returns false.
            switch (type.Name)
            {
                case "char":
                case "Char":
                    return false;
                case "byte":
                case "Byte":
                    byte byteVal = 0;
                    return currentQbaseFile.getByte(attID, ref byteVal) && SetActiveRecord(toClass, toID) && currentQbaseFile.setByte(attID, byteVal);
                case "short":
                case "Int16":
                case "ushort":
                case "UInt16":
                    short shortVal = 0;
                    return currentQbaseFile.getShort(attID, ref shortVal) && SetActiveRecord(toClass, toID) && currentQbaseFile.setShort(attID, shortVal);
                case "int":
                case "Int32":
                case "uint":
                case "UInt32":
                case "long":
                case "Int64":
                case "ulong":
                case "UInt64":
                    int intVal = 0;
                    return currentQbaseFile.getLong(attID, ref intVal) && SetActiveRecord(toClass, toID) && currentQbaseFile.setLong(attID, intVal);
                case "float":
                case "Single":
                    float floatVal = 0;
                    return currentQbaseFile.getFloat(attID, ref floatVal) && SetActiveRecord(toClass, toID) && currentQbaseFile.setFloat(attID, floatVal);
                case "double":
                case "Double":
                case "Decimal":
                case "decimal":
                    double doubleVal = 0;
                    return currentQbaseFile.getDouble(attID, ref doubleVal) && SetActiveRecord(toClass, toID) && currentQbaseFile.setDouble(attID, doubleVal);
                case "String":
                case "string":
                    string stringVal = null;
                    return currentQbaseFile.getStr(attID, ref stringVal) && stringVal != null && SetActiveRecord(toClass, toID) && currentQbaseFile.setStr(attID, stringVal);
                default:
                    object obj = currentQbaseFile.getStruct(attID, type);
                    return obj != null && SetActiveRecord(toClass, toID) && currentQbaseFile.setStruct(attID, obj);
            }
        }

        /// <summary>
        /// Copies an array attribute using the element type from GetElementType; as in
        /// CopyPrimitive, the values are copied in stored form without any conversion.
        /// </summary>
        private bool CopyArray(uint fromClass, string fromID, uint toClass, string toID, short attID, Type type)
        {
            if (!SetActiveRecord(fromClass, fromID))
            {
                return false;
            }

            type = type.GetElementType();
            string name = type.Name;
            if (string.IsNullOrEmpty(name))
            {
                return false;
            }

            switch (name)
            {
                // A char array is stored as a string, so it is copied through getStr and setStr.
                case "char":
                case "Char":
                    string stringVal = null;
                    return currentQbaseFile.getStr(attID, ref stringVal) && stringVal != null && SetActiveRecord(toClass, toID) && currentQbaseFile.setStr(attID, stringVal);
                case "byte":
                case "Byte":
                    byte[] byteArr = null;
                    return currentQbaseFile.getByteArray(attID, ref byteArr) && byteArr != null && SetActiveRecord(toClass, toID) && currentQbaseFile.setByteArray(attID, byteArr);
                case "short":
                case "Int16":
                case "ushort":
                case "UInt16":
                    short[] shortArr = null;
                    return currentQbaseFile.getShortArray(attID, ref shortArr) && shortArr != null && SetActiveRecord(toClass, toID) && currentQbaseFile.setShortArray(attID, shortArr);
                case "int":
                case "Int32":
                case "uint":
                case "UInt32":
                case "long":
                case "Int64":
                case "ulong":
                case "UInt64":
                    int[] intArr = null;
                    return currentQbaseFile.getLongArray(attID, ref intArr) && intArr != null && SetActiveRecord(toClass, toID) && currentQbaseFile.setLongArray(attID, intArr);
                case "float":
                case "Single":
                    float[] floatArr = null;
                    return currentQbaseFile.getFloatArray(attID, ref floatArr) && floatArr != null && SetActiveRecord(toClass, toID) && currentQbaseFile.setFloatArray(attID, floatArr);
                case "double":
                case "Double":
                case "Decimal":
                case "decimal":
                    double[] doubleArr = null;
                    return currentQbaseFile.getDoubleArray(attID, ref doubleArr) && doubleArr != null && SetActiveRecord(toClass, toID) && currentQbaseFile.setDoubleArray(attID, doubleArr);
                case "String":
                case "string":
                    string[] stringArr = null;
                    return currentQbaseFile.getStrArray(attID, ref stringArr) && stringArr != null && SetActiveRecord(toClass, toID) && currentQbaseFile.setStrArray(attID, stringArr);
                // Any other element type is copied as a struct array read with that element type.
                default:
                    Array arr = currentQbaseFile.getStructArray(attID, type);
                    return arr != null && SetActiveRecord(toClass, toID) && currentQbaseFile.setStructArray(attID, arr);
            }
        }

        /// <summary>
        /// Copies a complex attribute; string types go through getStr and setStr, every other type
        /// through getStruct and setStruct with the given type. False if either record is missing
        /// or the value reads as null.
        /// </summary>
        private bool CopyObject(uint fromClass, string fromID, uint toClass, string toID, short attID, Type type)
        {
            if (!SetActiveRecord(fromClass, fromID))
            {
                return false;
            }

            switch (type.Name)
            {
                case "string":
                case "String":
                    string stringVal = null;
                    if (currentQbaseFile.getStr(attID, ref stringVal) && stringVal != null && SetActiveRecord(toClass, toID))
                    {
                        return currentQbaseFile.setStr(attID, stringVal);
                    }
                    break;
                case "object":
                case "Object":
                default:
                    object obj = currentQbaseFile.getStruct(attID, type);
                    if (obj != null && SetActiveRecord(toClass, toID))
                    {
                        return currentQbaseFile.setStruct(attID, obj);
                    }
                    break;
            }

            return false;
        }

        #endregion

        private string GetVariantId()
        {
            return null;
        }

        /// <summary>
        /// Converts a partClassId to the numeric class id used by the store, through QpdSrv.
        /// </summary>
        public static uint GetClassID(MagiQpdSrv.partClassId pcid)
        {
            return MagiQpdSrv.QpdSrv.pcIdToQpdClassId(pcid);
        }

        /// <summary>
        /// Converts a store class id back to a partClassId, the reverse of GetClassID.
        /// </summary>
        public static partClassId GetPartClassID(uint cid)
        {
            return MagiQpdSrv.QpdSrv.qpdClassIdToPcId(cid);
        }

        /// <summary>
        /// Maps a store datatype to the CLR type FillEntryWithActive registers when ignoreValue is
        /// set. STRUCT, POINTER and WORD throw NotSupportedException, BITFIELD gives null, and an
        /// unknown value throws ArgumentOutOfRangeException.
        /// </summary>
        public static Type GetType(short Key, qbDatatypeId dataType)
        {
            switch (dataType)
            {
                case qbDatatypeId.qbdtSTRUCT:
                    throw new NotSupportedException($"The data type {dataType} is not supported.");
                case qbDatatypeId.qbdtPOINTER:
                    throw new NotSupportedException($"The data type {dataType} is not supported.");
                case qbDatatypeId.qbdtDOUBLE:
                    return typeof(double);
                case qbDatatypeId.qbdtFLOAT:
                    return typeof(float);
                case qbDatatypeId.qbdtWORD:
                    throw new NotSupportedException($"The data type {dataType} is not supported.");
                // LONG maps to the 32-bit int, matching the getLong and setLong accessors used
                // elsewhere in this class.
                case qbDatatypeId.qbdtLONG:
                    return typeof(int);
                case qbDatatypeId.qbdtSHORT:
                    return typeof(short);
                case qbDatatypeId.qbdtBYTE:
                    return typeof(byte);
                case qbDatatypeId.qbdtSTRING:
                    return typeof(string);
                case qbDatatypeId.qbdtBITFIELD:
                    return null;
                default:
                    throw new ArgumentOutOfRangeException(nameof(dataType), dataType, null);
            }
        }

        /// <summary>
        /// Returns the record's attachment in a new MemoryStream the caller owns; if the record
        /// cannot be fetched the stream comes back empty and no error is raised.
        /// </summary>
        public Stream GetAttachment(uint classId, string recordId)
        {
            MemoryStream stream = new();
            if (SetActiveRecord(classId, recordId))
            {
                currentQbaseFile.getAttachment(ref stream);
            }
            return stream;
        }
    }
}
