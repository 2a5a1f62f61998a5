/*
 * Shows one path entry: a caption taken from the path definition for its id, an editable text box,
 * and a button that passes both to MainFrm for selection.
 */
using System;
using System.Windows.Forms;

namespace PelviNix
{
	public partial class PathUC : UserControl
	{
		private ePaths m_PathId;

		public string Path { get {  return PathTxtBx.Text; } }
		public ePaths PathId { get { return m_PathId; } }

		public PathUC(ePaths pId, string pPath)
		{
			InitializeComponent();
			m_PathId = pId;
			CaptionLbl.Text = CPaths.GetPathDefinition(pId).Caption;
			PathTxtBx.Text = pPath;
		}

		private void SelectPathBtn_Click(object sender, EventArgs e)
		{
			MainFrm.GetInstance().SelectPath(PathTxtBx, m_PathId);
		}
	}
}
