/*
 * Turns routing results and layout data into WPF 3D models built from Helix Toolkit visuals: pipe
 * routes, radiators, room and obstacle labels, extruded obstacles, start points, guide lines,
 * background grids, rulers and cost heatmaps. Each public Create method returns a fresh Model3D or
 * Model3DGroup that the caller adds to a scene. Private helpers do the geometry: point lists
 * become pipe segments with spheres at the joints, radiators become rotated boxes with connection
 * markers, and polygons become extruded meshes. Materials are built once in the constructor and
 * shared by every model the instance returns. Small Z offsets (-2 background, -1 heatmap, 0 and 1
 * grids) keep the flat overlays stacked in a fixed order.
 */
using HelixToolkit.Wpf;
using MathNet.Numerics;
using MathNet.Spatial.Euclidean;
using MathNet.Spatial.Units;
using SyveRia;
using SyveRia.Enums;
using SyveRia.Extensions;
using SyveRia.Interfaces;
using SyveRia.Interfaces.Factories;
using SyveRia.Models;
using SyveRia.Models.Geometry;
using MoreLinq;
using RadiatorConnections.BL.Models;
using RadiatorConnections.BL.Models.Results;
using RadiatorConnections.UI.Common;
using RadiatorConnections.UI.Extensions;
using RadiatorConnections.UI.Interfaces;
using RadiatorConnections.UI.Models;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows;
using System.Windows.Media;
using System.Windows.Media.Media3D;
using ArgumentList = Castle.MicroKernel.Arguments;
using Color = System.Windows.Media.Color;
using Geometry = System.Windows.Media.Media3D.Geometry3D;
using Material = System.Windows.Media.Media3D.Material;
using Matrix3D = System.Windows.Media.Media3D.Matrix3D;
using Point = System.Windows.Point;
using Point3D = System.Windows.Media.Media3D.Point3D;
using SpatialPoint3D = MathNet.Spatial.Euclidean.Point3D;
using Vector3D = System.Windows.Media.Media3D.Vector3D;

namespace RadiatorConnections.UI.Services
{
    /// <summary>
    /// Holds no per-scene state besides the shared materials and the two injected services, so one
    /// instance can build models for any number of scenes.
    /// </summary>
    public class Wpf3DModelBuilder : IWpf3DModelBuilder
    {
        /// <summary>
        /// Materials for the floor overlays: ruler lines and fill, background plane, and the major
        /// and minor grid lines.
        /// </summary>
        private readonly Material _rulerMaterial;
        private readonly Material _rulerFillMaterial;
        private readonly Material _baseMaterial;
        private readonly Material _gridMajorMaterial;
        private readonly Material _gridMinorMaterial;
        private readonly Material _obstacleMaterial;

        /// <summary>
        /// Materials for walls, chosen by obstacle type: outer room walls, inner walls and
        /// apartment walls.
        /// </summary>
        private readonly Material _innerWallMaterial;
        private readonly Material _apartmentWallMaterial;
        private readonly Material _wallMaterial;

        /// <summary>
        /// Pipe materials are split by route kind and direction, but supply is red and return is
        /// blue for both main and radiator routes.
        /// </summary>
        private readonly Material _mainRouteSupplyPipeMaterial;
        private readonly Material _mainRouteReturnPipeMaterial;
        private readonly Material _radiatorRouteSupplyPipeMaterial;
        private readonly Material _radiatorRouteReturnPipeMaterial;

        /// <summary>
        /// Materials for radiator boxes, the start point cube, guide lines and the bottom-left
        /// corner marker.
        /// </summary>
        private readonly Material _radiatorMaterial;
        private readonly Material _startPointMaterial;
        private readonly Material _guidelineMaterial;
        private readonly Material _markerMaterial;

        private readonly IRoomGeometryService _roomGeometryService;
        private readonly IRoomFinderFactory _roomFinderFactory;

        /// <summary>
        /// The second argument to CreateMaterial is opacity, so the background plane at 0.1 is
        /// nearly see-through while walls at 0.9 are close to solid; pipe, radiator and marker
        /// materials use the helper's default.
        /// </summary>
        public Wpf3DModelBuilder(IRoomGeometryService roomGeometryService, IRoomFinderFactory roomFinderFactory)
        {
            _roomGeometryService = roomGeometryService;
            _roomFinderFactory = roomFinderFactory;

            _rulerFillMaterial = MaterialHelper.CreateMaterial(Color.FromRgb(105, 100, 120), 0.2);
            _rulerMaterial = MaterialHelper.CreateMaterial(Color.FromRgb(100, 100, 100), 0.7);
            _baseMaterial = MaterialHelper.CreateMaterial(Color.FromRgb(50, 50, 50), 0.1);
            _gridMajorMaterial = MaterialHelper.CreateMaterial(Color.FromRgb(200, 140, 80), 0.5);
            _gridMinorMaterial = MaterialHelper.CreateMaterial(Color.FromRgb(100, 105, 120), 0.5);

            _obstacleMaterial = MaterialHelper.CreateMaterial(System.Windows.Media.Colors.DimGray, 0.7);
            _wallMaterial = MaterialHelper.CreateMaterial(System.Windows.Media.Colors.LightSlateGray, 0.9);
            _innerWallMaterial = MaterialHelper.CreateMaterial(System.Windows.Media.Colors.LightGray, 0.9);
            _apartmentWallMaterial = MaterialHelper.CreateMaterial(System.Windows.Media.Colors.LightPink, 0.9);

            _mainRouteSupplyPipeMaterial = MaterialHelper.CreateMaterial(System.Windows.Media.Colors.Red);
            _mainRouteReturnPipeMaterial = MaterialHelper.CreateMaterial(System.Windows.Media.Colors.Blue);
            _radiatorRouteSupplyPipeMaterial = MaterialHelper.CreateMaterial(System.Windows.Media.Colors.Red);
            _radiatorRouteReturnPipeMaterial = MaterialHelper.CreateMaterial(System.Windows.Media.Colors.Blue);
            _radiatorMaterial = MaterialHelper.CreateMaterial(System.Windows.Media.Colors.Green);
            _startPointMaterial = MaterialHelper.CreateMaterial(System.Windows.Media.Colors.Orange);
            _guidelineMaterial = MaterialHelper.CreateMaterial(System.Windows.Media.Colors.Lime);
            _markerMaterial = MaterialHelper.CreateMaterial(System.Windows.Media.Colors.Red);
        }

        /// <summary>
        /// Supply and return are drawn as solid pipes of the same size in main-route colors; an
        /// empty or null route adds nothing, so the group may come back empty.
        /// </summary>
        public Model3D CreateMainRouteModel(List<SpatialPoint3D> supplyMainRoute, List<SpatialPoint3D> returnMainRoute, double mainPipeSize)
        {
            var mainRouteModel = new Model3DGroup();
            
            AddRouteModels(supplyMainRoute, returnMainRoute, mainPipeSize,mainRouteModel, true);

            return mainRouteModel;
        }

        /// <summary>
        /// Every branch shares one pipe size and is drawn with the main-route flag, so branches get
        /// solid pipes and main-route materials, not the hollow radiator style.
        /// </summary>
        public Model3D CreateBranchRouteModel(List<SingleRadiatorConnectionRouteResult> branchRoutes, double pipeSize)
        {
            var mainRouteModel = new Model3DGroup();
            
            branchRoutes.ForEach(br =>
            {
                AddRouteModels(br.SupplyRoute,br.ReturnRoute,pipeSize ,mainRouteModel, true);
            });
            
            return mainRouteModel;
        }

        /// <summary>
        /// A null route list yields an empty group. Each route takes its pipe size from the supply
        /// connection of the radiator whose Id, as a string, matches RadiatorReference ignoring
        /// case; that size is used for the return pipe too. First throws InvalidOperationException
        /// if no radiator matches.
        /// </summary>
        public Model3D CreateRadiatorRouteModel(List<Radiator> radiators, List<SingleRadiatorConnectionRouteResult> connectionRoutes)
        {
            var radiatorConnectionsRouteModel = new Model3DGroup();
            
            connectionRoutes?.ForEach(r =>
            {
                var supplyRoute = r.SupplyRoute;
                var returnRoute = r.ReturnRoute;
                var size = radiators.First(rad=>string.Equals(rad.Id.ToString(),r.RadiatorReference, System.StringComparison.OrdinalIgnoreCase)).SupplyConnection.Size;
                AddRouteModels(supplyRoute ,returnRoute ,size ,radiatorConnectionsRouteModel, false);

            });
            
            return radiatorConnectionsRouteModel;
        }

        /// <summary>
        /// Supply is added before return; both land in the same group, so the caller gets one
        /// combined model per route pair.
        /// </summary>
        private void AddRouteModels(List<SpatialPoint3D> supplyRoute, List<SpatialPoint3D> returnRoute, double connectionSize, Model3DGroup routeModel, bool isMainRoute)
        {
            AddSingleRouteModel(supplyRoute, connectionSize, routeModel, isMainRoute, isSupply: true);
            AddSingleRouteModel(returnRoute, connectionSize, routeModel, isMainRoute, isSupply: false);
        }

        /// <summary>
        /// Draws a route as one pipe per consecutive pair of points plus a sphere at each inner
        /// vertex, so the bends look continuous. Example: 4 points give pipes 0-1, 1-2, 2-3 and
        /// spheres at points 1 and 2. A route with a single point has no segment and draws nothing.
        /// </summary>
        private void AddSingleRouteModel(List<SpatialPoint3D> route, double connectionSize, Model3DGroup routeModel, bool isMainRoute, bool isSupply)
        {
            if (route == null || !route.Any())
            {
                return;
            }

            // Picks the material from the two flags; as set up in the constructor this yields red
            // for supply and blue for return whichever route kind it is.
            var routeMaterial = isMainRoute
                ? (isSupply
                    ? _mainRouteSupplyPipeMaterial
                    : _mainRouteReturnPipeMaterial)
                : (isSupply
                    ? _radiatorRouteSupplyPipeMaterial
                    : _radiatorRouteReturnPipeMaterial);

            // Main routes get inner diameter 0, a solid tube; radiator routes become hollow tubes
            // 10 units narrower inside. Example: size 20 gives inner diameter 10, a wall 5 units
            // thick.
            var innerWidth = isMainRoute? 0 : connectionSize - 10;

            // Stops at Count-1 so route[i + 1] is always in range; the check below repeats that
            // bound.
            for (var i = 0; i < route.Count-1; i++)
            {
                if (i + 1 < route.Count)
                {
                    // Takes exactly two points, which the pairwise helper turns into one pipe
                    // segment.
                    var pathPt1 = route.GetRange(i, 2).ToList();
                    CreateRouteModel(pathPt1, connectionSize, innerWidth, routeMaterial).ForEach(pipeGeometry => routeModel.Children.Add(pipeGeometry));
                }

                // Skips the first and last points, so only joints between two segments get a
                // sphere and the open ends stay flat.
                if (i > 0 && i < route.Count - 1)
                {
                    var pt = route[i];
                    // The sphere's radius equals half the outer diameter, so it matches the pipe's
                    // outer surface at the joint.
                    var sphereModel = new SphereVisual3D
                    {
                        Center = new Point3D(pt.X, pt.Y, pt.Z),
                        Radius = connectionSize / 2,
                        Material = routeMaterial
                    }.Model;

                    routeModel.Children.Add(sphereModel);
                }
            }
        }

        /// <summary>
        /// Same material and inner-diameter rules as AddSingleRouteModel, but builds pipes for the
        /// whole path in one call.
        /// </summary>
        private List<GeometryModel3D> CreateRouteModel(IEnumerable<SpatialPoint3D> resultsPath, double outerDiameter, bool isMainRoute, bool isSupply)
        {
            var routeMaterial = isMainRoute
                ? (isSupply
                    ? _mainRouteSupplyPipeMaterial
                    : _mainRouteReturnPipeMaterial)
                : isSupply
                    ? _radiatorRouteSupplyPipeMaterial
                    : _radiatorRouteReturnPipeMaterial;

            // Example: a radiator route with outer diameter 25 gives inner 15; a main route stays
            // solid.
            var innerWidth = !isMainRoute? outerDiameter - 10 : 0;

            return CreateRouteModel(resultsPath, outerDiameter, innerWidth, routeMaterial);
        }

        /// <summary>
        /// Makes one PipeVisual3D per consecutive pair of points and keeps only its Model. A path
        /// with n points gives n-1 pipes; fewer than two points gives an empty list.
        /// </summary>
        private List<GeometryModel3D> CreateRouteModel(IEnumerable<SpatialPoint3D> resultsPath, double outerDiameter, double innerDiameter, Material material)
        {
            // Pairwise yields (p0,p1), (p1,p2), ..., so neighboring segments share their end
            // points and leave no gap.
            return resultsPath
                .Pairwise((firstPt, secondPt) => new
                {
                    firstPt,
                    secondPt
                })            
                .Select(line => new PipeVisual3D
                {
                    Diameter = outerDiameter,
                    Point1 = new Point3D(line.firstPt.X, line.firstPt.Y, line.firstPt.Z),
                    Point2 = new Point3D(line.secondPt.X, line.secondPt.Y, line.secondPt.Z),
                    Material = material,
                    InnerDiameter = innerDiameter
                }.Model).ToList();
        }

        /// <summary>
        /// Returns three models per radiator: the body box, then a 50-unit cube at the supply
        /// connection and one at the return connection in the supply and return colors.
        /// </summary>
        private List<GeometryModel3D> CreateRadiatorModel(Radiator radiator)
        {
            var models = new List<GeometryModel3D>();
            // The box is built around the radiator center with its Size as the extent on each
            // axis, before any rotation.
            var mesh = WpfHelixHelpers.CreateBox3DByCenter(
                new Point3D(radiator.CenterPosition.X, radiator.CenterPosition.Y, radiator.CenterPosition.Z),
                new Point3D(radiator.Size.X, radiator.Size.Y, radiator.Size.Z)
            );

            var model = new GeometryModel3D
            {
                Geometry = mesh,
                Material = _radiatorMaterial
            };

            // The translation is by the zero vector, so only the rotation moves the box.
            var translateTransform = new TranslateTransform3D(new Point3D(0, 0, 0).ToVector3D());
            // Rotates about the -Z axis through the radiator center, so a positive
            // RotationAngleDeg turns the box clockwise seen from above and leaves its center in
            // place. The connection markers below get no rotation and sit at their stored
            // positions.
            var rotateTransform = new RotateTransform3D(new AxisAngleRotation3D(new Vector3D(0, 0, -1), radiator.RotationAngleDeg), radiator.CenterPosition.X, radiator.CenterPosition.Y, radiator.CenterPosition.Z);
            model.Transform = Transform3DHelper.CombineTransform(rotateTransform, translateTransform);

            models.Add(model);

            // The markers are not parented to the rotated box, so their positions have to be in
            // world coordinates already.
            var supplyMarker = new CubeVisual3D
            {
                Center = new Point3D(radiator.SupplyConnection.Position.X, radiator.SupplyConnection.Position.Y, radiator.SupplyConnection.Position.Z),
                SideLength = 50, 
                Material = _radiatorRouteSupplyPipeMaterial
            }.Model;
            models.Add(supplyMarker);

            var returnMarker = new CubeVisual3D
            {
                Center = new Point3D(radiator.ReturnConnection.Position.X, radiator.ReturnConnection.Position.Y, radiator.ReturnConnection.Position.Z),
                SideLength = 50, 
                Material = _radiatorRouteReturnPipeMaterial
            }.Model;
            models.Add(returnMarker);

            return models;
        }

        /// <summary>
        /// Builds the red label shown next to a radiator: its description, rounded world
        /// coordinates and grid cell index. Returns null when the radiator center lies in no room,
        /// and CreateRadiatorsModel drops those nulls.
        /// </summary>
        private Model3D CreateRadiatorTextModel(Radiator radiator, double textHeight, AutoRouterSpace space, double distanceFromWall)
        {
            var radiatorCenterPt = new Point2D(radiator.CenterPosition.X, radiator.CenterPosition.Y);
            // The room finder is resolved from the container with the space's rooms passed as the
            // "rooms" argument; a new finder is made for each radiator.
            var resolver = SyveRiaModule.Container.Resolve<IRoomFinder>(new ArgumentList { { "rooms", space?.Rooms } });
            var currentRoom = resolver.FindRoomInPt(radiatorCenterPt);

            if (currentRoom == null)
            {
                return null;
            }

            // The label is pushed from the nearest wall point along the returned direction by
            // distanceFromWall. Example: wall point (0, 500), direction (1, 0) and distance 700
            // put the text at (700, 500).
            var (polygonPoint, direction) = _roomGeometryService.GetNearestPointAndDirectionFromWall(currentRoom.Area, radiatorCenterPt);
            var textPoint = polygonPoint + direction * distanceFromWall;
          
            // Coordinates are rounded to two decimals for display only; Z is shown as 0 whatever
            // the radiator's height.
            var realPoint = new Point3D(Math.Round(radiatorCenterPt.X,2), Math.Round(radiatorCenterPt.Y, 2), 0);
            // The cell index is the offset from the space's bottom-left corner divided by
            // GridLength, cut to an integer. Example: X 1250, corner X 0, GridLength 100 give
            // 12.5, shown as 12.
            var indexPoint = new Int2((int)((radiatorCenterPt.X - space.LeftBottomPoint.X) / space.GridLength), (int)((radiatorCenterPt.Y - space.LeftBottomPoint.Y) / space.GridLength));

            var realStr = $"Real: ({realPoint.X}, {realPoint.Y})";
            var indexStr = $"Index: ({indexPoint.X}, {indexPoint.Y})";

            // Height is three times textHeight and the text is lifted to Z 100 so it stays above
            // the floor grids; only Content is returned, so the visual itself is never added to a
            // viewport.
            var item = new TextVisual3D
            {
                Text = $"{radiator.Description ?? "?"}\n{realStr}\n{indexStr}",
                Position = new Point3D(textPoint.X, textPoint.Y, 100),
                Height = textHeight * 3,
                UpDirection = new Vector3D(0, 1, 0),
                Transform = new ScaleTransform3D(100, 100, 100),
                FontWeight = FontWeights.SemiBold,
                Foreground = new SolidColorBrush(System.Windows.Media.Colors.Red)
            };
            
            return item.Content;
        }
        /// <summary>
        /// All radiator geometry goes into the group first and all labels after it; a radiator
        /// outside every room gets geometry but no label.
        /// </summary>
        public Model3D CreateRadiatorsModel(List<Radiator> radiators, AutoRouterSpace space)
        {
            var radiatorsModel = new Model3DGroup();

            // Each radiator gives a list of three models, which are flattened into the one group.
            radiators
                .Select(CreateRadiatorModel)
                .ForEach(radiatorModels => 
                {
                    radiatorModels.ForEach(radiatorModel => radiatorsModel.Children.Add(radiatorModel));

                });

            // Fixed values: text height 100, which gives 300-unit labels, placed 700 units out
            // from the nearest wall.
            radiators
                .Select(radiator => CreateRadiatorTextModel(radiator, 100, space, 700))
                .Where(radiatorTextModel => radiatorTextModel != null)
                .ForEach(radiatorTextModel => radiatorsModel.Children.Add(radiatorTextModel));

            return radiatorsModel;
        }

        /// <summary>
        /// Adds one text label per room and no wall geometry; a null space or Rooms list makes this
        /// throw.
        /// </summary>
        public Model3DGroup CreateRoomsModel(AutoRouterSpace space)
        {
            var roomsModel = new Model3DGroup();

            CreateRoomTextModels(space.Rooms).ForEach(roomTextModel => roomsModel.Children.Add(roomTextModel));

            return roomsModel;
        }

        /// <summary>
        /// Builds one wall box per polygon edge. Appending the first vertex closes the ring, so n
        /// vertices give n walls. Each box is laid along local X with the edge's length, then
        /// rotated onto the edge direction and moved to the edge's start.
        /// </summary>
        private List<GeometryModel3D> CreateRoomModels(IEnumerable<AutoRouterRoom> rooms, double roomWallThickness = 10, double roomWallHeight = 3000, Material material = null) => rooms
            .SelectMany(room => room.Area.Vertices
                .Concat(room.Area.Vertices.Take(1))
                .Select(v => new Point(v.X, v.Y))
                .Pairwise((pt1, pt2) => new { pt1, pt2 })
                .Select(line =>
                {
                    // The edge length becomes the box length along local X before rotation.
                    var length = Distance.Euclidean(new[] { line.pt1.X, line.pt1.Y }, new[] { line.pt2.X, line.pt2.Y });
                    // Signed angle from the edge to the X axis, counterclockwise and allowed to be
                    // negative. Example: an edge pointing +Y gives -90 degrees; rotating -90 about
                    // -Z equals +90 about +Z, which turns local X onto +Y.
                    var angle = new Vector2D(line.pt2.X - line.pt1.X, line.pt2.Y - line.pt1.Y).SignedAngleTo(new Vector2D(1, 0), false, true).Degrees;

                    // The box starts at Y = -roomWallThickness, so before rotation it lies on one
                    // side of the edge line instead of being centered on it.
                    var mesh = WpfHelixHelpers.CreateBox3D(new Point3D(0, -roomWallThickness, 0), new Point3D(length, roomWallThickness, roomWallHeight));
                    var model = new GeometryModel3D
                    {
                        Geometry = mesh,
                        Material = material ?? _wallMaterial
                    };

                    // The translation moves the box's local origin to the edge's first point.
                    var translateTransform = new TranslateTransform3D(new Point3D(line.pt1.X, line.pt1.Y, 0) - new Point3D(0, 0, 0));
                    var rotateTransform = new RotateTransform3D(new AxisAngleRotation3D(new Vector3D(0, 0, -1), angle), 0, 0, 0);
                    // Rotation about the origin has to come before the move to pt1; the other way
                    // round the wall would swing around the world origin and leave its edge.
                    model.Transform = Transform3DHelper.CombineTransform(rotateTransform, translateTransform);

                    return model;
                }).ToList())
            .ToList();

        /// <summary>
        /// One label per room at its TextPoint3D, lifted 1.5 units so it sits just above the floor
        /// plane; a null name becomes an empty string.
        /// </summary>
        private List<Model3D> CreateRoomTextModels(IEnumerable<AutoRouterRoom> rooms, double textHeight = 300) => rooms
            .Select(room =>
            {
                var textVisual = new TextVisual3D
                {
                    Text = room.Name ?? "",
                    Position = new Point3D(room.TextPoint3D.X, room.TextPoint3D.Y, room.TextPoint3D.Z + 1.5),
                    Height = textHeight,
                    UpDirection = new Vector3D(0, 1, 0),
                    Transform = new ScaleTransform3D(100, 100, 100),
                    FontWeight = FontWeights.SemiBold
                };

                return textVisual.Content;
            })
            .ToList();

        /// <summary>
        /// Materializes the sequence once, then adds each obstacle's extruded mesh and, for Room
        /// and Wall obstacles only, a label 50 high placed 400 units along the shortest edge.
        /// </summary>
        public Model3DGroup CreateObstacleModel(IEnumerable<Obstacle> obstacles)
        {
            Model3DGroup obstacleModelGroup = new Model3DGroup();

            obstacles
                .ToList()
                .ForEach(obs => 
                {
                    var obstacleModel = CreateObstacleModel(obs);
                    if (obstacleModel != null)
                    {
                        obstacleModelGroup.Children.Add(obstacleModel);
                    };

                    if (obs.Type == ObstacleType.Room || obs.Type == ObstacleType.Wall)
                    {
                        var obstacleTextModel = CreateObstacleTextModel(obs, 50, 400);
                        if (obstacleTextModel != null)
                        {
                            obstacleModelGroup.Children.Add(obstacleTextModel);
                        };
                    }
                });

            return obstacleModelGroup;
        }

        /// <summary>
        /// A 200-unit orange cube centered on the start point, so it stands out against the 50-unit
        /// radiator connection markers.
        /// </summary>
        public Model3D CreateStartPointModel(SpatialPoint3D startPoint)
        {
            var startPointModel = new CubeVisual3D
            {
                Center = new Point3D(startPoint.X, startPoint.Y, startPoint.Z),
                SideLength = 200,
                Material = _startPointMaterial
            }.Model;

            return startPointModel;
        }

        /// <summary>
        /// Each guide line becomes a hollow lime pipe 100 wide with inner diameter 90, lying flat
        /// at the given height. A null list leaves the group empty through the null-conditional
        /// chain.
        /// </summary>
        public Model3DGroup CreateGuideLinesModel(List<Line2D> guideLines, double height)
        {
            Model3DGroup guideLinesModel = new Model3DGroup();

            guideLines?
                .Select(line => new PipeVisual3D
                {
                    Diameter = 100,
                    Point1 = new Point3D(line.StartPoint.X, line.StartPoint.Y, height),
                    Point2 = new Point3D(line.EndPoint.X, line.EndPoint.Y, height),
                    Material = _guidelineMaterial,
                    InnerDiameter = 90
                }.Model)?.ToList()?
                .ForEach(model => guideLinesModel.Children.Add(model));

            return guideLinesModel;
        }

        /// <summary>
        /// Background plane, grid and ruler are added only when BaseGrid is set, and the heatmap
        /// only when Heatmap is set; either can appear without the other and with neither the group
        /// is empty.
        /// </summary>
        public Model3DGroup CreateUtilities(ViewUtilsParameter parameter)
        {
            Model3DGroup result = new Model3DGroup();
            if (parameter.BaseGrid != null)
            {
                // Added first at Z -2, so the grid at Z 0 and 1 and the heatmap at Z -1 draw over
                // it.
                result.Children.Add(CreateBackgroundPlain(parameter.BaseGrid).Content);
                result.Children.Add(CreateBaseGrid(parameter.BaseGrid));
                result.Children.Add(CreateRuler(parameter.BaseGrid));
            }

            if (parameter.Heatmap != null)
            {
                result.Children.Add(CreateHeatmap(parameter.Heatmap));
            }
         
            return result;
        }

        /// <summary>
        /// Four spheres, one at each corner of the grid area.
        /// </summary>
        Model3DGroup CreateCornerMarkers(BaseGridParameter parameter)
        {
            return new Model3DGroup()
            {
                Children = 
                {
                    CreateCornerMarker(parameter, false, false).Content,
                    CreateCornerMarker(parameter, false, true).Content,
                    CreateCornerMarker(parameter, true, false).Content,
                    CreateCornerMarker(parameter, true, true).Content
                }
            };
        }

        /// <summary>
        /// Only the bottom-left corner gets the red marker material and the others use the ruler
        /// gray, which shows where the grid origin is. Example: position (0,0) and dimensions
        /// (5000,3000) with left false and bottom true give (5000, 0, 0).
        /// </summary>
        SphereVisual3D CreateCornerMarker(BaseGridParameter parameter, bool left, bool bottom)
        {
            var marker = new SphereVisual3D()
            {
                Radius = 100,
                Material = left && bottom ? _markerMaterial : _rulerMaterial
            };
            var position = new Point3D(parameter.GridWorldPosition.X + (left ? 0 : parameter.GridDimensions.X), parameter.GridWorldPosition.Y + (bottom ? 0 : parameter.GridDimensions.Y), 0);
            marker.Center = position;
            return marker;
        }
        /// <summary>
        /// Z -2 puts the background below the heatmap at -1 and the grids at 0 and 1.
        /// </summary>
        RectangleVisual3D CreateBackgroundPlain(BaseGridParameter parameter)
        {
            var point = new Point3<double>(parameter.GridWorldPosition.X, parameter.GridWorldPosition.Y, -2);
            return CreatePlain(point, parameter.GridDimensions, _baseMaterial);
        }
        
        /// <summary>
        /// The rectangle is positioned by its center, so half the dimensions are added to the
        /// bottom-left point. The divisions set how many mesh cells it has on each axis, which the
        /// heatmap sets to its row and column counts.
        /// </summary>
        RectangleVisual3D CreatePlain(Point3<double> bottomLeftPoint, Point3<double> dimensions, Material material, bool applyMaterialToBack = true, int divX = 10, int divY = 10)
        {
            var plain = new RectangleVisual3D();
            var center = new Point3D(bottomLeftPoint.X + dimensions.X / 2, bottomLeftPoint.Y + dimensions.Y / 2, bottomLeftPoint.Z);
            plain.Origin = center;
            plain.DivLength = divX;
            plain.DivWidth = divY;
            plain.Length = dimensions.X;
            plain.Width = dimensions.Y;
            plain.Material = material;
            // With the same material on the back face, the plane stays visible when the camera
            // looks from below.
            if (applyMaterialToBack)
            {
                plain.BackMaterial = material;
            }

            // Rebuilds the mesh from the properties just set, so the Model and Content read by
            // callers match them.
            plain.UpdateModel();
            return plain;

        }

        /// <summary>
        /// A box with near-zero height works as a flat plane with both faces drawn; like
        /// CreatePlain it is positioned by its center.
        /// </summary>
        BoxVisual3D CreateBox(Point3<double> bottomLeftPoint, Point3<double> dimensions, Material material)
        {
            var plain = new BoxVisual3D();
            var center = new Point3D(bottomLeftPoint.X + dimensions.X / 2, bottomLeftPoint.Y + dimensions.Y / 2, bottomLeftPoint.Z);
            plain.Center = center;
            plain.Length = dimensions.X;
            plain.Width = dimensions.Y;
            plain.Height = 0.00001;
            plain.Material = material;
            plain.BackMaterial = material;
            plain.UpdateModel();
            return plain;
        }

        /// <summary>
        /// Two grids over the same area: major lines every 10 cells, 20 thick at Z 1, and minor
        /// lines every cell, 5 thick at Z 0. Example: CellSize 100 gives major lines every 1000
        /// units and minor every 100.
        /// </summary>
        Model3DGroup CreateBaseGrid(BaseGridParameter parameter)
        {
            Model3DGroup group = new Model3DGroup();
            var point = new Point3<double>(parameter.GridWorldPosition.X, parameter.GridWorldPosition.Y, 1);

            var majorGrid = CreateGrid(point, parameter.GridDimensions, _gridMajorMaterial, parameter.CellSize * 10, 20);
           
            // Changing Z after the major grid is safe because CreateGrid copies the values into a
            // new center point.
            point.Z = 0;
            var minorGrid = CreateGrid(point, parameter.GridDimensions, _gridMinorMaterial, parameter.CellSize, 5);

            group.Children.Add(majorGrid.Model);
            group.Children.Add(minorGrid.Model);

            return group;
        }

        /// <summary>
        /// Builds a major or minor grid straight from the parameter, with the major grid at Z 2 and
        /// the same spacing and thickness rules as CreateBaseGrid.
        /// </summary>
        GridLinesVisual3D CreateBaseGridOriginal(BaseGridParameter parameter, bool isMajor)
        {
            var baseGrid = new GridLinesVisual3D();
            var center = new Point3D(parameter.GridWorldPosition.X + parameter.GridDimensions.X / 2, parameter.GridWorldPosition.Y + parameter.GridDimensions.Y / 2, isMajor ? 2 : 0);
            baseGrid.Center = center;
            baseGrid.Length = parameter.GridDimensions.X;
            baseGrid.Width = parameter.GridDimensions.Y;
            baseGrid.MajorDistance = (isMajor ? 10 : 1) * parameter.CellSize;
            baseGrid.MinorDistance = baseGrid.MajorDistance;
            baseGrid.Material = isMajor ? _gridMajorMaterial : _gridMinorMaterial;
            baseGrid.Thickness = isMajor ? 20 : 5;
            return baseGrid;
        }

        /// <summary>
        /// Uses one spacing for both major and minor lines, so every line is drawn the same way.
        /// </summary>
        GridLinesVisual3D CreateGrid(Point3<double> bottomLeftPoint, Point3<double> dimensions, Material material, double cellSize, double thickness)
        {
            return CreateGrid(bottomLeftPoint, dimensions, material, cellSize, cellSize, thickness);
        }

        /// <summary>
        /// Like CreatePlain, the grid is positioned by its center derived from the bottom-left
        /// point.
        /// </summary>
        GridLinesVisual3D CreateGrid(Point3<double> bottomLeftPoint, Point3<double> dimensions, Material material, double majorCellSize, double minorCellSize, double thickness)
        {
            var grid = new GridLinesVisual3D();
            var center = new Point3D(bottomLeftPoint.X + dimensions.X / 2, bottomLeftPoint.Y + dimensions.Y / 2, bottomLeftPoint.Z);
            grid.Center = center;
            grid.Length = dimensions.X;
            grid.Width = dimensions.Y;
            grid.MajorDistance = majorCellSize;
            grid.MinorDistance = minorCellSize;
            grid.Material = material;
            grid.Thickness = thickness;
            return grid;
        }

        /// <summary>
        /// Builds two ruler strips, one 200 units below the grid along X and one 200 units left of
        /// it along Y. Each is a 50-wide grid with lines every 100 and 1000 units, number labels
        /// every 1000 units and a filled plane just under it.
        /// </summary>
        Model3DGroup CreateRuler(BaseGridParameter parameter)
        {
            Model3DGroup group = new Model3DGroup();
            var majorCellSize = 100d;
            var minorCellSize = majorCellSize * 10;
            var thickness = 10 ;
            var startditance = 50;
            var rulerOffset = 2 * majorCellSize;
            var textOffset = 100;
            var textHeight = 100;

            // Pass 0 builds the horizontal ruler and pass 1 the vertical one; each pass swaps
            // which axis gets the grid length and which the 50-unit strip width.
            for (int i = 0; i < 2; i++)
            {
                var isHorizontal = i == 0;

                // The strip starts at the grid's corner, moved down by rulerOffset on the
                // horizontal pass or left on the vertical pass.
                var point = new Point3<double>(parameter.GridWorldPosition.X - (isHorizontal ? 0 : rulerOffset), parameter.GridWorldPosition.Y - (isHorizontal ? rulerOffset : 0), 0);
                var dimensions = new Point3<double>(isHorizontal ? parameter.GridDimensions.X : startditance, isHorizontal ? startditance : parameter.GridDimensions.Y, 0);
                var grid = CreateGrid(point, dimensions, _rulerMaterial, minorCellSize, majorCellSize, thickness);
                var textGroup = new Model3DGroup();
                // Labels show world coordinates, rounded to whole numbers, from the grid start to
                // start plus the grid size in 1000-unit steps. Example: X from 0 with length 3500
                // gives labels 0, 1000, 2000, 3000.
                int start = (int)Math.Round(isHorizontal ? parameter.GridWorldPosition.X : parameter.GridWorldPosition.Y);
                int end = (int)Math.Round(start + (isHorizontal ? parameter.GridDimensions.X : parameter.GridDimensions.Y));
                int step = (int)Math.Round(minorCellSize);
                int index = 0;
                // The value and index advance together, and the index sets the label's offset
                // along the strip, so each label sits over the line it names.
                for (int value = start; value <= end; value += step, index++)
                {
                    var text = new TextVisual3D();
                    text.Text = value.ToString();
                    text.Height = textHeight;
                    text.IsDoubleSided = true;
                    // Horizontal labels sit 100 units below the strip and vertical labels 100
                    // units to its left.
                    var pos = new Point3D(point.X + (isHorizontal ? index * minorCellSize : -textOffset), point.Y + (isHorizontal ? -textOffset : index * minorCellSize), 0);
                    text.Position = pos;
                    // On the vertical ruler, up points along -X and the text runs along +Y, so the
                    // numbers read along the strip.
                    text.UpDirection = new Vector3D(isHorizontal ? 0 : -1, isHorizontal ? 1 : 0, 0);
                    text.TextDirection = new Vector3D(isHorizontal ? 1 : 0, isHorizontal ? 0 : 1, 0);
                    textGroup.Children.Add(text.Content);
                }

                // The fill plane goes one unit below the ruler lines so the lines draw on top of
                // it.
                point.Z -= 1;
                var plain = CreatePlain(point, dimensions, _rulerFillMaterial);

                group.Children.Add(grid.Model);
                group.Children.Add(textGroup);
                group.Children.Add(plain.Model);
            }

            return group;
        }

        /// <summary>
        /// Builds the two ruler strips straight as grid-line visuals, with the fill given as their
        /// back material instead of a separate plane, and adds no number labels.
        /// </summary>
        [Obsolete]
        Model3DGroup CreateRulerOriginal(BaseGridParameter parameter)
        {
            Model3DGroup group = new Model3DGroup();

            var minorCellSize = 1000;
            var majorCellSize = 100;
            var thickness = 10;
            var rulerWidth = 50;
            var rulerOffset = 2 * majorCellSize;

            var horizontalRuler = new GridLinesVisual3D();
            var hCenter = new Point3D(parameter.GridWorldPosition.X + parameter.GridDimensions.X / 2, parameter.GridWorldPosition.Y - rulerOffset, 0);
            horizontalRuler.Center = hCenter;
            horizontalRuler.Length = parameter.GridDimensions.X;
            horizontalRuler.Width = rulerWidth;
            horizontalRuler.MajorDistance = minorCellSize;
            horizontalRuler.MinorDistance = majorCellSize;
            horizontalRuler.Material = _rulerMaterial;
            horizontalRuler.BackMaterial = _rulerFillMaterial;
            horizontalRuler.Thickness = thickness;

            var verticalRuler = new GridLinesVisual3D();
            var vCenter = new Point3D(parameter.GridWorldPosition.X - rulerOffset, parameter.GridWorldPosition.Y + parameter.GridDimensions.Y / 2, 0);
            verticalRuler.Center = vCenter;
            verticalRuler.Length = rulerWidth;
            verticalRuler.Width = parameter.GridDimensions.Y;
            verticalRuler.MajorDistance = minorCellSize;
            verticalRuler.MinorDistance = majorCellSize;
            verticalRuler.Material = _rulerMaterial;
            verticalRuler.BackMaterial = _rulerFillMaterial;
            verticalRuler.Thickness = thickness;

            group.Children.Add(horizontalRuler.Model);
            group.Children.Add(verticalRuler.Model);
            return group;
        }

        /// <summary>
        /// Paints the Values matrix into a bitmap with a 5x5 pixel block per cell and maps it as an
        /// image material onto a plane that covers rows × CellSize by columns × CellSize from the
        /// grid position at Z -1. Values above the midpoint move toward red and values below it
        /// toward blue, while MarkerValues raise green.
        /// </summary>
        public Model3D CreateHeatmap(HeatmapParameter parameter)
        {
            var min = parameter.MinValue;
            var range = parameter.MaxValue - min;
            // A spread under 1 is set to 1, so a flat or near-flat matrix does not divide by zero
            // or stretch tiny differences across the full color range.
            if (range < 1)
            {
                range = 1;
            }

            // Mid is the middle of the possibly widened range. Example: min 0 and max 10 give
            // range 10 and mid 5.
            var mid = min + range / 2;
            var rowLength = parameter.Values.GetLength(0);
            var columnLength = parameter.Values.GetLength(1);
            var boxWidth = 5;
            var boxHeight = 5;
            // Both block sizes are 5, so a 40 × 60 matrix gives a 300 × 200 pixel bitmap.
            var matrixWidth = rowLength * boxWidth;
            var bitmap = new Bitmap(columnLength * boxHeight, matrixWidth);
            // Every channel starts at 0.2 of full strength, and 0.4 is the band near the midpoint
            // where the other hot/cold channel fades out.
            var zeroColorFactor = 0.2;
            var minColorFactor = 1 - zeroColorFactor;
            var rangeColorFactor = 2 * zeroColorFactor;
            // Every pixel is written with this alpha value.
            const  byte alpha = 0;

            for (int rowIndex = 0; rowIndex < rowLength; rowIndex++)
            {
                for (int columnIndex = 0; columnIndex < columnLength; columnIndex++)
                {
                    var value = parameter.Values[rowIndex, columnIndex];
                    // Maps the value into 0..1 over the range; the 0..255 clamps below catch
                    // values outside MinValue..MaxValue.
                    var normalizedValue = ((value - min) / range);

                    int red, green, blue;
                    if (value >= mid)
                    {
                        // Factor runs 0 at mid to 1 at max. Check is how far the factor lies
                        // inside the 0.4 band and rest works out equal to check. Example: value
                        // 5.5 of 0..10 gives factor 0.1, check 0.3, red 255 × (0.2 + 0.3 + 0.5 ×
                        // 0.1) = 140 and blue 255 × 0.5 = 127. Value 7.5 gives factor 0.5, check
                        // 0, red 153 and blue 51.
                        var factor = ((normalizedValue - 0.5f) * 2);
                        double check = (rangeColorFactor > factor) ? rangeColorFactor - factor : 0;
                        double rest = (rangeColorFactor > factor) ? rangeColorFactor - (rangeColorFactor - check) : 0;
                        red = (int)(255 * (zeroColorFactor + check + (minColorFactor - check) * factor));
                        // Green scales with the marker value: 0 gives 51 and 1 gives 255.
                        green = (int)(255 * (zeroColorFactor + (1 - zeroColorFactor) * parameter.MarkerValues[rowIndex, columnIndex]));
                        blue = (int)(255 * (zeroColorFactor + rest));
                    }
                    else
                    {
                        // Mirror of the upper half with red and blue swapped, so a value at the
                        // minimum comes out full blue and values just under mid come out near
                        // purple.
                        var factor = ((0.5f - normalizedValue) * 2);
                        double check = (rangeColorFactor > factor) ? rangeColorFactor - factor : 0;
                        double rest = (rangeColorFactor > factor) ? rangeColorFactor - (rangeColorFactor - check) : 0;
                        red = (int)(255 * (zeroColorFactor + rest));
                        green = (int)(255 * (zeroColorFactor + (1 - zeroColorFactor) * parameter.MarkerValues[rowIndex, columnIndex]));
                        blue = (int)(255 * (zeroColorFactor + check + (minColorFactor - check) * factor));
                    }

                    // Each channel is clamped to 0..255 before the byte casts, so out-of-range
                    // values and markers saturate instead of wrapping around.
                    if (red < 0)
                    {
                        red = 0;
                    }

                    if (red > 255)
                    {
                        red = 255;
                    }

                    if (green < 0)
                    {
                        green = 0;
                    }

                    if (green > 255)
                    {
                        green = 255;
                    }

                    if (blue < 0)
                    {
                        blue = 0;
                    }

                    if (blue > 255)
                    {
                        blue = 255;
                    }

                    
                    // Fills the cell's 5×5 block: the column picks the block's X and the row its
                    // Y.
                    for (int x = 0; x < boxWidth; x++)
                    {
                        for (int y = 0; y < boxHeight; y++)
                        {
                            byte colorAlpha = alpha;
                            System.Drawing.Color color = System.Drawing.Color.FromArgb(colorAlpha, (byte)red, (byte)green, (byte)blue);
                            bitmap.SetPixel((columnIndex * boxWidth) + x, (rowIndex * boxHeight) + y, color);
                        }
                    }

                }
            }

            // The bitmap becomes an image material with opacity 0.9 that is also used on the back
            // face.
            var material = MaterialHelper.CreateImageMaterial(bitmap.ToBitmapImage(), 0.9, true);
            var size = new Point3<double>(rowLength * parameter.GridParameter.CellSize, columnLength * parameter.GridParameter.CellSize, 0);
            var position = new Point3<double>(parameter.GridParameter.GridWorldPosition.X, parameter.GridParameter.GridWorldPosition.Y, -1);
            // The plane gets one division per row and column so its mesh matches the cell layout
            // of the texture.
            var plainModel = CreatePlain(position, size, material, divX: rowLength, divY: columnLength);
         
            return plainModel.Content;
        }

        /// <summary>
        /// Builds one flat plane per heatmap cell at Z -0.5, picking the red or gray material at
        /// random; only the matrix size is read, not its values.
        /// </summary>
        [Obsolete]
        Model3DGroup CreateCostHeatmapWithPlains(HeatmapParameter parameter)
        {
            Model3DGroup group = new Model3DGroup();

            var pos = parameter.GridParameter.GridWorldPosition;
            var cell = parameter.GridParameter.CellSize;
            var size = new Point3<double>(cell, cell, 0);
            var z = -0.5;
            var rows = parameter.Values.GetLength(0);
            var cols = parameter.Values.GetLength(1);

            var rand = new Random();
            for (int i = 0; i < rows; i++)
            {
                for (int k = 0; k < cols; k++)
                {
                    var material = rand.NextDouble() > 0.5 ? _markerMaterial : _rulerMaterial;
                    var position = new Point3<double>(pos.X + i * cell, pos.Y + k * cell, z);
                    var plainModel = CreatePlain(position, size, material);
                    group.Children.Add(plainModel.Model);
                }
            }

            return group;
        }

        /// <summary>
        /// Material follows the obstacle type: Room uses the outer wall material, Wall the inner
        /// wall material, and any other type the dim gray obstacle material.
        /// </summary>
        private GeometryModel3D CreateObstacleModel(Obstacle obstacle)
        {
            var material = _obstacleMaterial;
            if (obstacle.Type == ObstacleType.Room)
            {
                material = _wallMaterial;
            }
            else if (obstacle.Type == ObstacleType.Wall)
            {
                material = _innerWallMaterial;
            }

            // An empty vertex list makes First throw, so every obstacle needs at least one vertex.
            var vertices = obstacle.Polygon2D.Vertices.ToList();
            var firstPoint = vertices.First();
            var lastPoint = vertices.Last();

            // Closes the outline only if the first and last vertices differ by 0.01 or more on X
            // or Y, so an outline already closed within that tolerance gets no duplicate point.
            // Example: (0,0) and (0,0.005) count as closed.
            if (Math.Abs(firstPoint.X - lastPoint.X) >= 0.01 || Math.Abs(firstPoint.Y - lastPoint.Y) >= 0.01)
            {
                vertices = vertices.ToList();
                vertices.Add(vertices.First());
            }
            
            // The closed outline is extruded from LoZ up to HiZ.
            var model = new GeometryModel3D
            {
                Geometry = WpfHelixHelpers.CreateExtrudedPolygon(vertices, obstacle.LoZ, obstacle.HiZ),
                Material = material
            };

            return model;
        }

        /// <summary>
        /// Puts the obstacle's Id beside it: the text starts at the obstacle position, moves
        /// distanceFromWall along the direction of the shortest polygon edge, and uses that same
        /// direction as its up vector, so it lines up with the short side.
        /// </summary>
        Model3D CreateObstacleTextModel(Obstacle obstacle, double textHeight, double distanceFromWall)
        {
            var middlePoint = obstacle.Position.ToPoint2Double().ToPoint2D();
            // When several edges share the shortest length, OrderBy keeps their original order and
            // the first one wins.
            var direction = obstacle.Polygon2D.Edges.OrderBy(edge => edge.Length).First().Direction;
            var textPoint = middlePoint + direction * distanceFromWall;

            var textVisual = new TextVisual3D
            {
                Text = obstacle.Id ?? "",
                Position = new Point3D(textPoint.X, textPoint.Y, 100),
                Height = textHeight * 3,
                UpDirection = new Vector3D(direction.X, direction.Y, 0),
                Transform = new ScaleTransform3D(100, 100, 100),
                FontWeight = FontWeights.SemiBold,
                Foreground = new SolidColorBrush(System.Windows.Media.Colors.DarkOrange)
            };

            return textVisual.Content;

        }
    }
}
