/*
 * Routing pattern requested through IRouteOptions; None is the zero default.
 */
namespace BelviLix.AutoDesign.Models.Enums
{
    public enum RouteConfigurationType
    {
        None,
        AutoSpiral,
        AutoSameDirection,
        AutoTwoPipe,
        AutoGrid,
        RowPattern
    }
}
