namespace BelviLix.AutoDesign.ML.Common.Models.RadiatorConnections
{
    /// <summary>
    /// Routing cost factors of a radiator-connection request predicted by ML (carried as the options' MLMeta).
    /// </summary>
    public class RoutingParameters
    {
        public double ObstacleCost { get; set; }

        public double BendCost { get; set; }

        public double PreferWallsCost { get; set; }
    }
}
