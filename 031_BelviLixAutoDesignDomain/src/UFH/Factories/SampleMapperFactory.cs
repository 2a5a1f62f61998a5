/*
 * Picks a sample mapper for an action, first by parsing the action name as an ActionType and,
 * failing that, by matching the action's length against the member count of each action-setting
 * enum. A new mapper is built on each call. The result is null when neither the name nor the
 * length matches.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BelviLix.AutoDesign.Domain.UFH.Actions;
using BelviLix.AutoDesign.Domain.UFH.Enums;
using BelviLix.AutoDesign.Engine.Interfaces.MPC;

namespace BelviLix.AutoDesign.Domain.UFH.Factories
{
  internal class SampleMapperFactory : ISampleMapperFactory
  {
    private readonly Dictionary<IControlDefinition, ISampleMapper> _mappers = new();
    public SampleMapperFactory()
    {
    }
    /// <summary>
    /// Dynamically creates SampleMapper based on:
    ///   - actionName if one of predefined
    ///   - actionLength if matches predefined actions && actionName was not recognised
    /// </summary>
    /// <param name="actionName"></param>
    /// <param name="actionLength"></param>
    /// <returns></returns>
    public ISampleMapper Create(string  actionName, int actionLength)
    {
      ISampleMapper? sampleMapper = null;
      // An empty name skips parsing. Enum.TryParse also accepts numeric strings, and a parsed
      // ActionType outside the four cases leaves the mapper null so the length rule below still
      // runs.
      if (actionName != "" && Enum.TryParse(actionName, out ActionType actionType))
      {
        switch (actionType)
        {
          case ActionType.SampleOneSimulationBlock:
            sampleMapper = new ActionSettingSampleOneSimulationBlockMapper();
            break;
          case ActionType.SampleTwoSimulationBlockOneColdWall:
            sampleMapper = new ActionSettingSampleTwoSimulationOneColdWallBlockMapper();
            break;
          case ActionType.SampleTwoSimulationBlockTwoColdWalls:
            sampleMapper = new ActionSettingSampleTwoSimulationTwoColdWallsBlockMapper();
            break;
          case ActionType.SampleSimulationBlockDynamic:
            sampleMapper = new ActionSettingSimulationBlocksMapper();
            break;
        }
      }
      // If actionName did not match the type, try to re-call mapper based on length of action
      if (sampleMapper == null)
      {
        // The checks run in order and the first match wins, so if two of these enums had the same
        // member count the earlier mapper would always be chosen.
        var len = actionLength;
        if (len == Enum.GetValues<ActionSettingSampleOneSimulationBlock>().Count())
        {
          sampleMapper = new ActionSettingSampleOneSimulationBlockMapper();
        }
        else if (len == Enum.GetValues<ActionSettingSampleTwoSimulationBlockOneColdWall>().Count())
        {
          sampleMapper = new ActionSettingSampleTwoSimulationOneColdWallBlockMapper();
        }
        else if (len == Enum.GetValues<ActionSettingSampleTwoSimulationBlockTwoColdWalls>().Count())
        {
          sampleMapper = new ActionSettingSampleTwoSimulationTwoColdWallsBlockMapper();
        }
        else if (len == Enum.GetValues<ActionSettingSimulationBlocks>().Count()*2)
        {
          // The dynamic block layout is matched on twice its enum's member count; with n members a
          // length of 2n selects this mapper.
          sampleMapper = new ActionSettingSimulationBlocksMapper();
        }
        else
        {
          sampleMapper = null;
        }
      }
      // Null is returned when neither the name nor the length matched, so callers must handle a
      // missing mapper.
      return sampleMapper;
    }
  }
}
