/*
 * Opens the main window only when Utils.DBExists returns true; otherwise the program ends at once.
 */
using System;
using System.Windows.Forms;

namespace Milonit
{
	static class Program
	{
		[STAThread]
		static void Main()
		{
			Application.EnableVisualStyles();
			Application.SetCompatibleTextRenderingDefault(false);
			if (!Utils.DBExists())
				return;
			Application.Run(new MainForm());
		}
	}
}
