using System;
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
		}
	}
}
