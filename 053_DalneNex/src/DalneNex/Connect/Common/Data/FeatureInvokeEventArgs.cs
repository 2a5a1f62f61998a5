using System;
using DalneNex.Connect.Common.Enums;
using RenriRix.Data;
using RenriRix.Data.Cloud;

namespace DalneNex.Connect.Common.Data
{
    /// <summary>
    /// A feature asks to run a step: which step, how the step before ended, its parameters, and where to switch to.
    /// </summary>
    public class FeatureInvokeEventArgs : EventArgs
    {
        public FeatureInvokeEventArgs(FeatureStep step, FeatureStatus status, object[] parameters)
        {
            Step = step;
            Status = status;
            Parameters = parameters;
        }

        public FeatureStep Step { get; }
        public FeatureStatus Status { get; }
        public object[] Parameters { get; }

        /// <summary>
        /// The run ends with this step.
        /// </summary>
        public bool IsFinal { get; set; }

        /// <summary>
        /// The feature to continue in, with RedirectToFeature.
        /// </summary>
        public OperationSwitchInfo SwitchInfo { get; set; }

        /// <summary>
        /// The feature a switch came from.
        /// </summary>
        public FeatureData SwitchedFromInfo { get; set; }
    }

    public delegate void FeatureInvokedEventHandler(Interfaces.IConnectFeature sender, FeatureInvokeEventArgs args);
}
