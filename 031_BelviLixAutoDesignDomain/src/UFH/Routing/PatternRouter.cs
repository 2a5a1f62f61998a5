/*
 * Builds and stores the pattern for one simulation block. UpdatePattern rejects disabled or
 * near-zero-sized blocks. GeneratePattern then converts obstacles, room outlines, entry points and
 * room walls into block-local coordinates, feeds them to an L-shape director, and runs the L-shape
 * generator section by section. The block's FlagValidBoundary is shared state: it is set true
 * before generation and can be cleared along the way. When it is false at the end, the route and
 * filled area are emptied before the pattern is assigned and the block is passed to the validation
 * service.
 */
using BelviLix.AutoDesign.Domain.Exceptions;
using BelviLix.AutoDesign.Domain.Services.Polygons;
using BelviLix.AutoDesign.Domain.UFH.Interfaces;
using BelviLix.AutoDesign.Domain.UFH.Interfaces.Enums;
using BelviLix.AutoDesign.Domain.UFH.Routing.Interfaces;
using BelviLix.AutoDesign.Engine.Interfaces;
using BelviLix.AutoDesign.Engine.Interfaces.Patterns;
using BelviLix.AutoDesign.Models.Extensions;
using BelviLix.AutoDesign.Engine.Shared.Models;
using BelviLix.AutoDesign.Engine.Shared.Services;
using BelviLix.AutoDesign.Math.Models;
using MathNet.Spatial.Euclidean;
using System;
using System.Collections.Generic;
using System.Linq;
using Point2D = MathNet.Spatial.Euclidean.Point2D;
using BelviLix.AutoDesign.Engine.Interfaces.Models;
using BelviLix.AutoDesign.Domain.UFH.Extensions;

namespace BelviLix.AutoDesign.Domain.UFH.Routing
{
    public class PatternRouter
    {
        private ISimulationBlockValidationService _simulationBlockValidationService;

        public PatternRouter(ISimulationBlockValidationService simulationBlockValidationService)
        {
            _simulationBlockValidationService = simulationBlockValidationService;
        }

        public void UpdatePattern(
            SimulationBlock simBlock,
            List<Space> rooms,
            List<(int, List<Vector3>)> obstacles,  //ObjectId, ObjectCorners
            List<Vector3> roomWorldPoints
        )
        {
            #region Validate SimBlock

            if (!simBlock.FlagEnable)
            {
                simBlock.FlagValidBoundary = false;
                return;
            }
            // A block measuring 0.05 by 2 fails here because one side is under 0.1; the existing
            // Pattern is left as it was.
            if (simBlock.Size.X < 0.1f || simBlock.Size.Y < 0.1f)
            {
                simBlock.FlagValidBoundary = false;
                return;
            }

            #endregion Validate SimBlock

            simBlock.FlagValidBoundary = true;
            Pattern pattern = GeneratePattern(simBlock, rooms, obstacles, roomWorldPoints);

            simBlock.Pattern = pattern;
            _simulationBlockValidationService.ValidateSimulationBlock(simBlock);
        }

        private Pattern GeneratePattern(
            SimulationBlock simBlock,
            List<Space> rooms,
            List<(int, List<Vector3>)> obstacles,
            List<Vector3> roomWorldPoints
            )
        {
            var patternDirector = new LShapePatternDirector(simBlock.PatternOptions);

            obstacles.ForEach(tuple =>
            {
                // Only objects whose id is lower than the block's own are registered; ids above
                // zero are flagged as simulation blocks.
                if (tuple.Item1 < simBlock.ObjectID)
                {
                    var localPoints = new List<Vector3>();
                    simBlock.TransformToObjectCoords(tuple.Item2, localPoints);
                    patternDirector.PatternRouteConstrains.AddObstaclePoints(tuple.Item1, localPoints, false, tuple.Item1>0);
                }
            });

            // Rooms are registered as room obstacles after the plain obstacles, so a room whose id
            // was already added above keeps its earlier entry.
            rooms.Select(r => (r.ObjectID, r.GetWorldPolygon().GetPoints())).ToList().ForEach(tuple =>
            {
                var localPoints = new List<Vector3>();
                simBlock.TransformToObjectCoords(tuple.Item2, localPoints);
                patternDirector.PatternRouteConstrains.AddObstaclePoints(tuple.Item1, localPoints, true, false);
            });

            // Every room writes its entry point and each write replaces the last, so the final
            // room in the list supplies the entry point used.
            rooms.ForEach(r =>
            {
                var entryPoint = r.EntryPoint.GetWorldValue();
                Point2D point = simBlock.TransformToObjectCoords(new Point2D(entryPoint.X, entryPoint.Y));
                patternDirector.PatternRouteConstrains.AddRoomEntryPoint(new Vector3(point.X, point.Y, 0));
            });

            List<Vector3> wallPoints = new List<Vector3>();
            simBlock.TransformToObjectCoords(roomWorldPoints, wallPoints);
            patternDirector.PatternRouteConstrains.AddRoomWalls(wallPoints);
            
            bool generate = simBlock.FlagValidBoundary;
            var generator = new LShapePatternGenerator(simBlock.PatternOptions);
            generator.SetPatternDirector(patternDirector);
            // Runs until the generator reports no further section or the block's boundary flag is
            // cleared.
            while (generate)
            {
                generate = generator.GenerateNextSection();
                if (!simBlock.FlagValidBoundary)
                {
                    generate = false;
                }
            }

            // Fewer than three distinct points cannot enclose an area, so such a result marks the
            // block invalid.
            if (patternDirector.Pattern.FilledArea.Distinct().Count() < 3)
            {
                simBlock.FlagValidBoundary = false;
            }

            if (!simBlock.FlagValidBoundary)
            {
                // CollisionArea is not cleared here.
                patternDirector.Pattern.Route.Clear();
                patternDirector.Pattern.FilledArea.Clear();
            }

            return patternDirector.Pattern;
        }
    }
}
