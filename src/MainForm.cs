/*
 * Builds the main window: a right-to-left form with a zoomed logo and a two-item menu whose items
 * pass a file name and a label to Utils.RunProc.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace Milonit
{
	class MainForm : Form
	{
		public MainForm()
		{
			Text = "מילונית";
			RightToLeft = RightToLeft.Yes;
			RightToLeftLayout = true;
			PictureBox logo = new PictureBox();
			logo.Image = Image.FromFile(Utils.LOGO_FILENAME);
			logo.SizeMode = PictureBoxSizeMode.Zoom;
			logo.Dock = DockStyle.Fill;
			MenuStrip menu = new MenuStrip();
			menu.Items.Add("עזרה", null, delegate { Utils.RunProc(Utils.HELP_FILENAME, "העזרה"); });
			menu.Items.Add("רישיון", null, delegate { Utils.RunProc(Utils.LICENSE_FILENAME, "הרישיון"); });
			Controls.Add(logo);
			// The menu is added after the Fill-docked logo, so it takes its strip first and the
			// logo fills the rest.
			Controls.Add(menu);
			MainMenuStrip = menu;
		}
	}
}
