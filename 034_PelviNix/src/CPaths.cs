/*
 * Keeps a fixed table of known path kinds, each with its captions and selection mode, and for each
 * instance a map from path id to the path chosen for it. SetPath stores a path and can check it
 * against the file system, retrying with the root path put in front if the path as given is not
 * found. GetDisplayPath does the reverse and cuts the root off for display. SetRootPath replaces
 * the root and rewrites every stored path that contained the old root. Relative paths can only be
 * resolved once the root is set.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace PelviNix
{
	public class CPaths
	{
		/// <summary>
		/// Static, so it is shared by every CPaths instance; the root is stored in m_Paths under
		/// this id like any other path.
		/// </summary>
		public static ePaths RootPathId = ePaths.LocalData;

		/// <summary>
		/// Holds only ids that have been set; GetPath returns an empty string for the rest.
		/// </summary>
		private Dictionary<ePaths, String> m_Paths = new Dictionary<ePaths, string>();

		/// <summary>
		/// Ids with no file mode and filter given use the shorter constructor; the Invalid entry is
		/// the fallback for unknown ids.
		/// </summary>
		private static Dictionary<ePaths, CPathDefinition> PathDefinitions = new Dictionary<ePaths, CPathDefinition>()
		{
			{ePaths.Invalid, new CPathDefinition(ePaths.Invalid, "Invalid Path Definition", "Invalid Path Definition")},

			{ePaths.LocalData, new CPathDefinition(ePaths.LocalData, Properties.PathCaptions.Caption_LocalData, Properties.PathCaptions.Select_LocalData)},
			{ePaths.LocalProductDbs, new CPathDefinition(ePaths.LocalProductDbs, Properties.PathCaptions.Caption_LocalProductDbs, Properties.PathCaptions.Select_LocalProductDbs )},
			{ePaths.PropSetConfigurations, new CPathDefinition(ePaths.PropSetConfigurations, Properties.PathCaptions.PropSetConfigurations, Properties.PathCaptions.Select_PropSetConfigurations)},
			{ePaths.RoomTemplates, new CPathDefinition(ePaths.RoomTemplates, Properties.PathCaptions.Caption_RoomTemplates, Properties.PathCaptions.Select_RoomTemplates, FileOrFolderSelectionMode.Both, Properties.PathCaptions.Filetypes_ProjectFiles + "|*.mrd")},

			{ePaths.HpvTemplates, new CPathDefinition(ePaths.HpvTemplates, Properties.PathCaptions.Caption_HpvTemplates, Properties.PathCaptions.Select_HpvTemplates, FileOrFolderSelectionMode.Both, Properties.PathCaptions.Filetypes_ProjectFiles + "|*.epj")},
			{ePaths.Hpv2dSymbols, new CPathDefinition(ePaths.Hpv2dSymbols, Properties.PathCaptions.Caption_Hpv2dSymbols, Properties.PathCaptions.Select_Hpv2dSymbols )},
			{ePaths.HpvUserSymbols, new CPathDefinition(ePaths.HpvUserSymbols, Properties.PathCaptions.Caption_HpvUserSymbols, Properties.PathCaptions.Select_HpvUserSymbols)},
			{ePaths.HpvExportConfigurations, new CPathDefinition(ePaths.HpvExportConfigurations, Properties.PathCaptions.Caption_HpvExportConfigurations, Properties.PathCaptions.Select_HpvExportConfigurations, FileOrFolderSelectionMode.File, Properties.PathCaptions.Filetypes_IniFiles + "|*.ini")},

			{ePaths.ElectricalTemplates, new CPathDefinition(ePaths.ElectricalTemplates, Properties.PathCaptions.Caption_ElectricalTemplates, Properties.PathCaptions.Select_ElectricalTemplates, FileOrFolderSelectionMode.Both, Properties.PathCaptions.Filetypes_ProjectFiles + "|*.mep")},
			{ePaths.Electrical2dSymbols, new CPathDefinition(ePaths.Electrical2dSymbols, Properties.PathCaptions.Caption_Electrical2dSymbols, Properties.PathCaptions.Select_Electrical2dSymbols)},
			{ePaths.Electrical3dSymbols, new CPathDefinition(ePaths.Electrical3dSymbols, Properties.PathCaptions.Caption_Electrical3dSymbols, Properties.PathCaptions.Select_Electrical3dSymbols) },
			{ePaths.ElectricalUserSymbols, new CPathDefinition(ePaths.ElectricalUserSymbols, Properties.PathCaptions.Caption_ElectricalUserSymbols, Properties.PathCaptions.Select_ElectricalUserSymbols)},
			{ePaths.CdDwgTemplates, new CPathDefinition(ePaths.CdDwgTemplates, Properties.PathCaptions.Caption_CdDwgTemplates, Properties.PathCaptions.Select_CdDwgTemplates) },
			{ePaths.CdPartTemplates, new CPathDefinition(ePaths.CdPartTemplates, Properties.PathCaptions.Caption_CdPartTemplates, Properties.PathCaptions.Select_CdPartTemplates) },

			{ePaths.SdTemplates, new CPathDefinition(ePaths.SdTemplates, Properties.PathCaptions.Caption_SdTemplates, Properties.PathCaptions.Select_SdTemplates, FileOrFolderSelectionMode.Both, Properties.PathCaptions.Filetypes_ProjectFiles + "|*.msd")},
			{ePaths.Sd2dSymbols, new CPathDefinition(ePaths.Sd2dSymbols, Properties.PathCaptions.Caption_Sd2dSymbols, Properties.PathCaptions.Select_Sd2dSymbols) },
			{ePaths.SdUserSymbols, new CPathDefinition(ePaths.SdUserSymbols, Properties.PathCaptions.Caption_SdUserSymbols, Properties.PathCaptions.Select_SdUserSymbols) },
			{ePaths.SdDwgTemplates, new CPathDefinition(ePaths.SdDwgTemplates, Properties.PathCaptions.Caption_SdDwgTemplates, Properties.PathCaptions.Select_SdDwgTemplates) }
		};


		public CPaths()
		{
		}

		public static CPathDefinition GetPathDefinition(ePaths pId)
		{
			CPathDefinition rvPD;
			if (PathDefinitions.TryGetValue(pId, out rvPD))
			{
				return rvPD;
			}
			else
			{
				// The recursion ends at once, because Invalid is a key of PathDefinitions.
				return GetPathDefinition(ePaths.Invalid);
			}
		}

		public bool SetRootPath(string pPath)
		{
			// The old root is read before SetPath overwrites it, since it is needed to rewrite the
			// other paths.
			var oldRootPath = GetRootPath();

			if (! SetPath(RootPathId, pPath))
			{
				return false;
			}

			// New values are gathered in tmpDict and written in the second loop, so m_Paths is not
			// modified while it is being enumerated.
			var ptsDict = m_Paths.GetEnumerator();
			Dictionary<ePaths, String> tmpDict = new Dictionary<ePaths, string>();
			while (ptsDict.MoveNext())
			{
				if (ptsDict.Current.Key == RootPathId)
				{
					continue;
				}

				// An empty old root is skipped, because Replace with an empty search string
				// throws; paths not containing the old root keep their value.
				if (!string.IsNullOrEmpty(oldRootPath) && ptsDict.Current.Value.Contains(oldRootPath))
				{
					// For example, with old root "C:\Data" and new root "D:\Work", "C:\Data\Sym"
					// becomes "D:\Work\Sym"; every occurrence is replaced.
					var newPath = ptsDict.Current.Value.Replace(oldRootPath, pPath);
					tmpDict.Add(ptsDict.Current.Key, newPath);
				}
			}
			ptsDict.Dispose();

			var tempDictIterator = tmpDict.GetEnumerator();
			while (tempDictIterator.MoveNext())
			{
				m_Paths[tempDictIterator.Current.Key] = tempDictIterator.Current.Value;
			}

			return true;
		}

		public bool SetPath(ePaths pId, string pPath)
		{
			return SetPath(pId, pPath, true);
		}

		public bool SetPath(ePaths pId, string pPath, bool pValidate)
		{
			CPathDefinition def;
			if (PathDefinitions.TryGetValue(pId, out def))
			{
				// Without validation any string, even one naming nothing on disk, is stored as
				// given.
				if (! pValidate)
				{
					SetPathToDict(pId, pPath);
					return true;
				}

				if (IsPathValid(def.SelectionMode, pPath))
				{
					SetPathToDict(pId, pPath);
					return true;
				}

				// Plain concatenation with no separator added, which fits display paths such as
				// "\Sym" produced by GetDisplayPath.
				pPath = GetRootPath() + pPath;
				if (IsPathValid(def.SelectionMode, pPath))
				{
					SetPathToDict(pId, pPath);
					return true;
				}
			}
			else
			{
				return false;
			}
			// On failure the previously stored path for pId stays unchanged.
			return false;
		}

		private void SetPathToDict(ePaths pId, string pPath)
		{
			if (m_Paths.ContainsKey(pId))
			{
				m_Paths[pId] = pPath;
				return;
			}

			m_Paths.Add(pId, pPath);
		}

		private bool IsPathValid(FileOrFolderSelectionMode pSelectionMode, string pPath)
		{
			if (pSelectionMode == FileOrFolderSelectionMode.File)
			{
				return File.Exists(pPath);
			} 
			else if (pSelectionMode == FileOrFolderSelectionMode.Folder)
			{
				return Directory.Exists(pPath);
			}
			else
			{
				// Reached for Both and any other mode: either a file or a folder passes.
				return File.Exists(pPath) || Directory.Exists(pPath);
			}
		}

		public string GetDisplayPath(ePaths pId)
		{
			if (pId == RootPathId)
			{
				return GetRootPath();
			}

			var path = GetPath(pId);
			var root = GetRootPath();

			// With no root set the root is "", Contains is true and Substring(0) returns the whole
			// path. With root "C:\Data", "C:\Data\Sym" is shown as "\Sym".
			if (path.Contains(root))
			{
				return path.Substring(root.Length);
			}

			return path;


		}

		public string GetRootPath()
		{
			return GetPath(RootPathId);
		}

		public string GetPath(ePaths pId)
		{
			string rv;
			if (m_Paths.TryGetValue(pId, out rv))
			{
				return rv;
			}
			return "";
		}







	}
}
