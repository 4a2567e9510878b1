/*
 * Holds the data file paths, the Excel ODBC connection string templates and shared helpers for
 * database errors, missing word files and opening external files. The connection formats are
 * String.Format templates where {0} takes a database file name and doubled braces become literal
 * braces. Callers can check DBExists before using the data files and call OnDBError when a
 * database access fails.
 */
using System;
using System.Data.OleDb;
using System.Windows.Forms;
using System.Diagnostics;

namespace Milonit
{
	class Utils
	{
		public const string LOGO_FILENAME = "data/logo.png";
		public const string HEBREW_DB_FILENAME = "data/hebrew.xls";
		public const string ENGLISH_DB_FILENAME = "data/english.xls";
		public const string HELP_FILENAME = "data/help.doc";
		public const string LICENSE_FILENAME = "data/license.doc";

		public const string CONNECTION_STRING_SUFFIX = "DriverId=790;Dbq=|DataDirectory|\\{0};ReadOnly=0;";
		public const string CONNECTION_STRING_FORMAT = "Driver={{Microsoft Excel Driver (*.xls, *.xlsx, *.xlsm, *.xlsb)}};" + CONNECTION_STRING_SUFFIX;
		/// <summary>
		/// Same template, but it names the driver that lists only *.xls files.
		/// </summary>
		public const string ALT_CONNECTION_STRING_FORMAT = "Driver={{Microsoft Excel Driver (*.xls)}};" + CONNECTION_STRING_SUFFIX;

		public static void OnDBError(Exception ex)
		{
			// A null exception skips logging but still shows the error message and exits.
			if (ex != null)
			{
				// Each call adds another listener and recreates output.txt, truncating any earlier
				// log from this run.
				// The earlier listeners are closed first, to free the file.
				Trace.Close();
				Trace.Listeners.Add(new TextWriterTraceListener(System.IO.File.CreateText("output.txt")));
				Trace.WriteLine(ex);
				Trace.Flush();
			}

			MessageBox.Show("אירעה שגיאה בגישה למסד הנתונים.", "שגיאה", 
				MessageBoxButtons.OK, MessageBoxIcon.Error, MessageBoxDefaultButton.Button1, 
				MessageBoxOptions.RtlReading | MessageBoxOptions.RightAlign);
			// Exit asks message loops to end and then returns, so the calling code keeps running
			// until it returns.
			Application.Exit();
		}

		static public bool DBExists()
		{
			if (!System.IO.File.Exists(HEBREW_DB_FILENAME) || !System.IO.File.Exists(ENGLISH_DB_FILENAME))
			{
				if (MessageBox.Show("טבלת המילים אינה קיימת." + Environment.NewLine + "בדוק שהקבצים hebrew.xls ו-english.xls קיימים בתיקיית התוכנה.", "שגיאה", MessageBoxButtons.RetryCancel,
					MessageBoxIcon.Error, MessageBoxDefaultButton.Button1, 
					MessageBoxOptions.RtlReading | MessageBoxOptions.RightAlign) 
					== DialogResult.Retry)
				{
					// Each Retry recurses, adding a stack frame, until both files exist or Cancel
					// is chosen.
					return DBExists();
				}
				else
				{
					Application.Exit();
					// The application exits only after the caller's code returns, so callers
					// should stop on false.
					return false;
				}
			}
			return true;
		}

		public static void RunProc(string exe, string desc)
		{
			Process new_proc = new Process();
			new_proc.StartInfo.FileName = exe;
			try
			{
				// Any exception from Start, such as a missing file, is caught and reported with
				// desc in the message.
				new_proc.Start();
			}
			catch
			{
				MessageBox.Show("לא נמצא קובץ "+desc+".", "שגיאה", 
					MessageBoxButtons.OK, MessageBoxIcon.Error, MessageBoxDefaultButton.Button1, 
					MessageBoxOptions.RtlReading | MessageBoxOptions.RightAlign);
			}
		}
	}
}
