using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace PelviNix
{
	internal static class Program
	{
		/// <summary>
		/// Windows Forms and its common dialogs need a single-threaded apartment.
		/// </summary>
		[STAThread]
		private static void Main()
		{
			Application.EnableVisualStyles();
			Application.SetCompatibleTextRenderingDefault(false);

			// Started on its own, the dialog is set up the way a host sets it up, through CSimpleInterface.
			CSimpleInterface.InitDialog(new Dictionary<int, string> { { 0, "English" } }, new List<string>());
			CSimpleInterface.StartDialog(new SettingsParams());
		}
	}
}
