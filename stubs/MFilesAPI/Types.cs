// Stand-in for the M-Files client API (MFilesAPI): enums and value objects of the members AlbeTor calls.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace MFilesAPI
{
    public enum MFBuiltInPropertyDef { MFBuiltInPropertyDefNameOrTitle = 0, MFBuiltInPropertyDefClass = 100, MFBuiltInPropertyDefParentFolder = 94 }
    public enum MFBuiltInValueList { MFBuiltInValueListTraditionalFolders = 97 }
    public enum MFConditionType { MFConditionEqual = 1 }
    public enum MFDataType { MFDatatypeText = 1, MFDatatypeBoolean = 8, MFDatatypeLookup = 9 }
    public enum MFLatestSpecificBehavior { MFLatestSpecificBehaviorNormal = 1 }
    public enum MFParentChildBehavior { MFParentChildBehaviorNone = 0 }
    public enum MFSearchFlags { MFSearchFlagNone = 0 }
    public enum MFStatusType { MFStatusTypeDeleted = 5 }

    public class ObjID { public int Type { get; set; } public int ID { get; set; } }
    public class ObjVer { public ObjID ObjID { get; set; } public int Version { get; set; } }
    public class ObjType { public int ID { get; set; } }

    public class TypedValue
    {
        public MFDataType DataType { get; private set; }
        public object Value { get; private set; }
        public void SetValue(MFDataType dataType, object value) { DataType = dataType; Value = value; }
    }
    public class TypedValueClass : TypedValue { }

    public class PropertyValueClass
    {
        public int PropertyDef { get; set; }
        public TypedValue TypedValue { get; } = new TypedValueClass();
    }

    public class PropertyValuesClass : IEnumerable<PropertyValueClass>
    {
        readonly List<PropertyValueClass> items_ = new List<PropertyValueClass>();
        public int Count => items_.Count;
        public void Add(int index, PropertyValueClass value) { if (index < 0) items_.Add(value); else items_.Insert(index, value); }
        public PropertyValueClass SearchForProperty(int propertyDef) => items_.FirstOrDefault(p => p.PropertyDef == propertyDef);
        public IEnumerator<PropertyValueClass> GetEnumerator() => items_.GetEnumerator();
        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }

    public class SourceObjectFile
    {
        public string SourceFilePath { get; set; }
        public string Title { get; set; }
        public string Extension { get; set; }
    }
    public class SourceObjectFileClass : SourceObjectFile { }

    public class SourceObjectFiles : IEnumerable<SourceObjectFile>
    {
        readonly List<SourceObjectFile> items_ = new List<SourceObjectFile>();
        public int Count => items_.Count;
        public void Add(int index, SourceObjectFile file) { if (index < 0) items_.Add(file); else items_.Insert(index, file); }
        public IEnumerator<SourceObjectFile> GetEnumerator() => items_.GetEnumerator();
        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }
    public class SourceObjectFilesClass : SourceObjectFiles { }

    public class Expression
    {
        public int PropertyDef { get; private set; } = -1;
        public MFStatusType? StatusType { get; private set; }
        /// <summary>
        /// behavior and dataFunctionCall are accepted and dropped here, whereas M-Files applies
        /// both to the expression.
        /// </summary>
        public void SetPropertyValueExpression(int propertyDef, MFParentChildBehavior behavior, object dataFunctionCall) { PropertyDef = propertyDef; StatusType = null; }
        public void SetStatusValueExpression(MFStatusType statusType, object dataFunctionCall) { StatusType = statusType; PropertyDef = -1; }
    }
    public class ExpressionClass : Expression { }

    public class SearchCondition
    {
        public MFConditionType ConditionType { get; set; }
        public Expression Expression { get; private set; }
        public TypedValue TypedValue { get; private set; }
        public void Set(Expression expression, MFConditionType conditionType, TypedValue typedValue) { Expression = expression; ConditionType = conditionType; TypedValue = typedValue; }
    }
    public class SearchConditionClass : SearchCondition { }

    public class SearchConditions : IEnumerable<SearchCondition>
    {
        readonly List<SearchCondition> items_ = new List<SearchCondition>();
        public int Count => items_.Count;
        public void Add(int index, SearchCondition condition) { if (index < 0 || index >= items_.Count) items_.Add(condition); else items_.Insert(index, condition); }
        public IEnumerator<SearchCondition> GetEnumerator() => items_.GetEnumerator();
        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }
    public class SearchConditionsClass : SearchConditions { }

    public class ValueListItem
    {
        public int ID { get; set; }
        public string Name { get; set; }
        public bool HasParent { get; set; }
        public int ParentID { get; set; }
    }
    public class ValueListItemClass : ValueListItem { }

    public class ValueListItems : IEnumerable<ValueListItem>
    {
        readonly List<ValueListItem> items_;
        internal ValueListItems(IEnumerable<ValueListItem> items) { items_ = items.ToList(); }
        public int Count => items_.Count;
        public IEnumerator<ValueListItem> GetEnumerator() => items_.GetEnumerator();
        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }

    public class ObjectFile
    {
        internal string Name;
        internal string DiskPath;
        public int ID { get; internal set; }
        public string GetNameForFileSystem() => Name;
        public DateTime LastWriteTimeUtc => System.IO.File.GetLastWriteTimeUtc(DiskPath);
    }

    public class ObjectFiles : IEnumerable<ObjectFile>
    {
        readonly List<ObjectFile> items_;
        internal ObjectFiles(IEnumerable<ObjectFile> items) { items_ = items.ToList(); }
        public int Count => items_.Count;
        public ObjectFile GetObjectFileByNameForFileSystem(string name)
        {
            var file = items_.FirstOrDefault(f => string.Equals(f.Name, name, StringComparison.OrdinalIgnoreCase));
            return file ?? throw new InvalidOperationException("Not found: " + name);
        }
        public IEnumerator<ObjectFile> GetEnumerator() => items_.GetEnumerator();
        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }

    public class ObjectVersion
    {
        public ObjVer ObjVer { get; internal set; }
        public ObjectFiles Files { get; internal set; }
        public bool SingleFile => Files.Count == 1;
        public bool ObjectCheckedOut => !string.IsNullOrEmpty(CheckedOutToUserName);
        /// <summary>
        /// Only the user name is compared, not the computer, unlike M-Files, where the check-out
        /// must also be on this computer.
        /// </summary>
        public bool ObjectCheckedOutToThisUserOnThisComputer => CheckedOutToUserName == Environment.UserName;
        public string CheckedOutToUserName { get; internal set; }
        public DateTime LastModifiedUtc { get; internal set; }
        internal string Title;
        /// <summary>
        /// includeId is ignored, so the name never carries the object ID, whereas M-Files adds the
        /// ID to the name when it is true.
        /// </summary>
        public string GetNameForFileSystem(bool includeId) => SingleFile ? Files.First().Name : Title;
    }

    public class ObjectVersionAndProperties
    {
        public Vault Vault { get; internal set; }
        public ObjectVersion VersionData { get; internal set; }
    }

    public class ObjectSearchResults : IEnumerable
    {
        readonly List<ObjectVersion> items_;
        internal ObjectSearchResults(IEnumerable<ObjectVersion> items) { items_ = items.ToList(); }
        public int Count => items_.Count;
        public IEnumerator GetEnumerator() => items_.GetEnumerator();
    }
}
