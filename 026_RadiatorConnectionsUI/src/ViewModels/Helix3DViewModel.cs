/*
 * Turns room, obstacle, radiator and route data into WPF Model3D objects that the 3D view binds
 * to, and maps cursor rays onto the floor grid. ConstructModels(parameters, results) stores the
 * parameters in _parameters. The cursor, guide line, ordering and area members all read that
 * field. After RequireZoom, the next parameter build calls the zoom callback once. The results
 * overload rebuilds only the route models and status values, and can build a cost heatmap from a
 * freshly built routing grid. Values shared with other views are read and written through Shared.
 */
using MathNet.Numerics.LinearAlgebra.Factorization;
using SyveRia.Coordinates;
using SyveRia.Enums;
using SyveRia.Extensions;
using SyveRia.Interfaces;
using SyveRia.Interfaces.Factories;
using SyveRia.Models;
using SyveRia.Models.Geometry;
using SyveRia.Planner;
using RadiatorConnections.BL.Enums;
using RadiatorConnections.BL.Interfaces.Internal;
using RadiatorConnections.BL.Models;
using RadiatorConnections.BL.Models.Internal.Parameters;
using RadiatorConnections.BL.Models.Internal.Results;
using RadiatorConnections.BL.Models.Results;
using RadiatorConnections.UI.Enums;
using RadiatorConnections.UI.Interfaces;
using RadiatorConnections.UI.Models;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Media.Media3D;
using HelixToolkit.Wpf;
using MathNet.Spatial.Euclidean;
using RadiatorConnections.UI.Installers;
using Point3D = MathNet.Spatial.Euclidean.Point3D;

namespace RadiatorConnections.UI.ViewModels
{
	public class Helix3DViewModel : ViewModelBase
	{
		public System.Windows.Media.Media3D.Point3D CameraStartPosition { get; set; } = new System.Windows.Media.Media3D.Point3D(0, -8000, 15000);
		/// <summary>
		/// Look direction (0, 0.3, -0.7) points down towards the floor while leaning towards +Y,
		/// and the up direction is set at right angles to it.
		/// </summary>
		public System.Windows.Media.Media3D.Vector3D CameraStartLookDirection { get; set; } = new System.Windows.Media.Media3D.Vector3D(0, 0.3, -0.7);
		public System.Windows.Media.Media3D.Vector3D CameraStartUpDirection { get; set; } = new System.Windows.Media.Media3D.Vector3D(0, 0.7, 0.3);

		/// <summary>
		/// Cursor position cube size
		/// </summary>
		public double ViewCubeSide { get; } = 100;

		/// <summary>
		/// Resolved from the container in the constructor; every Model3D exposed here is produced
		/// by this builder.
		/// </summary>
		private readonly IWpf3DModelBuilder _modelBuilder;

		/// <summary>
		/// Has the camera been zoomed to the main objects in the view
		/// </summary>
		private bool _zoomDone = false;

		/// <summary>
		/// Last parameters given to ConstructModels, and null before the first call. The guide line
		/// setter and AddRadiatorNearPointToOrdering write into the Options reached from it.
		/// </summary>
		private RadiatorConnectionsRouteViewerParameters _parameters;
		private Model3D _spaceModel;
		private Model3DGroup _viewUtilsModel;
		private Model3D _heatmapModel;
		private Model3D _mainRouteModel;
		private Model3D _branchRouteModel;
		private Model3D _routeModel;
		private Model3D _guidelinesModel;
		private Model3D _terminalModel;
		private Model3D _obstacleModel;
		private Model3D _startPointModel;
		/// <summary>
		/// Raw point list whose consecutive pairs become guide line segments.
		/// </summary>
		private List<Point2D> _mainRouteGuideLine;

		public delegate void ZoomRequired();

		/// <summary>
		/// Called from ConstructModels once for each RequireZoom cycle; the constructor adds the
		/// delegate it is given with +=.
		/// </summary>
		public ZoomRequired ZoomRequiredCb { get; set; }

		public Helix3DViewModel(SharedValuesViewModel shared, ZoomRequired zoomRequired) : base(shared)
		{
			ZoomRequiredCb += zoomRequired;
			_modelBuilder = Module.Container.Resolve<IWpf3DModelBuilder>();
		}

		/// <summary>
		/// Margin for label
		/// </summary>
		public Thickness CoordinateLabelMargin => new Thickness(0, 0, ViewCubeSide, 0);

		public string LabelViewCube3DUp => Properties.Resources.ViewCube3DUp;
		public string LabelViewCube3DDown => Properties.Resources.ViewCube3DDown;
		public string LabelViewCube3DFront => Properties.Resources.ViewCube3DFront;
		public string LabelViewCube3DBack => Properties.Resources.ViewCube3DBack;
		public string LabelViewCube3DLeft => Properties.Resources.ViewCube3DLeft;
		public string LabelViewCube3DRight => Properties.Resources.ViewCube3DRight;

		public Model3D SpaceModel { get => _spaceModel; set { _spaceModel = value; OnPropertyChanged(); } }

		public Model3DGroup ViewUtilsModel { get => _viewUtilsModel; set { _viewUtilsModel = value; OnPropertyChanged(); } }
		public Model3D HeatmapModel { get => _heatmapModel; set { _heatmapModel = value; OnPropertyChanged(); } }

		public Model3D MainRouteModel { get => _mainRouteModel; set { _mainRouteModel = value; OnPropertyChanged(); } }

		public Model3D BranchRouteModel { get => _branchRouteModel; set { _branchRouteModel = value; OnPropertyChanged(); } }

		public Model3D RouteModel { get => _routeModel; set { _routeModel = value; OnPropertyChanged(); } }
		public Model3D GuideLinesModel { get => _guidelinesModel; set { _guidelinesModel = value; OnPropertyChanged(); } }

		public Model3D TerminalModel { get => _terminalModel; set { _terminalModel = value; OnPropertyChanged(); } }

		public Model3D ObstacleModel { get => _obstacleModel; set { _obstacleModel = value; OnPropertyChanged(); } }

		public Model3D StartPointModel { get => _startPointModel; set { _startPointModel = value; OnPropertyChanged(); } }

		/// <summary>
		/// Forwards directly to Shared, so the value is shared with other views; no change
		/// notification is raised here.
		/// </summary>
		public Point2D StartPoint2D
		{
			get { return Shared.StartPoint2D; }
			set { Shared.StartPoint2D = value; }
		}

		public List<Point2D> MainRouteGuideLine
		{ get => _mainRouteGuideLine; set
			{
				// The setter replaces Options.GuideLines each time, then rebuilds only the guide
				// line model. It does not raise a property change itself.
				_mainRouteGuideLine = value;
				var parameters = _parameters;
				parameters.Parameters.Options.GuideLines = new List<Line2D>();
				if (value?.Count > 1)
				{
					// Points are taken in pairs: [a, b, c, d, e] yields segments a-b and c-d, and
					// the unpaired e is dropped. Null or a single point leaves an empty guide line
					// list.
					for (int i = 0; i < value.Count; i += 2)
					{
						if (i + 1 < value.Count)
						{
							parameters.Parameters.Options.GuideLines.Add(new Line2D(value[i], value[i + 1]));
						}
					}
				}
				ConstructGuideLinesModels(parameters);
			}
		}

		/// <summary>
		/// Adds the radiator ID closest to the given point to the radiator ordering list
		/// </summary>
		/// <param name="point"></param>
		/// <returns>True if all ordered</returns>
		public bool AddRadiatorNearPointToOrdering(Point2D point)
		{
			// Ordering is built one click at a time. Each call adds the nearest radiator not yet
			// in the list, and the list is created on first use.
			var parameters = _parameters;
			parameters.Parameters.Options.FixedRadiatorOrdering = parameters.Parameters.Options.FixedRadiatorOrdering ?? new List<Guid>();
			// Distance is measured in the XY plane from each radiator centre and lands in Item2.
			// For example, with centres at (0,0) and (300,400) and a click at (0,0), the distances
			// are 0 and 500, so the first radiator is taken unless it is already ordered.
			var closest = parameters.Parameters.Radiators
				.Select(radiator => (radiator.Id, point.DistanceTo(new Point2D(radiator.CenterPosition.X, radiator.CenterPosition.Y)), radiator.UserCode))
				.Where(radiatorInfo => !parameters.Parameters.Options.FixedRadiatorOrdering.Contains(radiatorInfo.Id))
				.OrderBy(radiatorInfo => radiatorInfo.Item2)
				.Take(1)
				.ToList();
			// No unordered radiator is left, including when there are no radiators at all, so true
			// signals that ordering is complete and nothing is added.
			if (closest.Count == 0)
			{
				return true;
			}
			parameters.Parameters.Options.FixedRadiatorOrdering.Add(closest.First().Id);
			// The description lists user codes in click order, joined by commas, with "?" for an
			// id that no longer matches a radiator.
			Shared.RadiatorOrderDescription = parameters.Parameters.Options.FixedRadiatorOrdering.Any()
				? string.Join(",", parameters.Parameters.Options.FixedRadiatorOrdering.Select(radiatorId => parameters.Parameters.Radiators.FirstOrDefault(r => r.Id.Equals(radiatorId))?.UserCode ?? "?"))
				: "No ordering";
			return false;
		}

		/// <summary>
		/// Label texts
		/// </summary>
		public string CoordinateLabel => Shared.CoordinateLabel;

		/// <summary>
		/// Updates coordinates based on cursor position, and updates models for valve etc
		/// </summary>
		/// <param name="cursorRay">Cursor position ray</param>
		public void UpdateCursor(HelixToolkit.Wpf.Ray3D cursorRay)
		{
			// Returns without a change until ConstructModels has supplied parameters.
			if (Shared == null || _parameters == null) { return; }

			// The ray is intersected with the floor plane z = 0. A ray that misses the plane
			// leaves the cursor values unchanged.
			if (cursorRay.PlaneIntersection(new System.Windows.Media.Media3D.Point3D(0, 0, 0), new System.Windows.Media.Media3D.Vector3D(0, 0, 1), out var newPoint))
			{
				var point = new Point3D(newPoint.X, newPoint.Y, newPoint.Z);
				// The rounding to two decimals applies only to the shown position; the cell index
				// below uses the unrounded point.
				Shared.CursorRealPosition = new Point3D(Math.Round(point.X, 2), Math.Round(point.Y, 2), Math.Round(point.Z, 2));
				// The cell index comes from truncation: with the left bottom at X = 0 and a grid
				// length of 100, X = 250 gives index 2. Points less than one cell before the
				// origin also truncate to 0.
				var ind = new Int2((int)((point.X - _parameters.Parameters.Space.LeftBottomPoint.X) / Shared.GridLength), (int)((point.Y - _parameters.Parameters.Space.LeftBottomPoint.Y) / Shared.GridLength));
				Shared.CursorIndex = ind;
				var limitX = (int)(_parameters.Parameters.Space.Size.X / Shared.GridLength);
				var limitY = (int)(_parameters.Parameters.Space.Size.Y / Shared.GridLength);
				// Bounds are inclusive of limitX and limitY, so a point exactly on the far edge
				// still has an index. Outside them the index is cleared to null.
				if (ind.X < 0 || ind.X > limitX || ind.Y < 0 || ind.Y > limitY)
				{
					Shared.CursorIndex = null;
				}
				// CoordinateLabel is read through Shared, so its binding is told to read it again.
				OnPropertyChanged("CoordinateLabel");
			}
		}

		/// <summary>
		/// Requires zoom on next model calculation
		/// </summary>
		public void RequireZoom()
		{
			// Clearing the flag makes the next ConstructModels call with parameters invoke
			// ZoomRequiredCb.
			_zoomDone = false;
		}

		/// <summary>
		/// Check if the given point is inside the space
		/// </summary>
		/// <param name="point"></param>
		/// <returns></returns>
		public bool PointIsInsideArea(Point2D point)
		{
			// Inclusive bounds test against the stored space rectangle; it reads _parameters, so
			// ConstructModels must have run first.
			return point.X >= _parameters.Parameters.Space.LeftBottomPoint.X
				&& point.X <= _parameters.Parameters.Space.LeftBottomPoint.X + _parameters.Parameters.Space.Size.X
				&& point.Y >= _parameters.Parameters.Space.LeftBottomPoint.Y
				&& point.Y <= _parameters.Parameters.Space.LeftBottomPoint.Y + _parameters.Parameters.Space.Size.Y;
		}

		/// <summary>
		/// Constructs wpf model3d objects
		/// </summary>
		/// <param name="parameters"></param>
		/// <param name="results"></param>
		public void ConstructModels(RadiatorConnectionsRouteViewerParameters parameters, RadiatorConnectionsRouteResults results = null)
		{
			// Stored even when null, so later cursor updates stop at their null check.
			_parameters = parameters;
			if (parameters?.Parameters != null)
			{
				// Room, obstacle and radiator models are rebuilt on every call, whatever the
				// results contain.
				SpaceModel = _modelBuilder.CreateRoomsModel(parameters.Parameters.Space);
				ObstacleModel = _modelBuilder.CreateObstacleModel(parameters.Parameters.Space.Obstacles);
				TerminalModel = _modelBuilder.CreateRadiatorsModel(parameters.Parameters.Radiators.ToList(), parameters.Parameters.Space);
			}

			// The view utilities and route models below need parameters, so nothing more is built
			// without them.
			if (parameters?.Parameters == null)
			{
				return;
			}
			// The grid uses the same Shared.GridLength cells and origin as the cursor index and
			// the heatmap, so all three line up.
			ViewUtilsParameter viewUtilsParams = new ViewUtilsParameter
			{
				BaseGrid = new BaseGridParameter
				{
					CellSize = Shared.GridLength,
					GridWorldPosition = parameters.Parameters.Space.LeftBottomPoint,
					GridDimensions = parameters.Parameters.Space.Size,
				},
				ShowRuler = true,
			};
			ViewUtilsModel = _modelBuilder.CreateUtilities(viewUtilsParams);

			var result = results?.ActiveResult;
			// The Presentation value selects which route set is drawn. In MainRadiator mode the
			// branch model is cleared when no branches exist, and both models are cleared when no
			// matching route exists.
			if (result?.MainRoute?.SupplyRoute != null && parameters.Presentation == MainRadiatorRoutePresentation.MainRadiator)
			{
				// The null fallback is never used here, because the branch condition already
				// requires SupplyRoute.
				var points = result?.MainRoute?.SupplyRoute ?? new List<Point3D>();
				MainRouteModel = _modelBuilder.CreateMainRouteModel(points, result?.MainRoute?.ReturnRoute, parameters.Parameters.Options.MainPipeSizeMm);
				if (result != null && (result.BranchRoutes?.Any() ?? false))
				{
					BranchRouteModel = _modelBuilder.CreateBranchRouteModel(result.BranchRoutes, parameters.Parameters.Options.MainPipeSizeMm);
				}
				else
				{
					BranchRouteModel = null;
				}
			}
			else if (result?.MainRouteOrder?.SupplyRoute != null && parameters.Presentation == MainRadiatorRoutePresentation.MainRadiatorOrder)
			{
				var points = result?.MainRouteOrder?.SupplyRoute ?? new List<Point3D>();
				MainRouteModel = _modelBuilder.CreateMainRouteModel(points, result?.MainRouteOrder?.ReturnRoute, parameters.Parameters.Options.MainPipeSizeMm);
				BranchRouteModel = null;
			}
			else
			{
				MainRouteModel = null;
				BranchRouteModel = null;
			}
			// Radiator connection routes are built in every presentation mode. A null result
			// passes null routes to the builder.
			RouteModel = _modelBuilder.CreateRadiatorRouteModel(parameters.Parameters.Radiators.ToList(), result?.RadiatorRoutes);

			ConstructGuideLinesModels(parameters);

			// The flag is set before the callback runs, so a rebuild started from the callback
			// does not zoom again.
			if (!_zoomDone)
			{
				_zoomDone = true;
				ZoomRequiredCb();
			}
			// The method name is passed as the property name and goes on to the base notification
			// unchanged.
			OnPropertyChanged(nameof(ConstructModels));
		}

		/// <summary>
		/// Constructs the guidelines model from the parameters
		/// </summary>
		/// <param name="parameters"></param>
		public void ConstructGuideLinesModels(RadiatorConnectionsRouteViewerParameters parameters)
		{
			// Guide lines are drawn at Shared.StartPointHeight, not at the option height used for
			// the heatmap.
			GuideLinesModel = _modelBuilder.CreateGuideLinesModel(parameters.Parameters.Options.GuideLines, Shared.StartPointHeight);
		}

		/// <summary>
		/// Construct models from results
		/// </summary>
		/// <param name="results"></param>
		/// <param name="parameters"></param>
		public void ConstructModels(RadiatorConnectionsRouteResults results, RadiatorConnectionsRouteViewerParameters parameters)
		{
			// Any exception, including null parameters or a space without radiators during heatmap
			// creation, ends in one error notice. Models assigned before the failure keep their
			// new values.
			try
			{
				// Without a found route, all three route models are cleared. Only the models from
				// a found route are drawn.
				if (results?.ActiveResult?.RouteFound ?? false)
				{
					MainRouteModel = _modelBuilder.CreateMainRouteModel(results.ActiveResult?.MainRoute?.SupplyRoute, results.ActiveResult?.MainRoute?.ReturnRoute, parameters.Parameters.Options.MainPipeSizeMm);
					RouteModel = _modelBuilder.CreateRadiatorRouteModel(parameters.Parameters.Radiators.ToList(), results?.ActiveResult.RadiatorRoutes);
					if (results.ActiveResult?.BranchRoutes?.Any() ?? false)
					{
						BranchRouteModel = _modelBuilder.CreateBranchRouteModel(results.ActiveResult?.BranchRoutes, parameters.Parameters.Options.MainPipeSizeMm);
					}
					else
					{
						BranchRouteModel = null;
					}
				}
				else
				{
					MainRouteModel = null;
					RouteModel = null;
					BranchRouteModel = null;
				}
				OnPropertyChanged(nameof(ConstructModels));
				// Routing time defaults to 0 and Found stays null when there are no results;
				// FoundText treats null as not found.
				Shared.TotalTimeMs = results?.RoutingTimeMs ?? 0;
				Shared.Found = results?.ActiveResult?.RouteFound;
				Shared.FoundText = results?.ActiveResult?.RouteFound ?? false ? "OK" : "Not found";
				// Notifications for the Shared members are raised on this view model under their
				// bare names.
				OnPropertyChanged(nameof(Shared.FoundBrush));
				OnPropertyChanged(nameof(Shared.ResultVisibility));

				// The heatmap is built only when Shared.ShowHeatmap is on. ShowCellCost follows
				// whether a heatmap now exists.
				HeatmapModel = Shared.ShowHeatmap
					? CreateHeatmap(parameters, results)
					: null;
				Shared.ShowCellCost = HeatmapModel != null;
			}
			catch (Exception)
			{
				Shared.Notify(NotifyLevel.Error, "Error in route.");
			}
		}

		/// <summary>
		/// Heatmap image
		/// </summary>
		/// <param name="parameters"></param>
		/// <param name="results"></param>
		/// <returns></returns>
		private Model3D CreateHeatmap(RadiatorConnectionsRouteViewerParameters parameters, RadiatorConnectionsRouteResults results)
		{
			BaseGridParameter grid = new BaseGridParameter
			{
				CellSize = Shared.GridLength,
				GridWorldPosition = parameters.Parameters.Space.LeftBottomPoint,
				GridDimensions = parameters.Parameters.Space.Size,
			};
			var values = CreateHeatmapValues(parameters, results, out var min, out var max);
			// The uncompressed costs are kept for showing single cell costs, while the heatmap
			// gets the compressed values.
			Shared.CellCostValues = values.cell_cost_values;
			HeatmapParameter heatmapParams = new HeatmapParameter
			{
				GridParameter = grid,
				MinValue = min,
				MaxValue = max,
				Values = values.area_values,
				MarkerValues = values.extra_markers,
			};
			return _modelBuilder.CreateHeatmap(heatmapParams);
		}

		/// <summary>
		/// Creates heatmap values for view
		/// </summary>
		/// <param name="_parameters"></param>
		/// <param name="min"></param>
		/// <param name="max"></param>
		/// <returns></returns>
		private (float[,] cell_cost_values, float[,] area_values, float[,] extra_markers) CreateHeatmapValues(RadiatorConnectionsRouteViewerParameters _parameters, RadiatorConnectionsRouteResults results, out float min, out float max)
		{
			// The parameters are deep cloned so that the routing space and the Shared overrides
			// below change only this copy, not the parameters the viewer draws from.
			var parameters = _parameters.Parameters;

			parameters = parameters.DeepClone();
			var routingSpace = Module.Container.Resolve<IRadiatorConnectionsSpaceMaker>().CreateMainRoutingSpace(parameters.Space, Shared.GridLength, parameters.Space.Obstacles.Select(obs => obs.Position.ToPoint3D().ToPoint2D()).ToList());
			parameters.Space = routingSpace;
			parameters.Options.GridLength = Shared.GridLength;
			parameters.Options.RougherGridLength = Shared.RougherGridLength;
			parameters.Options.BendFactor = Shared.BendFactor;
			parameters.Options.ObstacleCostFactor = Shared.ObstacleCostFactor;
			parameters.Options.PreferWalls = Shared.PreferWalls;
			parameters.Options.BiasedRouteFinding = Shared.RadiatorBias;
			parameters.Options.PreferWallsFactor = Shared.PreferWallsFactor;
			parameters.Options.AddGuideLinesUnderRadiators = Shared.AddGuideLinesUnderRadiators;

			var height = parameters.Options.PreferredHeightMm;
			parameters.Options.GuideLines.ConvertAll(l2 => new Line3D(new Point3D(l2.StartPoint.X, l2.StartPoint.Y, height), new Point3D(l2.EndPoint.X, l2.EndPoint.Y, height)));

			var _routeOptions = Module.Container.Resolve<RadiatorConnections.BL.Interfaces.Internal.IRouteOptionsProviderService>().MainRouteOptions(parameters.Options, parameters.Space, _parameters.Parameters.Radiators.ToList(), -1);
			var gridBuilder = Module.Container.Resolve<IGridBuilder>();
			// The routing target is placed at the first radiator's centre and faces along its
			// supply connection; an empty radiator list throws here.
			var firstRadiator = parameters.Radiators.First();
			var routingTarget = new GenericRoutingTarget(RoutingTargetType.StartPoint, new ProxyPoint(firstRadiator.CenterPosition), firstRadiator.SupplyConnection.Direction.ToVector3D());
			var grid = gridBuilder.CreateSpaceGrid(parameters.Space, parameters.Options.StartPoint.ToPoint3(), routingTarget, _routeOptions).Grid;

			// The array size comes from truncation: a space 5050 long with a grid length of 100
			// gives 50 columns, and a partial last cell is left out.
			var width = (int)(_parameters.Parameters.Space.Size.X / Shared.GridLength);
			var height_cap = (int)(_parameters.Parameters.Space.Size.Y / Shared.GridLength);

			var first_level = 0;

			float[,] values = new float[width, height_cap];

			float min_value = 0;
			float max_value = 0;

			var valFloat = 0f;
			var maxFloat = 0f;

			for (int x = 0; x < width; x++)
			{
				for (int y = 0; y < height_cap; y++)
				{
					// Only grid level 0 is sampled. Cells without a node get 100000 and are left
					// out of every min and max.
					var node = grid.GetNodeAtPos(x, y, first_level);
					if (node == null)
					{
						values[x, y] = 100000;
						continue;
					}

					valFloat = (float)node.Cost;

					// The range is seeded from cell (0,0), but only when that cell has a node;
					// otherwise min_value starts at 0.
					if (x == 0 && y == 0)
					{
						min_value = valFloat;
						max_value = valFloat;
					}

					values[x, y] = valFloat;

					// maxFloat keeps the largest cost below 1000000 and later acts as the point
					// where the log scale flattens.
					if (maxFloat < valFloat && valFloat < 1000000)
					{
						maxFloat = valFloat;
					}

					if (min_value > valFloat)
					{
						min_value = valFloat;
					}
					else if (max_value < valFloat)
					{
						max_value = valFloat;
					}
				}
			}

			//Caps the maximum values of cells for heatmap generation so that the scaling of the map doesn't get impacted if the value of the cells is huge
			float[,] cell_cost_values = (float[,])values.Clone();
			
			// Both out values restart at 0, so the final range always includes 0 whatever the
			// compressed values are.
			min = 0;
			max = 0;
			valFloat = 0;

			// The cap is moved into the same offset as the values, and flooring it at 1 keeps
			// Log10 of it at or above 0.
			maxFloat -= min_value;

			if (maxFloat < 1)
			{
				maxFloat = 1;
			}


			//Minimum value for logarithmic scale
			float logMin = 20;

			for (int x = 0; x < width; x++)
			{
				for (int y = 0; y < height_cap; y++)
				{
					// Offset values of 20 or less stay linear. With min_value 10, a cost of 110
					// gives 100, which is under a cap of 1000, so it becomes 20*(1+2/5) = 28. An
					// offset of 100000 above that cap becomes 20*(1+3/5+5/50) = 34.
					valFloat = values[x, y] - min_value;
					if (valFloat > logMin)
					{
					if (valFloat <= maxFloat)
					{
						valFloat = (float)(logMin * (1 + Math.Log10(valFloat) / 5));
					}
					else
					{
						valFloat = (float)(logMin * (1 + Math.Log10(maxFloat) / 5 + Math.Log10(valFloat) / 50));
					}
					}

					values[x, y] = valFloat;

					// The colour range is taken from the compressed values, so the 100000
					// placeholders also count towards max here.
					if (min > valFloat)
					{
						min = valFloat;
					}
					else if (max < valFloat)
					{
						max = valFloat;
					}
				}
			}

			//COLOR OVERLAY AND LINES
			float[,] lines = new float[width, height_cap];

			var radiatorSetProvider = Module.Container.Resolve<IRadiatorPointSetProviderService>();
			var roomFinder = Module.Container.Resolve<IRoomFinderFactory>().Create(parameters.Space.Rooms);
			var basePoint = parameters.Space.LeftBottomPoint;
			var radTargets = parameters.Radiators.Select(r => new RadiatorRoutingTarget(r, RadiatorPrimaryPoint.SupplyConnection, true));
			foreach (var radTarget in radTargets)
			{
				var r = roomFinder.FindRoomInPt(radTarget.LocationPoint.Point2D);
				// A radiator in a restricted or cool route room is marked unreachable when a main
				// order supply point lies within 300 of it. The index of that point must be above
				// 0, and one more than it must stay below the radiator count.
				bool restrictedRoute = r != null && (r.IsRestrictedRoomType() || r.RouteTypeConstrain == RouteType.CoolRoute);
				var ind = results?.ActiveResult?.MainRouteOrder?.SupplyRoute?.FindIndex(pt => pt.DistanceTo(radTarget.LocationPoint.Point3D) < 300) ?? -1;
				if (restrictedRoute && ind > 0 && ind + 1 < parameters.Radiators.Count())
				{
					radTarget.IsReachable = false;
				}
				var pointSet = radTarget.GetNearFieldPointSet(Shared.GridLength, roomFinder);

				// Adding 0.5 before the int cast rounds to the nearest cell, unlike the truncation
				// used for the cursor. An index past the last whole cell is held to the last cell.
				Int2 intPoint = new Int2(Math.Min(width - 1, (int)(0.5 + (pointSet.PrimaryPoint.Point.X - basePoint.X) / Shared.GridLength)), Math.Min(height_cap - 1, (int)(0.5 + (pointSet.PrimaryPoint.Point.Y - basePoint.Y) / Shared.GridLength)));
				// A secondary point landing on the same cell later overwrites the 1 with 0.5.
				lines[intPoint.X, intPoint.Y] = 1;

				foreach (var point in pointSet.SecondaryPoints)
				{
					intPoint = new Int2(Math.Min(width - 1, (int)(0.5 + (point.Point.X - basePoint.X) / Shared.GridLength)), Math.Min(height_cap - 1, (int)(0.5 + (point.Point.Y - basePoint.Y) / Shared.GridLength)));
					lines[intPoint.X, intPoint.Y] = 0.5f;
				}
			}

			// Returns the raw costs, the compressed colour values and the marker layer, in that
			// order.
			return (cell_cost_values, values, lines);
		}

		/// <summary>
		/// Test image values for debug
		/// </summary>
		/// <param name="_parameters"></param>
		/// <param name="min"></param>
		/// <param name="max"></param>
		/// <returns></returns>
		private float[,] CreateTestImageHeatmapValues(RadiatorConnectionsRouteViewerParameters _parameters, out float min, out float max)
		{
			// Builds a synthetic pattern on the same grid size. Cells where x equals y or height
			// minus y are 1. The bottom row and left column are split at the centre, other cells
			// follow (x+y)/(width+height), and the 3x3 block around the centre is 0 with a 1 in
			// the middle.
			var width = (int)(_parameters.Parameters.Space.Size.X / Shared.GridLength);
			var height = (int)(_parameters.Parameters.Space.Size.Y / Shared.GridLength);

			float[,] values = new float[width, height];

			min = 0;
			max = 0;
			float val = 0;

			Random random = new Random();

			double sum = width + height;

			var centerx = width / 2;
			var centery = height / 2;

			for (int x = 0; x < width; x++)
			{
				for (int y = 0; y < height; y++)
				{
					if (x == y || x == height - y)
					{
						val = 1f;
					}
					else if (y == 0)
					{
						if (x < centerx) { val = 0.5f; } else { val = 1f; }
					}
					else if (x == 0)
					{
						if (y < centery) { val = 0.5f; } else { val = 0f; }
					}
					else
					{
						// For a 10 by 10 grid, sum is 20, so cell (3,5) gets 8/20 = 0.4.
						val = (float)((x + y) / sum);
					}

					values[x, y] = val;

					// All values are 0 or more, so min stays at its starting 0.
					if (min > val)
					{
						min = val;
					}
					else if (max < val)
					{
						max = val;
					}
				}
			}

			for (int x = centerx - 1; x <= centerx + 1; x++)
			{
				for (int y = centery - 1; y <= centery + 1; y++)
				{
					if (x == centerx && y == centery) { values[x, y] = 1; } else { values[x, y] = 0; }
				}
			}

			return values;
		}

		/// <summary>
		/// Valve model
		/// </summary>
		/// <param name="point"></param>
		public void ConstructModel(Point3D point)
		{
			// The setter already raises StartPointModel, so this sends a second notification for
			// the same property.
			StartPointModel = _modelBuilder.CreateStartPointModel(point);
			OnPropertyChanged(nameof(StartPointModel));
		}

		protected override void OnPropertyChanged([CallerMemberName] string propertyName = null)
		{
			// A StartPoint3D notification rebuilds the start point model and is still passed to
			// the base class afterwards.
			if (propertyName == nameof(Shared.StartPoint3D))
			{
				ConstructModel(Shared.StartPoint3D);
			}
			// A MainRouteGuideLine notification only rebuilds the guide lines, and only when the
			// point count is even. This name is never passed to the base class.
			if (propertyName == nameof(MainRouteGuideLine))
			{
				if (MainRouteGuideLine.Count % 2 == 0)
				{
					ConstructGuideLinesModels(_parameters);
				}

			}
			else
			{
				base.OnPropertyChanged(propertyName);
			}
		}
	}
}
