namespace PelviNix
{
	/// <summary>
	/// Ids of the paths the settings dialogs edit; Invalid is the fallback of CPaths.GetPathDefinition.
	/// </summary>
	public enum ePaths
	{
		Invalid,
		LocalData,
		LocalProductDbs,
		PropSetConfigurations,
		RoomTemplates,
		HpvTemplates,
		Hpv2dSymbols,
		HpvUserSymbols,
		HpvExportConfigurations,
		ElectricalTemplates,
		Electrical2dSymbols,
		Electrical3dSymbols,
		ElectricalUserSymbols,
		CdDwgTemplates,
		CdPartTemplates,
		SdTemplates,
		Sd2dSymbols,
		SdUserSymbols,
		SdDwgTemplates
	}

	/// <summary>
	/// Whether a path is picked as a folder, a file, or either.
	/// </summary>
	public enum FileOrFolderSelectionMode
	{
		Folder,
		File,
		Both
	}

	/// <summary>
	/// Look of the host's ribbon icons (the Iconset_Classic/Iconset_Modern images).
	/// </summary>
	public enum RibbonStyle
	{
		Classic,
		Modern
	}
}
