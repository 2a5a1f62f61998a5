/*
 * Holds the settings that describe one search method: a display name, environment options, a
 * control definition and a routing objective service, all of which can be set freely.
 */
using BelviLix.AutoDesign.Engine.Interfaces.Domain.MPC;

namespace BelviLix.AutoDesign.Domain.UFH.Models
{
    internal class UFHSearchMethod : ISearchMethod
    {
        public string FriendlyName { get; set; }
        public IEnvironmentOptions EnvironmentOptions { get; set; }
        public IControlDefinition ControlDefinition { get; set; }
        public IRoutingObjectiveService RoutingObjectiveService { get; set; }
    }
}
