using RadiatorConnections.BL.Models;
using RadiatorConnections.BL.Models.Results;
using RadiatorConnections.UI.Models;
using SyveRia.Models;
using System.Collections.Generic;
using System.Windows.Media.Media3D;
using MathNet.Spatial.Euclidean;
using SpatialPoint3D = MathNet.Spatial.Euclidean.Point3D;

namespace RadiatorConnections.UI.Interfaces
{
	/// <summary>
	/// Builds the WPF 3D models of a radiator-connection routing: routes, radiators, rooms, obstacles, start point,
	/// guide lines, view utilities and the cost heatmap.
	/// </summary>
	public interface IWpf3DModelBuilder
	{
		Model3D CreateMainRouteModel(List<SpatialPoint3D> supplyMainRoute, List<SpatialPoint3D> returnMainRoute, double mainPipeSize);
		Model3D CreateBranchRouteModel(List<SingleRadiatorConnectionRouteResult> branchRoutes, double pipeSize);
		Model3D CreateRadiatorRouteModel(List<Radiator> radiators, List<SingleRadiatorConnectionRouteResult> connectionRoutes);
		Model3D CreateRadiatorsModel(List<Radiator> radiators, AutoRouterSpace space);
		Model3DGroup CreateRoomsModel(AutoRouterSpace space);
		Model3DGroup CreateObstacleModel(IEnumerable<Obstacle> obstacles);
		Model3D CreateStartPointModel(SpatialPoint3D startPoint);
		Model3DGroup CreateGuideLinesModel(List<Line2D> guideLines, double height);
		Model3DGroup CreateUtilities(ViewUtilsParameter parameter);
		Model3D CreateHeatmap(HeatmapParameter parameter);
	}
}
