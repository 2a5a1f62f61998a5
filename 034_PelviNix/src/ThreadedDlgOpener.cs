/*
 * Shows a common dialog on a new STA thread and blocks the calling thread until it closes, then
 * returns its result.
 */
using System;
using System.Threading;
using System.Windows.Forms;

namespace PelviNix
{
	class ThreadedDlgOpener
	{
		private class DlgData
		{
			public CommonDialog Dlg;
			public DialogResult Res = DialogResult.Cancel;
		}
		public ThreadedDlgOpener()
		{

		}

		public DialogResult ShowDialog(CommonDialog pDlg)
		{
			DlgData data = new DlgData();
			data.Dlg = pDlg;

			Thread thread = new Thread(ThreadedShowDialog);
			thread.SetApartmentState(ApartmentState.STA);
			thread.Start(data);
			// Join makes data.Res readable only after the dialog thread has written it.
			thread.Join();

			return data.Res;

		}

		private void ThreadedShowDialog(Object pData)
		{
			(pData as DlgData).Res = (pData as DlgData).Dlg.ShowDialog();
		}

	}
}
