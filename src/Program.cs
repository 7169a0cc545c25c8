/*
 * Starts the WinForms app. It routes UI-thread exceptions to an error report and shows the licence
 * form modally unless the stored status reads true. It then hosts the prerequisite and options
 * pages side by side in one auto-sized window, both sharing one SettingsStore.
 */
using System;
using System.Drawing;
using System.Threading;
using System.Windows.Forms;

internal static class Program {
	[STAThread]
	private static void Main() {
		Application.EnableVisualStyles();
		Application.SetCompatibleTextRenderingDefault(false);
		// This is attached before any form opens, so exceptions on the UI thread show
		// ErrorReportForm.
		Application.ThreadException += delegate(object q, ThreadExceptionEventArgs r) {
			new ErrorReportForm(r.Exception).ShowDialog();
		};
		// A missing or unparsable status counts as false.
		if(!IniFile.ReadBool(LicenseForm.StatusKey, false)) {
			new LicenseForm().ShowDialog();
		}
		SettingsStore settings = new SettingsStore();
		Form form = new Form();
		form.Text = AppInfo.NameAndVersion;
		form.AutoSize = true;
		form.AutoSizeMode = AutoSizeMode.GrowAndShrink;
		form.StartPosition = FormStartPosition.CenterScreen;
		int left = 0;
		foreach(Form page in new Form[] { new PrerequisiteForm(settings), new OptionsForm(settings) }) {
			// A Form can only join another control's Controls when it is not top-level.
			page.TopLevel = false;
			page.Location = new Point(left, 0);
			form.Controls.Add(page);
			page.Show();
			// Pages sit left to right; e.g. a 400-pixel-wide first page puts the second at x =
			// 400.
			left += page.Width;
		}
		Application.Run(form);
	}
}
