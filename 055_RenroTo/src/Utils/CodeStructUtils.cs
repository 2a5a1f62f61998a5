/*
 * Matches parts of a code structure string against expected items, where diameter items are
 * written as D plus a number. GetCodeStructDiameters gives the allowed numbers for each class id,
 * and CheckCodeStruct uses them to accept diameter parts. GetDiameterCount receives a check
 * function through the CheckMaskItem delegate and counts the parts that match.
 */
using RenroTo.Models;
using System.Collections.Generic;
using System.Linq;

namespace RenroTo.Utils;

public static class CodeStructUtils
{
    public delegate bool CheckMaskItem(string inputString, string item);

    /// <summary>
    /// Class ids not listed fall to the default and get two diameters, 1 and 2.
    /// </summary>
    public static List<string> GetCodeStructDiameters(uint classId)
    {
        switch (classId)
        {
            case (uint)EClassId.GRILLE_ROUND:
            case (uint)EClassId.GRILLE_TOP_ROUND:
                return ["1", "2", "3", "4", "5", "6", "7", "8", "9", "10"];
            case (uint)EClassId.PANEL_RECTANGULAR_GRILLE_ONE_ROW:
            case (uint)EClassId.PANEL_RECTANGULAR_GRILLE_ONE_ROW_FLUSH:
            case (uint)EClassId.PANEL_RECTANGULAR_GRILLE_ONE_ROW_SURFACE:
            case (uint)EClassId.PANEL_COMPACT_GRILLE_ONE_ROW:
            case (uint)EClassId.STAR_GRILLE_ONE_ROW:
            case (uint)EClassId.STAR_GRILLE_ONE_ROW_FLUSH:
            case (uint)EClassId.STAR_GRILLE_ONE_ROW_SURFACE:
            case (uint)EClassId.DGR_ROUND_GRILLE_ONE_ROW:
            case (uint)EClassId.DGR_ROUND_GRILLE_ONE_ROW_FLUSH:
            case (uint)EClassId.DGR_ROUND_GRILLE_ONE_ROW_SURFACE:
            case (uint)EClassId.GRILLE_ROUND_LOUVRE_NOZZLE_ONE_ROW:
            case (uint)EClassId.GRILLE_ROUND_LOUVRE_NOZZLE_ONE_ROW_CEILING:
            case (uint)EClassId.GRILLE_TOP_ROUND_ONE_ROW:
                return ["1"];
            case (uint)EClassId.LIUVRE_GRILLE_ONE_ROW:
            case (uint)EClassId.LIUVRE_GRILLE_TWO_ROWS:
            case (uint)EClassId.SWIRLTI_SWIRL_DIFFUSER_TWO_ROWS:
            case (uint)EClassId.SWIRLTI_SWIRL_DIFFUSER_TWO_ROWS_FLUSH:
            case (uint)EClassId.SWIRLTI_SWIRL_DIFFUSER_TWO_ROWS_SURFACE:
            case (uint)EClassId.SWIRLTI_SWIRL_DIFFUSER_THREE_ROWS:
            case (uint)EClassId.SWIRLTI_SWIRL_DIFFUSER_THREE_ROWS_FLUSH:
            case (uint)EClassId.SWIRLTI_SWIRL_DIFFUSER_THREE_ROWS_SURFACE:
                return ["1", "2", "3"];
            case (uint)EClassId.SISD_CEILING_DIFFUSER_FOUR_SLOT_TWO_ROWS:
            case (uint)EClassId.SISD_CEILING_DIFFUSER_FOUR_SLOT_ONE_ROW:
            case (uint)EClassId.CONSIS_CEILING_DIFFUSER_FOUR_SLOT_TWO_ROWS:
            case (uint)EClassId.CONSIS_CEILING_DIFFUSER_ONE_ROW_FLUSH:
            case (uint)EClassId.CONSIS_CEILING_DIFFUSER_ONE_ROW_SURFACE:
                return ["1", "2", "3", "4"];
            default:
                return ["1", "2"];
        }
    }

    public static int GetDiameterCount(CheckMaskItem checkMask, string[] codeStructPartStrings)
    {
        // D parts are counted first. B parts are counted only when no D part matches, so a
        // structure that has both counts just its D parts.
        var diameterCount = codeStructPartStrings.Count(x => checkMask(x, "D"));

        if (diameterCount == 0)
        {
            diameterCount = codeStructPartStrings.Count(x => checkMask(x, "B"));
        }
        return diameterCount;
    }

    /// <summary>
    /// Has the CheckMaskItem signature, so it can be passed directly. As a plain prefix test, item
    /// D matches D1 and D10 alike.
    /// </summary>
    public static bool CheckMcrCodeStruct(string inputString, string item)
    {
        return inputString.StartsWith(item);
    }

    public static bool CheckCodeStruct(string inputString, string item, uint classId, List<string> generalUnits)
    {
        if (!inputString.Equals(item))
        {
            // For item D, a part is accepted when it appears inside some D plus an allowed number.
            // For default class ids those are D1 and D2, so D2 and 1 pass but D3 does not.
            if (!item.Equals("D") || !GetCodeStructDiameters(classId).Any(x => $"D{x}".Contains(inputString)))
            {
                // Any other part must start with the item followed by a colon and contain at least
                // one general unit. For example, item L with part L:mm and units [mm] passes.
                return inputString.StartsWith(item + ":") && generalUnits.Any(inputString.Contains);
            }
        }

        return true;
    }
}
