/*
 * Mutable holder implementing ISearchMethod: a friendly name plus environment options, control
 * definition and routing objective service, each freely settable.
 */
using BelviLix.AutoDesign.Engine.Interfaces.MPC;

namespace BelviLix.AutoDesign.Domain.UFH;

internal class UFHSearchMethod : ISearchMethod
{
    public string FriendlyName { get; set; }
    public IEnvironmentOptions EnvironmentOptions { get; set; }
    public IControlDefinition ControlDefinition { get; set; }
    public IRoutingObjectiveService RoutingObjectiveService { get; set; } 
}
