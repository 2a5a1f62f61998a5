// Stand-in for the Autodesk Desktop Connector API: a workspace on this machine. The folder named by DESKTOP_CONNECTOR_WORKSPACE holds one folder per connector drive; files and folders under them are the items. Locks are kept in this process.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace Autodesk.DesktopConnector.API
{
    public class DesktopConnectorService
    {
        static readonly Dictionary<string, string> locks_ = new Dictionary<string, string>(StringComparer.Ordinal);

        static string Root
        {
            get
            {
                var root = Environment.GetEnvironmentVariable("DESKTOP_CONNECTOR_WORKSPACE");
                if (string.IsNullOrEmpty(root) || !Directory.Exists(root))
                    throw new ApiException("Desktop Connector is not running (no workspace).");
                return Path.GetFullPath(root);
            }
        }

        public static IDictionary<string, bool> AreFilesInWorkspace(IEnumerable<string> paths)
        {
            var drives = new DesktopConnectorService().GetDrives().ToList();
            return paths.Distinct().ToDictionary(p => p, p => FindDrive(drives, p) != null);
        }

        public IEnumerable<Drive> GetDrives()
        {
            return Directory.GetDirectories(Root).OrderBy(d => d, StringComparer.Ordinal).Select(d => new Drive
            {
                Id = DriveGuid(Path.GetFileName(d)),
                Name = Path.GetFileName(d),
                WorkspacePath = d
            }).ToList();
        }

        public IEnumerable<WorkspacePathToItemResult> GetItemsByWorkspacePaths(IEnumerable<string> paths)
        {
            var drives = GetDrives().ToList();
            return paths.Select(p =>
            {
                var item = ToItem(drives, p);
                return new WorkspacePathToItemResult { WorkspacePath = p, Item = item, Result = item != null ? Result.Success : Result.NotFound };
            }).ToList();
        }

        public IEnumerable<Item> GetFolderContents(ItemId folder)
        {
            var drives = GetDrives().ToList();
            if (!Directory.Exists(folder.Id))
                throw new ApiException("Not a folder: " + folder.Id);
            return Directory.GetFileSystemEntries(folder.Id).Select(p => ToItem(drives, p)).Where(i => i != null).ToList();
        }

        public LockStatusResponse GetLockStatus(IEnumerable<ItemId> itemIds)
        {
            lock (locks_)
                return new LockStatusResponse
                {
                    Status = itemIds.Select(id => new LockStatus
                    {
                        ItemId = id,
                        State = locks_.ContainsKey(id.Id) ? LockState.Locked : LockState.Unlocked,
                        LockedBy = locks_.TryGetValue(id.Id, out var by) ? by : null
                    }).ToList()
                };
        }

        /// <summary>Files offer Lock while unlocked and Unlock while locked by this user.</summary>
        public IEnumerable<Command> GetCommands(CommandContext context)
        {
            var commands = new List<Command>();
            var files = context.Items.Where(i => File.Exists(i.Id)).ToList();
            if (files.Count == 0 || files.Count != context.Items.Count())
                return commands;
            lock (locks_)
            {
                if (files.All(f => !locks_.ContainsKey(f.Id)))
                    commands.Add(new Command("Lock"));
                if (files.All(f => locks_.TryGetValue(f.Id, out var by) && by == Environment.UserName))
                    commands.Add(new Command("Unlock"));
            }
            return commands;
        }

        public CommandResult ExecuteCommand(Command command, CommandContext context)
        {
            if (!GetCommands(context).Any(c => c.Id == command.Id))
                return new CommandResult { IsSuccess = false, Message = "Command not available: " + command.Id };
            lock (locks_)
            {
                foreach (var id in context.Items)
                {
                    if (command.Id == "Lock")
                        locks_[id.Id] = Environment.UserName;
                    else
                        locks_.Remove(id.Id);
                }
            }
            return new CommandResult { IsSuccess = true };
        }

        /// <summary>The workspace is local, so syncing succeeds for every existing item.</summary>
        public CommandResult SyncFiles(IEnumerable<ItemId> itemIds)
        {
            var missing = itemIds.Where(i => !File.Exists(i.Id) && !Directory.Exists(i.Id)).ToList();
            return new CommandResult { IsSuccess = missing.Count == 0, Message = string.Join(";", missing) };
        }

        public PropertyValuesResponse GetProperties(IEnumerable<ItemId> itemIds, IEnumerable<string> propertyDefinitionIds)
        {
            var values = new List<PropertyValue>();
            foreach (var id in itemIds)
            {
                foreach (var def in propertyDefinitionIds)
                {
                    if (def == "LocalState" && (File.Exists(id.Id) || Directory.Exists(id.Id)))
                        values.Add(new PropertyValue { PropertyDefinitionId = def, Value = "Synced", DisplayValue = "Synced" });
                    if (def == "LockedBy")
                        lock (locks_)
                            if (locks_.TryGetValue(id.Id, out var by))
                                values.Add(new PropertyValue { PropertyDefinitionId = def, Value = by, DisplayValue = by });
                }
            }
            return new PropertyValuesResponse { Values = values };
        }

        /// <summary>Accepts new files for a workspace folder; they are uploaded once written and closed.</summary>
        public CommandResult AddFiles(ItemId folder, IEnumerable<string> filePaths)
        {
            var drives = GetDrives().ToList();
            if (!Directory.Exists(folder.Id) || FindDrive(drives, folder.Id) == null)
                throw new ApiException("Not a workspace folder: " + folder.Id);
            var outside = filePaths.Where(p => !string.Equals(Path.GetDirectoryName(Path.GetFullPath(p)), folder.Id, StringComparison.Ordinal)).ToList();
            return new CommandResult { IsSuccess = outside.Count == 0, Message = string.Join(";", outside) };
        }

        public Item GetOrCreateFolder(ItemId parentFolder, string relativePath)
        {
            if (!Directory.Exists(parentFolder.Id))
                throw new ApiException("Not a folder: " + parentFolder.Id);
            var path = Path.Combine(parentFolder.Id, relativePath);
            Directory.CreateDirectory(path);
            return ToItem(GetDrives().ToList(), path);
        }

        /// <summary>The workspace is local: a closed file is already in place, nothing is left to upload.</summary>
        public void FileClosedWithinRunningProcess(int processId, string filePath)
        {
            if (!File.Exists(filePath))
                throw new ApiException("No such file: " + filePath);
        }

        static Drive FindDrive(IEnumerable<Drive> drives, string path)
        {
            var full = Path.GetFullPath(path);
            return drives.FirstOrDefault(d => full == d.WorkspacePath || full.StartsWith(d.WorkspacePath + Path.DirectorySeparatorChar, StringComparison.Ordinal));
        }

        static Item ToItem(IEnumerable<Drive> drives, string path)
        {
            if (string.IsNullOrEmpty(path))
                return null;
            var drive = FindDrive(drives, path);
            var full = Path.GetFullPath(path);
            bool isFolder = Directory.Exists(full);
            if (drive == null || (!isFolder && !File.Exists(full)))
                return null;
            return new Item
            {
                Id = new ItemId(full),
                DriveId = drive.Id,
                WorkspacePath = full,
                RelativePath = Path.GetRelativePath(drive.WorkspacePath, full),
                IsFolder = isFolder,
                LastModifiedDate = isFolder ? Directory.GetLastWriteTime(full) : File.GetLastWriteTime(full)
            };
        }

        static Guid DriveGuid(string name)
        {
            var bytes = new byte[16];
            var hash = System.Security.Cryptography.MD5.HashData(System.Text.Encoding.UTF8.GetBytes(name));
            Array.Copy(hash, bytes, 16);
            return new Guid(bytes);
        }
    }
}
