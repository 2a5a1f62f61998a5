/*
 * Builds the pattern for a simulation block. UpdatePattern rejects disabled or undersized blocks,
 * then GeneratePattern picks a director and generator from the first room's pattern type. It loads
 * obstacles, room outlines, entry points and walls into the director's constraints in block-local
 * coordinates, then runs the generator until it stops. The resulting Pattern is stored on the
 * block and then validated.
 */
using System.Collections.Generic;
using System.Linq;
using BelviLix.AutoDesign.Domain.Common.Extensions;
using BelviLix.AutoDesign.Domain.UFH.Enums;
using BelviLix.AutoDesign.Domain.UFH.Interfaces;
using BelviLix.AutoDesign.Domain.UFH.Models;
using BelviLix.AutoDesign.Domain.UFH.Routing.Interfaces;
using BelviLix.AutoDesign.Math.Models;

namespace BelviLix.AutoDesign.Domain.UFH.Routing
{
    /// <summary>
    /// Generates the infinite pattern for the simulation block
    /// </summary>
    public class PatternRouter
    {
        private ISimulationBlockValidationService _simulationBlockValidationService;

        public PatternRouter(ISimulationBlockValidationService simulationBlockValidationService)
        {
            _simulationBlockValidationService = simulationBlockValidationService;
        }

        public void UpdatePattern(SimulationBlock simBlock, List<Space> rooms, List<(int, List<Vector3>)> obstacles,
            List<Vector3> roomWorldPoints)
        {
            if (!simBlock.FlagEnable)
            {
                simBlock.FlagValidBoundary = false;
                return;
            }

            // Both sides must reach 10 * 0.01 = 0.1. A block of 0.05 by 2 fails on X and is marked
            // invalid without generating.
            float minSize = 10.0f * 0.01f;
            if ((simBlock.Size.X < minSize) || (simBlock.Size.Y < minSize)) {
                simBlock.FlagValidBoundary = false;
                return;
            }

            simBlock.FlagValidBoundary = true;

            var pattern = GeneratePattern(simBlock, rooms, obstacles, roomWorldPoints);
            // Reads the entry point that GeneratePattern has just moved and stored on the first
            // room, so this step must come after generation.
            if (rooms[0].TargetRoutingPattern is PatternType.SpiralCW or PatternType.SpiralCounterCW) {
                simBlock.ConnectionPointPosition = rooms[0].GetMovedEntryPoint();
            }

            simBlock.Pattern = pattern;

            _simulationBlockValidationService.ValidateSimulationBlock(simBlock);
        }

        public (IPatternDirector, IPatternGenerator) getDirectorAndGenerator(string patternType, PatternOptions options)
        {
            // Matches by substring, ignoring case, and tests spiral before lrow. Any name
            // containing spiral gets the spiral pair, and any name matching neither falls back to
            // the row pair.
            if (patternType.ToLower().Contains("spiral"))
            {
                var director = new SpiralPatternDirector(options);
                var generator = new SpiralPatternGenerator(options);
                return (director, generator);
            }

            if (patternType.ToLower().Contains("lrow"))
            {
                var director = new LShapePatternDirector(options);
                var generator = new LShapePatternGenerator(options);
                return (director, generator);
            }
            else
            {
                var director = new RowPatternDirector(options);
                var generator = new RowPatternGenerator(options);
                return (director, generator);
            }
        }

        public Pattern GeneratePattern(SimulationBlock simBlock, List<Space> rooms,
            List<(int, List<Vector3>)>? obstacles, List<Vector3> roomWorldPoints)
        {
            var patternType = rooms[0].TargetRoutingPattern.ToString();
            // Written before the director and generator are built, since both receive this same
            // options instance.
            simBlock.PatternOptions.MinSegmentLength = rooms[0].minimumSegmentLength;
            simBlock.PatternOptions.RevitAnglesMode = rooms[0].revitAnglesMode;
            bool running;

            var (patternDirector, patternGenerator) = getDirectorAndGenerator(patternType, simBlock.PatternOptions);

            obstacles.ForEach(tuple =>
            {
                // Only obstacles with an ID lower than this block's are added, and a positive ID
                // marks the obstacle as a simulation block.
                if (tuple.Item1 < simBlock.ObjectID)
                {
                    var objectLocalPoints = new List<Vector3>();
                    simBlock.TransformToObjectCoords(tuple.Item2, objectLocalPoints);
                    patternDirector.PatternRouteConstrains.AddObstaclePoints(tuple.Item1, objectLocalPoints, false, tuple.Item1 > 0);
                }
            });

            rooms.Select(r => (r.ObjectID, r.GetWorldPolygon().GetPoints())).ToList().ForEach(tuple =>
            {
                var objectLocalPoints = new List<Vector3>();
                simBlock.TransformToObjectCoords(tuple.Item2, objectLocalPoints);
                patternDirector.PatternRouteConstrains.AddObstaclePoints(tuple.Item1, objectLocalPoints, true, false);
            });
            rooms.ForEach(room =>
            {
                var entryPoint = room.EntryPoint.GetWorldValue();
                // Z is forced to 0 before and after the transform. Each room overwrites the
                // previous entry point, so the last room's entry point is used.
                var localEntryPoint = simBlock.TransformToObjectCoords(new Vector3(entryPoint.X, entryPoint.Y, 0));
                patternDirector.PatternRouteConstrains.AddRoomEntryPoint(new Vector3(localEntryPoint.X, localEntryPoint.Y, 0));
            });

            // Room walls are supplied only when the wall list is non-empty and the generation
            // angle is not 90 degrees.
            if (roomWorldPoints.Count > 0 && simBlock.PatternOptions.GenerationAngleDegrees != 90)
            {
                var localRoomPoints = new List<Vector3>();
                simBlock.TransformToObjectCoords(roomWorldPoints, localRoomPoints);
                patternDirector.PatternRouteConstrains.AddRoomWalls(localRoomPoints);
            }


            running = simBlock.FlagValidBoundary;
            patternGenerator.SetPatternDirector(patternDirector);
            // Stops when GenerateNextSection returns false or when generation clears the block's
            // valid flag.
            while (running) // While simulation is okay
            {
                running = patternGenerator.GenerateNextSection(); // Generate Pattern all way
                if (!simBlock.FlagValidBoundary) { running = false; }             
            }

            // Validate enough points
            if (patternDirector.Pattern.FilledArea.Distinct().Count() < 3)
            {
                // Duplicates are ignored in this count, so a four-point outline with only two
                // distinct points fails.
                simBlock.FlagValidBoundary = false;
            }

            // Invalid so remove all points.
            if (!simBlock.FlagValidBoundary)
            {
                // Route and FilledArea are emptied, but the same pattern object is still returned
                // and stored on the block.
                patternDirector.Pattern.Route.Clear();
                patternDirector.Pattern.FilledArea.Clear();
            }
            
            // Runs even for an invalid block. It converts whatever entry point the constraints
            // hold back to world coordinates and writes it onto the first room.
            rooms[0].SetMovedEntryPoint(
                simBlock.TransformToWorldCoords(patternDirector.PatternRouteConstrains.GetRoomEntryPoint())
                );

            return patternDirector.Pattern;
        }
    }
}
