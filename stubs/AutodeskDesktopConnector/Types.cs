// Stand-in for the Autodesk Desktop Connector API: data types of the members AlbeTor calls.
using System;
using System.Collections.Generic;

namespace Autodesk.DesktopConnector.API
{
    public class ApiException : Exception
    {
        public ApiException(string message) : base(message) { }
    }

    public enum LockState { Unlocked, Locked }

    public enum Result { Success, NotFound }

    /// <summary>Identifies an item by its full workspace path.</summary>
    public class ItemId
    {
        public ItemId(string id) { Id = id; }
        public string Id { get; }
        public override bool Equals(object obj) => obj is ItemId other && string.Equals(Id, other.Id, StringComparison.Ordinal);
        public override int GetHashCode() => Id.GetHashCode();
        public override string ToString() => Id;
    }

    public class Drive
    {
        public Guid Id { get; set; }
        public string Name { get; set; }
        public string WorkspacePath { get; set; }
    }

    public class Item
    {
        public ItemId Id { get; set; }
        public Guid DriveId { get; set; }
        public string WorkspacePath { get; set; }
        public string RelativePath { get; set; }
        public bool IsFolder { get; set; }
        public DateTime LastModifiedDate { get; set; }
    }

    public class WorkspacePathToItemResult
    {
        public string WorkspacePath { get; set; }
        public Result Result { get; set; }
        public Item Item { get; set; }
    }

    public class LockStatus
    {
        public ItemId ItemId { get; set; }
        public LockState State { get; set; }
        public string LockedBy { get; set; }
    }

    public class LockStatusResponse
    {
        public IEnumerable<LockStatus> Status { get; set; }
    }

    public class Command
    {
        public Command(string id) { Id = id; }
        public string Id { get; }
    }

    public class CommandContext
    {
        public CommandContext(ItemId parentFolder, IEnumerable<ItemId> items)
        {
            ParentFolder = parentFolder;
            Items = items;
        }
        public ItemId ParentFolder { get; }
        public IEnumerable<ItemId> Items { get; }
    }

    public class CommandResult
    {
        public bool IsSuccess { get; set; }
        public string Message { get; set; }
    }

    public class PropertyValue
    {
        public string PropertyDefinitionId { get; set; }
        public object Value { get; set; }
        public object DisplayValue { get; set; }
    }

    public class PropertyValuesResponse
    {
        public IEnumerable<PropertyValue> Values { get; set; }
    }
}
