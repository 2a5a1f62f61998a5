/*
 * Edits the paths of a CPaths object in four tabs, each holding a list of path entries. Entries
 * are filled with display paths, which are relative to the root where they contain it, and the
 * lists are told to apply their edits when the form closes.
 */
using System.Windows.Forms;

namespace PelviNix
{
	public partial class PathsFrm : Form
	{
		private CPaths m_Paths;
		private PathListUC m_CommonPuc;
		private PathListUC m_hpvPuc;
		private PathListUC m_elePuc;
		private PathListUC m_sdPuc;

		public CPaths Paths { get { return m_Paths; } }

		public PathsFrm(CPaths pPaths)
		{
			InitializeComponent();

			m_Paths = pPaths;
			LocalDataFolderLbl.Text = m_Paths.GetRootPath();

			m_CommonPuc = new PathListUC();
			AddPath(m_CommonPuc, ePaths.PropSetConfigurations);
			AddPath(m_CommonPuc, ePaths.RoomTemplates);
			CommonTP.Controls.Add(m_CommonPuc);
			m_CommonPuc.Dock = DockStyle.Fill;

			m_hpvPuc = new PathListUC();
			AddPath(m_hpvPuc, ePaths.HpvTemplates);
			AddPath(m_hpvPuc, ePaths.HpvUserSymbols);
			AddPath(m_hpvPuc, ePaths.Hpv2dSymbols);
			AddPath(m_hpvPuc, ePaths.HpvExportConfigurations);
			HpvTP.Controls.Add(m_hpvPuc);
			m_hpvPuc.Dock = DockStyle.Fill;

			m_elePuc = new PathListUC();
			AddPath(m_elePuc, ePaths.ElectricalTemplates);
			AddPath(m_elePuc, ePaths.Electrical2dSymbols);
			AddPath(m_elePuc, ePaths.Electrical3dSymbols);
			AddPath(m_elePuc, ePaths.ElectricalUserSymbols);
			AddPath(m_elePuc, ePaths.CdDwgTemplates);
			AddPath(m_elePuc, ePaths.CdPartTemplates);
			ElectricalTP.Controls.Add(m_elePuc);
			m_elePuc.Dock = DockStyle.Fill;

			m_sdPuc = new PathListUC();
			AddPath(m_sdPuc, ePaths.SdTemplates);
			AddPath(m_sdPuc, ePaths.Sd2dSymbols);
			AddPath(m_sdPuc, ePaths.SdUserSymbols);
			AddPath(m_sdPuc, ePaths.SdDwgTemplates);
			SystemDesignerTP.Controls.Add(m_sdPuc);
			m_sdPuc.Dock = DockStyle.Fill;


		}

		private void AddPath(PathListUC pPuc, ePaths pId)
		{
			// Relative display paths can be stored back because validated SetPath retries with the
			// root put in front.
			pPuc.AddPath(pId, m_Paths.GetDisplayPath(pId));
		}


		/// <summary>
		/// The close reason is not checked, so the lists apply their edits however the form is
		/// closed.
		/// </summary>
		private void PathsFrm_FormClosing(object sender, FormClosingEventArgs e)
		{
			m_CommonPuc.SetPaths();
			m_hpvPuc.SetPaths();
			m_elePuc.SetPaths();
			m_sdPuc.SetPaths();
		}


	}
}
