/*
 * Prompts the user to pick ducts, reads each qualifying part's system ID, system type, sizing
 * airflow and sizing pressure drop through MagiComUtils, and keeps them per system in one AirSides
 * object. The object is then turned into a DuctValues result. Selecting repeats until the user
 * cancels, or until an empty selection is made after both a supply and an extract system have been
 * found. A cancel gives all-zero values. Picks made across several selections add to the same
 * AirSides.
 */
using System;
using BelviLix.Plugins.CAD.Utils;
using BelviLix.Plugins.MCCAD;
using BelviLix.Plugins.MagiDefines;
using BelviLix.Plugins.Models;
using DalneNex.Connect.Common.Models;
using PluginCommon = BelviLix.Plugins;

namespace DalneNex.Connect.AutoCAD
{
    public class InputData
    {
		public DuctValues GetAirFlowsAndPressuresFromDucts(string statusBarTip)
		{
			AirSides airSides = new AirSides();
			// An empty selection only ends the loop once both system types exist; before that the
			// user is prompted again.
			while (true)
			{
				SelectObjectsRetVal selectObjectsRetVal = SelectObjectsRetVal.OK;
				AcadHandlesList selectedItems = ACADUtils.SelectObjects(statusBarTip, out selectObjectsRetVal, true);
				if (selectObjectsRetVal == SelectObjectsRetVal.Cancel)
				{
					// A null value marks the cancel, so the all-zero result below is returned.
					airSides = null;
					break;
				}
				if (selectObjectsRetVal == SelectObjectsRetVal.NoEntries && airSides.SupplyAirSide.SystemFound(EWA_SystemType.Supply) && airSides.ExtractAirSide.SystemFound(EWA_SystemType.Extract))
				{
					break;
				}
				if (selectObjectsRetVal == SelectObjectsRetVal.OK && selectedItems.Count >= 0)
				{
					GetDataFromACADObjects(selectedItems, ref airSides);
				}
			}
			if (airSides == null)
			{
				return new DuctValues
				{
					OutdoorPressureDrop = 0,
					SupplyAirflow = 0,
					SupplyPressureDrop = 0,
					ExtractAirflow = 0,
					ExtractPressureDrop = 0,
					ExhaustPressureDrop = 0
				};
			}
			// Each value is converted to an integer and then made non-negative, so a reading of
			// -120 is reported as 120.
			return new DuctValues
			{
				OutdoorPressureDrop = Math.Abs(Convert.ToInt32(airSides.SupplyAirSide.GetOutdoorSystemPressureDrop())),
				SupplyAirflow = Math.Abs(Convert.ToInt32(airSides.SupplyAirSide.GetSupplySystemAirFlow())),
				SupplyPressureDrop = Math.Abs(Convert.ToInt32(airSides.SupplyAirSide.GetSupplySystemPressureDrop())),
				ExtractAirflow = Math.Abs(Convert.ToInt32(airSides.ExtractAirSide.GetExtractSystemAirFlow())),
				ExtractPressureDrop = Math.Abs(Convert.ToInt32(airSides.ExtractAirSide.GetExtractSystemPressureDrop())),
				ExhaustPressureDrop = Math.Abs(Convert.ToInt32(airSides.ExtractAirSide.GetExhaustSystemPressureDrop()))
			};
		}

		private void GetDataFromACADObjects(AcadHandlesList selectedHandles, ref AirSides airSides)
		{
			PluginCommon.MagiCOM.MagiComUtils instance = PluginCommon.MagiCOM.MagiComUtils.GetMagiComUtilsInstance();
			try
			{
				for (int i = 0; i < selectedHandles.Count; i++)
				{
					string partHandle = selectedHandles[i];
					string partAttribute = instance.GetPartAttribute<string>(partHandle, "/Part/Class/Name");
					string partAttribute2 = instance.GetPartAttribute<string>(partHandle, "/Part/System/ID", string.Empty);
					// Parts with no class name are skipped. So are parts whose system ID is
					// already held, so each system takes its values from the first qualifying part
					// seen.
					if (string.IsNullOrEmpty(partAttribute) || airSides.ContainsSystem(partAttribute2))
					{
						continue;
					}
					// Connectors count only when they are untyped fittings or elbows; segments
					// count only when they are ducts.
					if (!(partAttribute == "MAGIPathwayConnector"))
					{
						if (partAttribute != "MAGIPathwaySegment" || !instance.IsPartOfType(partHandle, "EWAPART_DUCT"))
						{
							continue;
						}
					}
					else
					{
						if (!instance.IsPartOfType(partHandle, "EWAPART_UNTYPEDFITTING") && !instance.IsPartOfType(partHandle, "EWAPART_ELBOW"))
						{
							continue;
						}
					}
					double partAttribute3 = instance.GetPartAttribute(partHandle, "/Part/qv_SizingFlow/ls", 0.0);
					double partAttribute4 = instance.GetPartAttribute(partHandle, "/Part/p_SizingFlow/Pa", 0.0);
					// A missing system type falls back to the value -1 cast to EWA_SystemType.
					EWA_SystemType partAttribute5 = instance.GetPartAttribute(partHandle, "/Part/System/Type/ID", (EWA_SystemType)(-1));
					airSides.AddSystem(partAttribute2, partAttribute5, partAttribute3, partAttribute4);
				}
			}
			catch (Exception)
			{
				// Any failure while reading attributes or adding a system reaches the caller as
				// this single message.
				throw new PluginCommon.ApplicationException("Airflow of the selected duct connection is zero or not calculated. Please calculate first the duct flow summation.");
			}
		}
	}
}
