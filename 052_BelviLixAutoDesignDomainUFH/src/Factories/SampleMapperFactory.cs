/*
 * Picks the sample mapper for an action, first by parsing the action name as an ActionType and,
 * when that yields nothing, by matching the action length against the member count of each
 * action-setting enum. Each call builds a new mapper, and the method returns null when neither
 * route matches.
 */
using System;
using System.Linq;
using System.Collections.Generic;

using BelviLix.AutoDesign.Domain.UFH.Enums;

using BelviLix.AutoDesign.Engine.Interfaces.Domain.MPC;

using BelviLix.AutoDesign.Domain.UFH.Actions;
using BelviLix.AutoDesign.Domain.UFH.Models;


namespace BelviLix.AutoDesign.Domain.UFH.Factories
{
    internal class SampleMapperFactory : ISampleMapperFactory
    {
        private readonly Dictionary<IControlDefinition, ISampleMapper> _mappers = new Dictionary<IControlDefinition, ISampleMapper>();
        
        public SampleMapperFactory()
        {
        }

        public ISampleMapper Create(string actionName, int actionLength)
        {
            // By name
            ISampleMapper mapper = null;
            // Empty names skip parsing, and a name that parses to an ActionType with no case here,
            // such as a numeric string, falls through with mapper still null.
            if (actionName != "" && Enum.TryParse(actionName, out ActionType enumType))
            {
                switch (enumType)
                {
                    case ActionType.SampleOneSimulationBlock:
                        mapper = new ActionSettingSampleOneSimulationBlockMapper();
                        break;
                    case ActionType.SampleTwoSimulationBlockOneColdWall:
                        mapper = new ActionSettingSampleTwoSimulationOneColdWallBlockMapper();
                        break;
                    case ActionType.SampleTwoSimulationBlockTwoColdWalls:
                        mapper = new ActionSettingSampleTwoSimulationTwoColdWallsBlockMapper();
                        break;
                    case ActionType.SampleSimulationBlockSpiral:
                        mapper = new ActionSettingSampleSimulationBlockSpiralMapper();
                        break;
                }
            }

            // By enum
            if (mapper == null)
            {
                // Cases are tried in order, so when two enums have the same member count the first
                // one listed wins: a length equal to the member count of
                // ActionSettingSampleOneSimulationBlock yields that mapper even if a later enum
                // matches as well.
                switch (actionLength)
                {
                    case int c when c == Enum.GetValues<ActionSettingSampleOneSimulationBlock>().Count():
                        mapper = new ActionSettingSampleOneSimulationBlockMapper();
                        break;
                    case int c when c == Enum.GetValues<ActionSettingSampleTwoSimulationBlockOneColdWall>().Count():
                        mapper = new ActionSettingSampleTwoSimulationOneColdWallBlockMapper();
                        break;
                    case int c when c == Enum.GetValues<ActionSettingSampleTwoSimulationBlockTwoColdWalls>().Count():
                        mapper = new ActionSettingSampleTwoSimulationTwoColdWallsBlockMapper();
                        break;
                    case int c when c == Enum.GetValues<ActionSettingSampleSimulationBlockSpiral>().Count():
                        mapper = new ActionSettingSampleSimulationBlockSpiralMapper();
                        break;
                    // An unmatched length returns null, so callers must handle a missing mapper.
                    default:
                        mapper = null;
                        break;
                }
            }
            
            return mapper;
        }
    }
}
