using System;
using System.Linq;
using System.Reflection;
using Autodesk.AutoCAD.Runtime;
using DalneNex.Connect.Common;
using RenriRix.Data.Cloud;

namespace DalneNex.Connect.AutoCAD.Commands
{
    /// <summary>
    /// Base of the plug-in's commands. AutoCAD runs the [CommandMethod] Execute of a command object; Execute starts the
    /// feature run, whose steps (pre-operation, operation, post-operation) the feature hub starts one after another.
    /// By default the pre-operation initializes the product selection and the other steps do nothing.
    /// </summary>
    public abstract partial class CommandBase : ConnectFeatureBase
    {
        /// <summary>
        /// The command's product selection; each command creates it in its constructor.
        /// </summary>
        protected ProductSelection productSelection;

        /// <summary>
        /// The name the command is typed with.
        /// </summary>
        public abstract string CommandsName { get; }

        /// <summary>
        /// Name of the module the command belongs to.
        /// </summary>
        protected abstract string AppName { get; }

        /// <summary>
        /// The command name of the [CommandMethod] in the command class.
        /// </summary>
        public static string GetCommandName(Type commandType) =>
            commandType.GetMethods(BindingFlags.Public | BindingFlags.Instance | BindingFlags.Static)
                .SelectMany(m => m.GetCustomAttributes<CommandMethodAttribute>())
                .Select(a => a.GlobalName)
                .FirstOrDefault();

        public virtual void Execute()
        {
            InvokeFeature();
        }

        public override bool StartPreOperation(params object[] parameters)
        {
            return productSelection.Initialize(parameters);
        }

        public override T GetProductSelection<T>() => productSelection as T;

        protected override OperationSwitchInfo GetSwitchInfo() => productSelection?.SwitchInfo;
    }
}
