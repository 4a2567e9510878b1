/*
 * Drives the real message boxes by clicking their buttons from a timer on a worker thread and
 * records each box's caption in a shared field. Each test runs in a fresh temporary folder that
 * has a data subfolder.
 */
using System;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using Milonit;
using Xunit;
using Timer = System.Windows.Forms.Timer;

// One class, so that the tests, which change the current folder, run in turn.
public class Tests
{
	/// <summary>
	/// Caption of the last box Answer clicked; null if no box appeared.
	/// </summary>
	string caption;

	public Tests()
	{
		// Makes the parent of the new data folder current, so relative paths such as
		// data/hebrew.xls land inside it.
		Environment.CurrentDirectory = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), Path.GetRandomFileName(), "data")).Parent.FullName;
	}

	// Runs the call on a new thread, as Application.Exit ends its thread's loops, and clicks the named button of its box.
	void Answer(string button, Action call, Action before = null)
	{
		Thread thread = new Thread(() =>
		{
			// A Forms timer ticks through this thread's message loop, which the box's modal loop
			// keeps pumping.
			Timer timer = new Timer { Interval = 100 };
			timer.Tick += delegate
			{
				Button found = Application.OpenForms.Cast<Form>().SelectMany(f => f.Controls.OfType<Button>()).FirstOrDefault(b => b.Text == button);
				if (found != null)
				{
					timer.Stop();
					// Runs while the box is still open, so Retry sees the restored file.
					before?.Invoke();
					caption = found.FindForm().Text;
					found.PerformClick();
				}
			};
			timer.Start();
			call();
			timer.Stop();
		});
		thread.Start();
		thread.Join();
	}

	[Fact]
	public void DBExistsAsksWhileATableIsMissing()
	{
		File.WriteAllText("data/hebrew.xls", "");
		File.WriteAllText("data/english.xls", "");
		bool exists = false;
		Answer("Cancel", () => exists = Utils.DBExists());
		Assert.True(exists);
		Assert.Null(caption);

		File.Delete("data/english.xls");
		Answer("Cancel", () => exists = Utils.DBExists());
		Assert.False(exists);
		Assert.Equal("שגיאה", caption);

		Answer("Retry", () => exists = Utils.DBExists(), () => File.WriteAllText("data/english.xls", ""));
		Assert.True(exists);
	}

	[Fact]
	public void MenuRunsHelpAndReportsMissingLicence()
	{
		new Bitmap(1, 1).Save(Utils.LOGO_FILENAME);
		File.WriteAllText(Utils.HELP_FILENAME, "#!/bin/sh\ntouch started\n");
		// Makes the script executable so that launching it can create the started file.
		Process.Start("chmod", "+x " + Utils.HELP_FILENAME).WaitForExit();
		ToolStripItem[] items = new MainForm().MainMenuStrip.Items.Cast<ToolStripItem>().ToArray();

		Answer("OK", () => items.First(i => i.Text == "עזרה").PerformClick());
		Assert.Null(caption);
		// The script runs in its own process, so this polls for its marker for up to five seconds.
		for (int i = 0; i < 50 && !File.Exists("started"); i++)
			Thread.Sleep(100);
		Assert.True(File.Exists("started"));

		// No licence file was written, so this click shows the error box.
		Answer("OK", () => items.First(i => i.Text == "רישיון").PerformClick());
		Assert.Equal("שגיאה", caption);
	}

	[Fact]
	public void OnDBErrorLogsTheExceptionAndShowsTheBox()
	{
		Answer("OK", () => Utils.OnDBError(null));
		Assert.Equal("שגיאה", caption);
		// A null exception shows the box without writing output.txt.
		Assert.False(File.Exists("output.txt"));

		caption = null;
		Answer("OK", () => Utils.OnDBError(new Exception("broken table")));
		Assert.Equal("שגיאה", caption);
		// Shares write access, since the log may still be open for writing.
		using (StreamReader log = new StreamReader(new FileStream("output.txt", FileMode.Open, FileAccess.Read, FileShare.ReadWrite)))
			Assert.Contains("broken table", log.ReadToEnd());
	}

	[Fact]
	public void ConnectionStringsHaveSingleBraces()
	{
		// Tail shared by both formats; the asserts check that the formatted strings hold single
		// braces.
		const string suffix = "};DriverId=790;Dbq=|DataDirectory|\\data/hebrew.xls;ReadOnly=0;";
		Assert.Equal("Driver={Microsoft Excel Driver (*.xls, *.xlsx, *.xlsm, *.xlsb)" + suffix, string.Format(Utils.CONNECTION_STRING_FORMAT, Utils.HEBREW_DB_FILENAME));
		Assert.Equal("Driver={Microsoft Excel Driver (*.xls)" + suffix, string.Format(Utils.ALT_CONNECTION_STRING_FORMAT, Utils.HEBREW_DB_FILENAME));
	}
}
