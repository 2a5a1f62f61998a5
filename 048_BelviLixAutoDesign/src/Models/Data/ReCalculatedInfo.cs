/*
 * Holds route-related scores as plain settable properties with no logic of its own; nothing links
 * or checks the values.
 */
namespace BelviLix.AutoDesign.Models.Data;

public class ReCalculatedInfo {
    /// <summary>
    /// The first two scores are integers and the rest doubles; every one stays zero until assigned.
    /// </summary>
    public int RouteCrossingInMainScore { get; set; }
    public int ObstacleCollisionScore { get; set; }
    public double WallPenetrationScore { get; set; }
    public double InsideWallScore { get; set; }

    public double CloseToWallScore { get; set; }
    public double CloseToBoundingWallScore { get; set; }
    public double ZigZagInRouteScore { get; set; }
    public double BendsInMainScore { get; set; }
    public double BranchLengthScore { get; set; }
}
