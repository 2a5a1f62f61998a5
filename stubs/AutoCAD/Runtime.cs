// Stand-in for Autodesk.AutoCAD.Runtime (AutoCAD cannot be had): extension and command attributes, the AutoCAD exception.
using System;

namespace Autodesk.AutoCAD.Runtime
{
    /// <summary>
    /// Implemented by a plug-in's entry class; the host calls Initialize after loading and Terminate on exit.
    /// </summary>
    public interface IExtensionApplication
    {
        void Initialize();
        void Terminate();
    }

    [AttributeUsage(AttributeTargets.Assembly, AllowMultiple = true)]
    public sealed class ExtensionApplicationAttribute : Attribute
    {
        public ExtensionApplicationAttribute(Type type) { Type = type; }
        public Type Type { get; }
    }

    [AttributeUsage(AttributeTargets.Assembly, AllowMultiple = true)]
    public sealed class CommandClassAttribute : Attribute
    {
        public CommandClassAttribute(Type type) { Type = type; }
        public Type Type { get; }
    }

    [Flags]
    public enum CommandFlags
    {
        Modal = 0, Transparent = 1, UsePickSet = 2, Redraw = 4, NoPerspective = 8, NoMultiple = 16, NoTileMode = 32,
        NoPaperSpace = 64, NoOem = 256, Undefined = 512, InProgress = 1024, Defun = 2048, NoNewStack = 65536,
        NoInternalLock = 131072, DocReadLock = 524288, DocExclusiveLock = 1048576, Session = 2097152, Interruptible = 4194304,
        NoHistory = 8388608, NoUndoMarker = 16777216, NoBlockEditor = 33554432, NoActionRecording = 67108864, ActionMacro = 134217728,
    }

    /// <summary>
    /// Registers the marked method as a command under GlobalName.
    /// </summary>
    [AttributeUsage(AttributeTargets.Method, AllowMultiple = true)]
    public sealed class CommandMethodAttribute : Attribute
    {
        public CommandMethodAttribute(string globalName) : this(null, globalName, null, CommandFlags.Modal) { }
        public CommandMethodAttribute(string globalName, CommandFlags flags) : this(null, globalName, null, flags) { }
        public CommandMethodAttribute(string groupName, string globalName, CommandFlags flags) : this(groupName, globalName, null, flags) { }
        public CommandMethodAttribute(string groupName, string globalName, string localizedNameId, CommandFlags flags)
        {
            GroupName = groupName; GlobalName = globalName; LocalizedNameId = localizedNameId; Flags = flags;
        }
        public string GroupName { get; }
        public string GlobalName { get; }
        public string LocalizedNameId { get; }
        public CommandFlags Flags { get; }
        public string HelpTopic { get; set; }
    }

    public enum ErrorStatus
    {
        OK = 0, NotImplementedYet = 3, InvalidInput = 5, KeyNotFound = 52, NullObjectId = 54, WasErased = 84,
        NotOpenForWrite = 82, DuplicateKey = 64, NonInvertibleMatrix = 10, UserBreak = 0x4c, InvalidDxfCode = 0x32,
    }

    public class Exception : System.Exception
    {
        public Exception() : this(ErrorStatus.NotImplementedYet) { }
        public Exception(ErrorStatus errorStatus) : base(errorStatus.ToString()) { ErrorStatus = errorStatus; }
        public Exception(ErrorStatus errorStatus, string message) : base(message) { ErrorStatus = errorStatus; }
        public ErrorStatus ErrorStatus { get; }
    }

    public abstract class DisposableWrapper : IDisposable
    {
        public bool IsDisposed { get; private set; }
        public void Dispose() { if (!IsDisposed) { IsDisposed = true; DeleteUnmanagedObject(); } }
        protected virtual void DeleteUnmanagedObject() { }
    }

    public abstract class RXObject : DisposableWrapper
    {
    }

    public static class SystemObjects
    {
        public static DynamicLinker DynamicLinker { get; } = new DynamicLinker();
    }

    public class DynamicLinker
    {
        /// <summary>
        /// Locale id of the installed product (1033 = English).
        /// </summary>
        public int ProductLcid { get; set; } = 1033;

        /// <summary>
        /// Loads a module: a .NET assembly is loaded like NETLOAD does (its extension applications initialized, its
        /// commands registered); other files are recorded as loaded.
        /// </summary>
        public void LoadModule(string fileName, bool printErrors, bool loadDependencies)
        {
            try
            {
                // A file that is not a .dll is only recorded as loaded and nothing is loaded,
                // unlike AutoCAD, where LoadModule loads an ObjectARX module.
                if (System.IO.Path.GetExtension(fileName).Equals(".dll", StringComparison.OrdinalIgnoreCase))
                    AutoCADStandIn.Host.LoadPlugin(fileName);
                else
                    AutoCADStandIn.Host.Record("module loaded " + fileName);
            }
            catch (System.Exception e)
            {
                if (printErrors) AutoCADStandIn.Host.Record($"Cannot load {fileName}: {e.Message}");
                throw;
            }
        }
    }
}
