using System;
using DalneNex.Connect.Common.Data;
using DalneNex.Connect.Common.Enums;
using DalneNex.Connect.Common.Interfaces;
using RenriRix.Data;
using RenriRix.Data.Cloud;

namespace DalneNex.Connect.Common
{
    /// <summary>
    /// Base of the features. A feature announces itself through OnFeatureCreated; each step it ends is raised through
    /// OnFeatureInvoked with the next step, so the driver (the feature hub) starts that one. Without a driver the
    /// steps run one after another here.
    /// </summary>
    public abstract class ConnectFeatureBase : IConnectFeature
    {
        public static event Action<IConnectFeature> OnFeatureCreated;

        public event FeatureInvokedEventHandler OnFeatureInvoked;

        public abstract ConnectFeatureInfo Info { get; set; }

        public virtual bool IsEnabled => Info?.IsEnabled ?? false;

        public virtual bool HideBrowserDuringStartPreOperation => false;

        protected void InvokeOnFeatureCreated() => OnFeatureCreated?.Invoke(this);

        public virtual bool StartPreOperation(params object[] parameters) => true;
        public virtual bool StartOperation(params object[] parameters) => true;
        public virtual bool StartPostOperation(params object[] parameters) => true;

        /// <summary>
        /// Where the operation asks to continue in another feature; null to go on here.
        /// </summary>
        protected virtual OperationSwitchInfo GetSwitchInfo() => null;

        public abstract T GetProductSelection<T>() where T : class;

        /// <summary>
        /// Starts the run with the pre-operation.
        /// </summary>
        protected void InvokeFeature(params object[] parameters) =>
            Invoke(new FeatureInvokeEventArgs(FeatureStep.PreOperation, IsEnabled ? FeatureStatus.Success : FeatureStatus.Fail, parameters));

        public bool TryStartPreOperation(params object[] parameters) => TryStep(() => StartPreOperation(parameters), FeatureStep.Operation, parameters);

        public bool TryStartOperation(params object[] parameters) => TryStep(() => StartOperation(parameters), FeatureStep.PostOperation, parameters);

        public bool TryStartPostOperation(params object[] parameters) => TryStep(() => StartPostOperation(parameters), FeatureStep.End, parameters);

        private bool TryStep(Func<bool> step, FeatureStep next, object[] parameters)
        {
            bool result;
            try
            {
                result = step();
            }
            catch (Exception ex)
            {
                ex.HandleError();
                result = false;
            }

            // An operation that ends in a switch returns false (it selected nothing): the switch goes first.
            var switchInfo = next == FeatureStep.PostOperation ? GetSwitchInfo() : null;
            var status = switchInfo != null ? FeatureStatus.RedirectToFeature : !result ? FeatureStatus.Fail : FeatureStatus.Success;
            Invoke(new FeatureInvokeEventArgs(next, status, parameters)
            {
                IsFinal = next == FeatureStep.End,
                SwitchInfo = switchInfo
            });
            return result;
        }

        private void Invoke(FeatureInvokeEventArgs args)
        {
            if (OnFeatureInvoked != null)
            {
                OnFeatureInvoked(this, args);
                return;
            }

            // No driver: run the next step directly while the steps succeed.
            if (args.Status != FeatureStatus.Success)
                return;
            switch (args.Step)
            {
                case FeatureStep.PreOperation:
                    TryStartPreOperation(args.Parameters);
                    break;
                case FeatureStep.Operation:
                    TryStartOperation(args.Parameters);
                    break;
                case FeatureStep.PostOperation:
                    TryStartPostOperation(args.Parameters);
                    break;
            }
        }
    }
}
