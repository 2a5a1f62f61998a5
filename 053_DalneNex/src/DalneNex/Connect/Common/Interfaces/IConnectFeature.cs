using DalneNex.Connect.Common.Data;

namespace DalneNex.Connect.Common.Interfaces
{
    /// <summary>
    /// A feature that runs in steps (pre-operation, operation, post-operation); each step's end is raised through
    /// OnFeatureInvoked for whoever drives the run.
    /// </summary>
    public interface IConnectFeature
    {
        ConnectFeatureInfo Info { get; set; }
        bool IsEnabled { get; }
        bool HideBrowserDuringStartPreOperation { get; }

        event FeatureInvokedEventHandler OnFeatureInvoked;

        bool TryStartPreOperation(params object[] parameters);
        bool TryStartOperation(params object[] parameters);
        bool TryStartPostOperation(params object[] parameters);

        T GetProductSelection<T>() where T : class;
    }
}
