/*
 * Bundles what a task's search uses: display name, environment options with the state dimension,
 * the control shape and the routing objective.
 */
namespace BelviLix.AutoDesign.Engine.Interfaces.Domain.MPC
{
    /// <summary>
    /// How a task is searched.
    /// </summary>
    public interface ISearchMethod
    {
        string FriendlyName { get; }
        IEnvironmentOptions EnvironmentOptions { get; }
        IControlDefinition ControlDefinition { get; }
        IRoutingObjectiveService RoutingObjectiveService { get; }
    }
}
