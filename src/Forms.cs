/*
 * Provides the tool's dialog windows and one native-to-managed marshaler. The forms share two
 * stores. IniFile holds saved values and is written directly by the license dialog. A
 * SettingsStore is passed into the options and prerequisite forms; it collects edits keyed by a
 * control's Tag or a fixed name, and when it already holds a key, that value wins over the ini
 * value. OptionsForm.FormatHeader expands a bracketed header line into a command template, using
 * the same ini keys the options form edits. KaraokeDataMarshaler unpacks a fixed 32-byte native
 * block into a KaraokeData object.
 */
using System;
using System.IO;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using System.ComponentModel;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Web;
using System.Windows.Forms;
using System.Diagnostics;
using Microsoft.Win32;
using DirectShowLib.Dvd;

/// <summary>
/// Shows terms loaded from an RTF file and records the choice under StatusKey. The closing handler
/// takes the disagree path whenever the stored flag does not read as true, so closing from the
/// title bar ends the process as well.
/// </summary>
public sealed class LicenseForm : Form {
	private IContainer components;
	private Button buttonAccept;
	private Button buttonDisagree;
	private RichTextBox richTextBoxTerms;
	public LicenseForm() {
		this.InitializeComponent();
	}

	/// <summary>
	/// Ini key holding the acceptance state: "True" after accepting, "Delete" after disagreeing.
	/// </summary>
	public static string StatusKey = "registry";

	protected override void Dispose(bool q) {
		if (q && this.components != null) {
			this.components.Dispose();
		}
		base.Dispose(q);
	}
	private void InitializeComponent() {
		this.buttonAccept = new System.Windows.Forms.Button();
		this.buttonDisagree = new System.Windows.Forms.Button();
		this.richTextBoxTerms = new System.Windows.Forms.RichTextBox();
		base.SuspendLayout();
		this.buttonAccept.Location = new System.Drawing.Point(81, 478);
		this.buttonAccept.Name = "buttonCancel";
		this.buttonAccept.Size = new System.Drawing.Size(234, 24);
		this.buttonAccept.TabIndex = 1;
		this.buttonAccept.Text = "Cancel";
		this.buttonAccept.UseVisualStyleBackColor = true;
		this.buttonAccept.Click += delegate(object q, EventArgs r) {
			this.buttonAccept_Click(q, r);
		};
		this.buttonDisagree.DialogResult = System.Windows.Forms.DialogResult.Cancel;
		this.buttonDisagree.Location = new System.Drawing.Point(321, 478);
		this.buttonDisagree.Name = "buttonIDisagree";
		this.buttonDisagree.Size = new System.Drawing.Size(234, 24);
		this.buttonDisagree.TabIndex = 2;
		this.buttonDisagree.Text = "I DISAGREE";
		this.buttonDisagree.UseVisualStyleBackColor = true;
		this.buttonDisagree.Click += delegate(object q, EventArgs r) {
			this.buttonDisagree_Click(q, r);
		};
		this.richTextBoxTerms.Location = new System.Drawing.Point(12, 12);
		this.richTextBoxTerms.Name = "richTextBoxTOS";
		this.richTextBoxTerms.ReadOnly = true;
		this.richTextBoxTerms.Size = new System.Drawing.Size(612, 460);
		this.richTextBoxTerms.TabIndex = 3;
		this.richTextBoxTerms.Text = string.Empty;
		base.AcceptButton = this.buttonAccept;
		base.AutoScaleDimensions = new System.Drawing.SizeF(6f, 13f);
		base.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
		base.CancelButton = this.buttonDisagree;
		base.ClientSize = new System.Drawing.Size(636, 514);
		base.Controls.Add(this.richTextBoxTerms);
		base.Controls.Add(this.buttonDisagree);
		base.Controls.Add(this.buttonAccept);
		base.FormBorderStyle = System.Windows.Forms.FormBorderStyle.Fixed3D;
		base.MaximizeBox = false;
		base.MinimizeBox = false;
		base.Name = "REGISTRY";
		base.ShowIcon = false;
		base.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
		this.Text = "ZenvaNo";
		base.TopMost = true;
		base.Load += delegate(object q, EventArgs r) {
			this.LicenseForm_Load(q, r);
		};
		base.FormClosing += delegate(object q, FormClosingEventArgs r) {
			if(!IniFile.ReadBool(LicenseForm.StatusKey, false)) {
				this.buttonDisagree_Click(null, null);
			}
		};
		base.ResumeLayout(false);
	}
	/// <summary>
	/// LoadFile throws when the file is absent, which is the case after an earlier disagree deleted
	/// it.
	/// </summary>
	private void LicenseForm_Load(object q, EventArgs r) {
		this.richTextBoxTerms.LoadFile(IniFile.AppFolder + "RegistryEULA.rtf");
	}
	/// <summary>
	/// The flag is written before Close so that the FormClosing check finds it set and does not
	/// fall through to the disagree path.
	/// </summary>
	private void buttonAccept_Click(object q, EventArgs r) {
		IniFile.WriteString(LicenseForm.StatusKey, "True");
		Thread.Sleep(500);
		base.Close();
	}
	/// <summary>
	/// Deletes the terms file, marks the status "Delete" and exits with code 1, so it never
	/// returns. It ignores its arguments, which is why FormClosing can call it with nulls.
	/// </summary>
	private void buttonDisagree_Click(object q, EventArgs r) {
		File.Delete(IniFile.AppFolder + "RegistryEULA.rtf");
		IniFile.WriteString(LicenseForm.StatusKey, "Delete");
		Environment.Exit(1);
	}
}

internal sealed class KaraokeDataMarshaler : MarshalerBase {
	public KaraokeDataMarshaler(string q) : base(q) {
	}

	public override object MarshalNativeToManaged(IntPtr q) {
		// managedObject must hold a KaraokeData, or r is null and the first store throws. Results land in
		// that object, and the return is always null.
		KaraokeData r = this.managedObject as KaraokeData;
		// Native layout read in order: version byte at offset 0 and three padding bytes, 4-byte
		// flags at 4 and 8, the 4-byte assignment at 12, and eight 16-bit content entries from 16.
		// That ends at byte 32, matching GetNativeDataSize.
		r.Version = Marshal.ReadByte(q);
		q = (IntPtr)(q.ToInt64() + Marshal.SizeOf(typeof(byte)));
		q = (IntPtr)(q.ToInt64() + 3L);
		r.MasterOfCeremoniesInGuideVocal1 = (Marshal.ReadInt32(q) != 0);
		// Marshal.SizeOf(typeof(bool)) is 4 because bool marshals as a Win32 BOOL, which is why
		// each flag is read with ReadInt32 and compared to zero.
		q = (IntPtr)(q.ToInt64() + Marshal.SizeOf(typeof(bool)));
		r.Duet = (Marshal.ReadInt32(q) != 0);
		q = (IntPtr)(q.ToInt64() + Marshal.SizeOf(typeof(bool)));
		r.ChannelAssignment = (DvdKaraokeAssignment)Marshal.ReadInt32(q);
		q = (IntPtr)(q.ToInt64() + Marshal.SizeOf(Enum.GetUnderlyingType(typeof(DvdKaraokeAssignment))));
		r.ChannelContents = new DvdKaraokeContents[8];
		for(int i = 0;i < r.ChannelContents.Length;i++) {
			r.ChannelContents[i] = (DvdKaraokeContents)Marshal.ReadInt16(q);
			q = (IntPtr)(q.ToInt64() + Marshal.SizeOf(Enum.GetUnderlyingType(typeof(DvdKaraokeContents))));
		}
		return null;
	}
	/// <summary>
	/// Size of the native block, equal to the end offset reached in MarshalNativeToManaged.
	/// </summary>
	public override int GetNativeDataSize() {
		return 32;
	}
	public static ICustomMarshaler Create(string q) {
		return new KaraokeDataMarshaler(q);
	}
}

public sealed class Utilities {
	private Utilities() {
	}
}

/// <summary>
/// Edits the settings that FormatHeader reads. Each control's Tag names its key, and changes go
/// into the SettingsStore, not the ini file.
/// </summary>
public sealed class OptionsForm : Form {
	private SettingsStore settings;
	private IContainer components;
	private Label labelInfo;
	private TextBox textBoxBase;
	private Label labelScriptsFolder;
	private TextBox textBoxScriptsFolder;
	private Label labelBase;
	private Label labelMaskExtension;
	private TextBox textBoxMaskExtension;
	private Label labelMaskFolder;
	private TextBox textBoxMaskFolder;
	private GroupBox groupBox;
	private TextBox textBoxScriptFolder;
	private Label labelScriptFolder;
	private CheckBox checkBoxBypass;
	/// <summary>
	/// InitializeComponent must run first because binding reads each control's Tag and designer
	/// text. settings must be assigned before binding, since the handlers attached there write into
	/// it.
	/// </summary>
	public OptionsForm(SettingsStore q) {
		this.InitializeComponent();
		this.settings = q;

		// Each Bind method attaches its handler before loading the value. When the loaded text
		// differs from the designer text, the change event fires and writes it straight back into
		// settings.
		this.BindTextBox(this.textBoxBase);
		this.BindQuotedTextBox(this.textBoxScriptsFolder);
		this.BindQuotedTextBox(this.textBoxScriptFolder);
		this.BindQuotedTextBox(this.textBoxMaskExtension);
		this.BindQuotedTextBox(this.textBoxMaskFolder);
		this.BindCheckBox(this.checkBoxBypass, false);
	}
	/// <summary>
	/// Group 1 is the text between "[NULL:" and "]". Groups 2 and 3 are numbers of any length, 4 to
	/// 9 are two-digit fields, 10 is a name of up to seven characters, 11 has up to five
	/// characters, and 12 is a number after ": ".
	/// </summary>
	public static Regex HeaderPattern = new Regex(@"^\[NULL:((\d+):(\d+):(\d{2}):(\d{2}):(\d{2}) (\d{2}):(\d{2}):(\d{2}) ([^:]{1,7}):([^:]{1,5}): (\d+))\]");
	/// <summary>
	/// q must contain "]" on both paths, or Remove(IndexOf) throws. Example: "[NULL:1:12:03:15:09
	/// 30:45:00 segment:ab: 7]x" yields year 2012, month 3, day 15, 09:30, EnterID "45", stopper
	/// code "00" and the ScriptsFolder setting.
	/// </summary>
	public static string FormatHeader(string q) {
		Match r = OptionsForm.HeaderPattern.Match(q);
		if(r.Success) {
			string control = r.Groups[1].Value.Replace("\\:", ":");
			string extension = string.Empty;
			// Group 2 takes part in every successful match, so the extension is read from the ini
			// on each call.
			if(r.Groups[2].Success) {
				extension = IniFile.ReadString(string.Empty, "MaskExtension", ".bat").Trim('"');
			}
			// Group 3 is added to 2000 for the year, groups 4 to 7 give month, day, hour and
			// minute, and seconds are zero. An out-of-range month or day makes the constructor
			// throw.
			DateTime dateTime = new DateTime(2000 + int.Parse(r.Groups[3].Value), int.Parse(r.Groups[4].Value), int.Parse(r.Groups[5].Value), int.Parse(r.Groups[6].Value), int.Parse(r.Groups[7].Value), 0);
			string enterId = r.Groups[8].Value;
			string stopperCode = r.Groups[9].Value;
			string folder = string.Empty;
			// Names are compared after ToLower; any other name leaves folder empty, so " Text=" is
			// replaced by nothing.
			if(r.Groups[10].Value.ToLower() == "segment") {
				folder = IniFile.ReadString(string.Empty, "ScriptsFolder", "C:\\ProgramData\\SellJuice\\Scripts\\").Trim('"');
			} else if(r.Groups[10].Value.ToLower() == "msgtext") {
				folder = IniFile.ReadString(string.Empty, "ScriptFolder", "Scripts\\").Trim('"');
			} else if(r.Groups[10].Value.ToLower() == "msgmp3") {
				folder = IniFile.ReadString(string.Empty, "MaskFolder", "%DB_FOLDER%").Trim('"');
			}
			// If the stored template equals the default, it is swapped for the header text before
			// "]", and then each token is replaced in turn. For the example above, " yeardays="
			// becomes "2012-075" (31+29+15 days) and ":NULL:" collapses to ":".
			return IniFile.ReadString(string.Empty, "ScriptRouter", "Title(@CONTROL) Command(Segment_Done Commit(TRUE) SName(@SNAME) SegmentID(@CONTROL))").Replace("Title(@CONTROL) Command(Segment_Done Commit(TRUE) SName(@SNAME) SegmentID(@CONTROL))", q.Remove(q.IndexOf("]"))).Replace("License:", control).Replace("OnAir=", dateTime.ToString("yyyy-MM-dd")).Replace(" yearmondate=", dateTime.ToString("yyyyMMdd")).Replace(" yeardays=", dateTime.ToString("yyyy-") + dateTime.DayOfYear.ToString("000")).Replace(" starttime=", dateTime.ToString("HH:mm:ss")).Replace(" starthourtime=", dateTime.ToString("HH:mm")).Replace(" Marker=", dateTime.ToString("HH:mm:ss.ff")).Replace(" EnterID=", enterId).Replace(" StopperCode=", stopperCode).Replace(" SegmentTitle=", extension).Replace(" Text=", folder).Replace(":NULL:", ":").Trim();
		}
		return q.Remove(q.IndexOf("]"));
	}
	private void BindTextBox(TextBox q) {
		q.TextChanged += new EventHandler(this.textBox_TextChanged);
		if(this.settings.HasKey(q.Tag.ToString())) {
			q.Text = this.settings.GetValue(q.Tag.ToString());
			return;
		}
		q.Text = IniFile.ReadString(string.Empty, q.Tag.ToString(), q.Text);
	}
	/// <summary>
	/// Same lookup order as BindTextBox, but values are stored wrapped in double quotes and shown
	/// trimmed, matching the Trim('"') FormatHeader applies to these keys.
	/// </summary>
	private void BindQuotedTextBox(TextBox q) {
		q.TextChanged += delegate(object sender, EventArgs e) {
			TextBox textBox = (TextBox)sender;
			this.settings.SetValue(textBox.Tag.ToString(), "\"" + textBox.Text + "\"");
		};
		if(this.settings.HasKey(q.Tag.ToString())) {
			q.Text = this.settings.GetValue(q.Tag.ToString()).Trim('"');
			return;
		}
		q.Text = IniFile.ReadString(string.Empty, q.Tag.ToString(), q.Text).Trim('"');
	}
	private void BindCheckBox(CheckBox q, bool r) {
		q.CheckedChanged += new EventHandler(this.checkBox_CheckedChanged);
		if(this.settings.HasKey(q.Tag.ToString())) {
			// Convert.ToBoolean throws FormatException for text that is not a boolean word; stored
			// values come from Checked.ToString().
			q.Checked = Convert.ToBoolean(this.settings.GetValue(q.Tag.ToString()));
			return;
		}
		q.Checked = IniFile.ReadBool(q.Tag.ToString(), r);
	}
	private void textBox_TextChanged(object q, EventArgs r) {
		TextBox textBox = (TextBox)q;
		this.settings.SetValue(textBox.Tag.ToString(), textBox.Text);
	}
	private void checkBox_CheckedChanged(object q, EventArgs r) {
		CheckBox checkBox = (CheckBox)q;
		this.settings.SetValue(checkBox.Tag.ToString(), checkBox.Checked.ToString());
	}

	protected override void Dispose(bool q) {
		if(q && this.components != null) {
			this.components.Dispose();
		}
		base.Dispose(q);
	}
	private void InitializeComponent() {
		ComponentResourceManager componentResourceManager = new ComponentResourceManager(typeof(OptionsForm));
		this.labelInfo = new System.Windows.Forms.Label();
		this.textBoxBase = new System.Windows.Forms.TextBox();
		this.labelScriptsFolder = new System.Windows.Forms.Label();
		this.textBoxScriptsFolder = new System.Windows.Forms.TextBox();
		this.labelBase = new System.Windows.Forms.Label();
		this.labelMaskExtension = new System.Windows.Forms.Label();
		this.textBoxMaskExtension = new System.Windows.Forms.TextBox();
		this.labelMaskFolder = new System.Windows.Forms.Label();
		this.textBoxMaskFolder = new System.Windows.Forms.TextBox();
		this.groupBox = new System.Windows.Forms.GroupBox();
		this.checkBoxBypass = new System.Windows.Forms.CheckBox();
		this.textBoxScriptFolder = new System.Windows.Forms.TextBox();
		this.labelScriptFolder = new System.Windows.Forms.Label();
		this.groupBox.SuspendLayout();
		base.SuspendLayout();
		this.labelInfo.AutoSize = true;
		this.labelInfo.Location = new System.Drawing.Point(6, 16);
		this.labelInfo.Name = "labelInfo";
		this.labelInfo.Size = new System.Drawing.Size(367, 234);
		this.labelInfo.TabIndex = 0;
		this.labelInfo.Text = componentResourceManager.GetString("labelInfo.Text");
		this.textBoxBase.Location = new System.Drawing.Point(6, 279);
		this.textBoxBase.Name = "textBoxBase";
		this.textBoxBase.Size = new System.Drawing.Size(434, 20);
		this.textBoxBase.TabIndex = 7;
		this.textBoxBase.Tag = "ScriptRouter";
		this.textBoxBase.Text = "Title(@CONTROL) Command(Segment_Done Commit(TRUE) SName(@SNAME) SegmentID(@CONTROL))";
		this.labelScriptsFolder.AutoSize = true;
		this.labelScriptsFolder.Location = new System.Drawing.Point(199, 317);
		this.labelScriptsFolder.Name = "labelPathLicense";
		this.labelScriptsFolder.Size = new System.Drawing.Size(66, 13);
		this.labelScriptsFolder.TabIndex = 2;
		this.labelScriptsFolder.Text = "Path (License)";
		this.textBoxScriptsFolder.Location = new System.Drawing.Point(6, 314);
		this.textBoxScriptsFolder.Name = "textBoxPathLicense";
		this.textBoxScriptsFolder.Size = new System.Drawing.Size(187, 20);
		this.textBoxScriptsFolder.TabIndex = 1;
		this.textBoxScriptsFolder.Tag = "ScriptsFolder";
		this.textBoxScriptsFolder.Text = "C:\\ProgramData\\SellJuice\\Scripts\\";
		this.labelBase.AutoSize = true;
		this.labelBase.Location = new System.Drawing.Point(6, 263);
		this.labelBase.Name = "labelScriptRouter";
		this.labelBase.Size = new System.Drawing.Size(163, 13);
		this.labelBase.TabIndex = 8;
		this.labelBase.Text = "ScriptRouter Event (License Base)";
		this.labelMaskExtension.AutoSize = true;
		this.labelMaskExtension.Location = new System.Drawing.Point(199, 395);
		this.labelMaskExtension.Name = "labelMask";
		this.labelMaskExtension.Size = new System.Drawing.Size(93, 13);
		this.labelMaskExtension.TabIndex = 6;
		this.labelMaskExtension.Text = "Execute Mask (File)";
		this.textBoxMaskExtension.Location = new System.Drawing.Point(6, 392);
		this.textBoxMaskExtension.Name = "textBoxMask";
		this.textBoxMaskExtension.Size = new System.Drawing.Size(187, 20);
		this.textBoxMaskExtension.TabIndex = 5;
		this.textBoxMaskExtension.Tag = "MaskExtension";
		this.textBoxMaskExtension.Text = ".bat";
		this.labelMaskFolder.AutoSize = true;
		this.labelMaskFolder.Location = new System.Drawing.Point(199, 369);
		this.labelMaskFolder.Name = "labelMaskLicense";
		this.labelMaskFolder.Size = new System.Drawing.Size(72, 13);
		this.labelMaskFolder.TabIndex = 4;
		this.labelMaskFolder.Text = "Mask (License)";
		this.textBoxMaskFolder.Location = new System.Drawing.Point(6, 366);
		this.textBoxMaskFolder.Name = "textBoxMaskLicense";
		this.textBoxMaskFolder.Size = new System.Drawing.Size(187, 20);
		this.textBoxMaskFolder.TabIndex = 3;
		this.textBoxMaskFolder.Tag = "MaskFolder";
		this.textBoxMaskFolder.Text = "%DB_FOLDER%";
		this.groupBox.Anchor = (AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right);
		this.groupBox.AutoSize = true;
		this.groupBox.Controls.Add(this.checkBoxBypass);
		this.groupBox.Controls.Add(this.textBoxMaskExtension);
		this.groupBox.Controls.Add(this.labelInfo);
		this.groupBox.Controls.Add(this.textBoxScriptFolder);
		this.groupBox.Controls.Add(this.textBoxScriptsFolder);
		this.groupBox.Controls.Add(this.labelScriptFolder);
		this.groupBox.Controls.Add(this.labelMaskExtension);
		this.groupBox.Controls.Add(this.labelScriptsFolder);
		this.groupBox.Controls.Add(this.textBoxBase);
		this.groupBox.Controls.Add(this.textBoxMaskFolder);
		this.groupBox.Controls.Add(this.labelMaskFolder);
		this.groupBox.Controls.Add(this.labelBase);
		this.groupBox.Location = new System.Drawing.Point(12, 12);
		this.groupBox.Name = "groupBox";
		this.groupBox.Size = new System.Drawing.Size(446, 456);
		this.groupBox.TabIndex = 15;
		this.groupBox.TabStop = false;
		this.groupBox.Text = "ScriptRouter";
		this.checkBoxBypass.AutoSize = true;
		this.checkBoxBypass.Location = new System.Drawing.Point(6, 420);
		this.checkBoxBypass.Name = "checkBoxBypass";
		this.checkBoxBypass.Size = new System.Drawing.Size(384, 17);
		this.checkBoxBypass.TabIndex = 9;
		this.checkBoxBypass.Tag = "BypassRouter";
		this.checkBoxBypass.Text = "Bypass Router, Execute Script (the file itself) with License Variable ($LICENSE)";
		this.checkBoxBypass.UseVisualStyleBackColor = true;
		this.textBoxScriptFolder.Location = new System.Drawing.Point(6, 340);
		this.textBoxScriptFolder.Name = "textBoxScriptPathPath";
		this.textBoxScriptFolder.Size = new System.Drawing.Size(187, 20);
		this.textBoxScriptFolder.TabIndex = 1;
		this.textBoxScriptFolder.Tag = "ScriptFolder";
		this.textBoxScriptFolder.Text = "Scripts\\";
		this.labelScriptFolder.AutoSize = true;
		this.labelScriptFolder.Location = new System.Drawing.Point(199, 343);
		this.labelScriptFolder.Name = "labelScriptPath";
		this.labelScriptFolder.Size = new System.Drawing.Size(66, 13);
		this.labelScriptFolder.TabIndex = 2;
		this.labelScriptFolder.Text = "Path (Script)";
		base.AutoScaleDimensions = new System.Drawing.SizeF(6f, 13f);
		base.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
		base.AutoSize = true;
		base.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
		base.ClientSize = new System.Drawing.Size(470, 493);
		base.Controls.Add(this.groupBox);
		base.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
		base.MaximizeBox = false;
		base.MinimizeBox = false;
		base.Name = "ScriptRouter";
		this.Text = "ScriptRouter";
		this.groupBox.ResumeLayout(false);
		this.groupBox.PerformLayout();
		base.ResumeLayout(false);
		base.PerformLayout();
	}
}

/// <summary>
/// Builds a text report of an unhandled exception and posts it to a web page displayed inside the
/// dialog.
/// </summary>
public sealed class ErrorReportForm : Form {
	private Exception exception;
	private IContainer components;
	private WebBrowser webBrowser;
	private Button buttonClose;
	public ErrorReportForm(Exception q) {
		this.InitializeComponent();
		this.exception = q;
	}
	private void ErrorReportForm_Load(object q, EventArgs r) {
		StringBuilder stringBuilder = new StringBuilder();
		stringBuilder.AppendLine("您可以幫助我們改善這個程序");
		stringBuilder.AppendLine();
		stringBuilder.AppendLine();
		stringBuilder.AppendLine();
		stringBuilder.AppendLine("===============================");
		stringBuilder.AppendLine("未處理的程式錯誤 - 詳細資訊");
		stringBuilder.AppendLine(ExceptionFormatter.FormatMessages(this.exception));
		stringBuilder.AppendLine("訊息: " + AppInfo.NameAndVersion);
		stringBuilder.AppendLine("檔案路徑: " + Application.ExecutablePath);
		stringBuilder.AppendLine();
		stringBuilder.AppendLine("錯誤訊息:");
		stringBuilder.Append(ExceptionFormatter.FormatDetails(this.exception));
		// The report travels as a single URL-encoded form field, "comments", in UTF-8 bytes.
		// Supplying post data makes Navigate issue a POST, and the header string keeps its
		// trailing CRLF.
		byte[] postData = Encoding.UTF8.GetBytes("comments=" + HttpUtility.UrlEncode(stringBuilder.ToString()));
		string headers = "Content-Type: application/x-www-form-urlencoded\r\n";
		this.webBrowser.Navigate("http://zenvano.example/2012/08/vmsbackuptool.html", string.Empty, postData, headers);
	}

	protected override void Dispose(bool q) {
		if(q && this.components != null) {
			this.components.Dispose();
		}
		base.Dispose(q);
	}
	private void InitializeComponent() {
		ComponentResourceManager componentResourceManager = new ComponentResourceManager(typeof(ErrorReportForm));
		this.webBrowser = new System.Windows.Forms.WebBrowser();
		this.buttonClose = new System.Windows.Forms.Button();
		base.SuspendLayout();
		this.webBrowser.Dock = System.Windows.Forms.DockStyle.Top;
		this.webBrowser.IsWebBrowserContextMenuEnabled = false;
		this.webBrowser.Location = new System.Drawing.Point(0, 0);
		this.webBrowser.MinimumSize = new System.Drawing.Size(20, 20);
		this.webBrowser.Name = "webBrowser";
		this.webBrowser.ScrollBarsEnabled = false;
		this.webBrowser.Size = new System.Drawing.Size(744, 416);
		this.webBrowser.TabIndex = 0;
		this.buttonClose.DialogResult = System.Windows.Forms.DialogResult.Cancel;
		this.buttonClose.Location = new System.Drawing.Point(12, 429);
		this.buttonClose.Name = "buttonCancel";
		this.buttonClose.Size = new System.Drawing.Size(75, 23);
		this.buttonClose.TabIndex = 1;
		this.buttonClose.Text = "還原 (&R)";
		this.buttonClose.UseVisualStyleBackColor = true;
		base.AcceptButton = this.buttonClose;
		base.AutoScaleDimensions = new System.Drawing.SizeF(6f, 13f);
		base.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
		base.CancelButton = this.buttonClose;
		base.ClientSize = new System.Drawing.Size(744, 464);
		base.Controls.Add(this.buttonClose);
		base.Controls.Add(this.webBrowser);
		base.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
		base.Icon = (Icon)componentResourceManager.GetObject("$this.Icon");
		base.MaximizeBox = false;
		base.MinimizeBox = false;
		base.Name = "ExceptionForm";
		base.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
		this.Text = "程式錯誤！";
		base.Load += new EventHandler(this.ErrorReportForm_Load);
		base.ResumeLayout(false);
	}
}

/// <summary>
/// Lets the user pick a database file and a backup folder into the SettingsStore, and reports
/// through registry lookups whether external install keys exist.
/// </summary>
public sealed class PrerequisiteForm : Form {
	private SettingsStore settings;
	private string installedPath;
	private IContainer components;
	private GroupBox groupBox;
	private ComboBox comboBoxBackupPath;
	private ComboBox comboBoxDatabasePath;
	private Label labelDestination;
	private Label labelDatabase;
	private Button buttonOpenScriptFolder;
	private Label labelRegistryError;
	private LinkLabel linkLabelWarning;
	private Label labelInfo;
	public PrerequisiteForm(SettingsStore q) {
		this.InitializeComponent();
		this.settings = q;
		// Each path comes from settings, else the ini, else a built-in default. SelectOrAdd
		// changes the text, which fires TextChanged and writes into settings, so settings must be
		// assigned first.
		this.SelectOrAdd(this.comboBoxDatabasePath, this.settings.HasKey("DBpath") ? this.settings.GetValue("DBpath") : IniFile.ReadString(string.Empty, "DBpath", "C:\\ProgramData\\SellJuice\\PyrodigitalBI.mdf"));
		this.SelectOrAdd(this.comboBoxBackupPath, this.settings.HasKey("BackupPath") ? this.settings.GetValue("BackupPath") : IniFile.ReadString(string.Empty, "BackupPath", "C:\\R_BACKUP\\"));
		// A null path, from a missing key or missing "Path" value, disables the folder button and
		// shows the error label.
		this.installedPath = PrerequisiteForm.GetInstalledPath();
		if(this.installedPath == null) {
			this.buttonOpenScriptFolder.Enabled = false;
			this.labelRegistryError.Visible = true;
		}
		// The warning appears only when the key exists and EX_ENCODER is not exactly "true".
		if(!PrerequisiteForm.IsNotInstalled()) {
			this.linkLabelWarning.Visible = true;
		}
	}
	public static bool IsNotInstalled() {
		RegistryKey registryKey;
		if(PrerequisiteForm.GetPlatformBits() == 32) {
			registryKey = Registry.LocalMachine.OpenSubKey("SOFTWARE\\OnMediaMatrix\\DSMatrix");
		} else {
			registryKey = Registry.LocalMachine.OpenSubKey("SOFTWARE\\Wow6432Node\\OnMediaMatrix\\DSMatrix");
		}
		if(registryKey == null) {
			return true;
		}
		using(registryKey) {
			if((string)registryKey.GetValue("EX_ENCODER") == "true") {
				return true;
			}
		}
		return false;
	}
	public static bool HasRegistryKey() {
		RegistryKey registryKey;
		if(PrerequisiteForm.GetPlatformBits() == 32) {
			registryKey = Registry.LocalMachine.OpenSubKey("SOFTWARE\\OnMediaMatrix\\DSMatrix");
		} else {
			registryKey = Registry.LocalMachine.OpenSubKey("SOFTWARE\\Wow6432Node\\OnMediaMatrix\\DSMatrix");
		}
		return registryKey != null;
	}
	public static string GetInstalledPath() {
		RegistryKey registryKey;
		if(PrerequisiteForm.GetPlatformBits() == 32) {
			registryKey = Registry.LocalMachine.OpenSubKey("Software\\OnMediaMatrix\\DSMatrix\\DSMatrix");
		} else {
			registryKey = Registry.LocalMachine.OpenSubKey("SOFTWARE\\Wow6432Node\\OnMediaMatrix\\DSMatrix\\DSMatrix");
		}
		if(registryKey == null) {
			return null;
		}
		using(registryKey) {
			return (string)registryKey.GetValue("Path");
		}
	}
	/// <summary>
	/// A 32-bit process on 64-bit Windows sees "x86" but also has PROCESSOR_ARCHITEW6432 set, so it
	/// returns 64 and the lookups use Wow6432Node. Any architecture other than x86 also counts as
	/// 64.
	/// </summary>
	private static int GetPlatformBits() {
		string architecture = Environment.GetEnvironmentVariable("PROCESSOR_ARCHITECTURE");
		if(architecture == "x86") {
			string wowArchitecture = Environment.GetEnvironmentVariable("PROCESSOR_ARCHITEW6432");
			if(!string.IsNullOrEmpty(wowArchitecture)) {
				return 64;
			}
			return 32;
		}
		return 64;
	}
	/// <summary>
	/// Matches on displayed text, case-sensitively. Without a match, the value is appended and
	/// selected.
	/// </summary>
	private void SelectOrAdd(ComboBox q, string r) {
		bool found = false;
		foreach(object item in q.Items) {
			if(q.GetItemText(item) == r) {
				q.SelectedItem = item;
				found = true;
				break;
			}
		}
		if(!found) {
			q.Items.Add(r);
			q.SelectedIndex = q.Items.Count - 1;
		}
	}
	private void comboBoxBackupPath_TextChanged(object q, EventArgs r) {
		this.settings.SetValue("BackupPath", this.comboBoxBackupPath.Text);
	}
	/// <summary>
	/// The installed path is joined directly with "Scripts\\", so it must end in a backslash. The
	/// button is disabled when no path was found.
	/// </summary>
	private void buttonOpenScriptFolder_Click(object q, EventArgs r) {
		Process.Start("Explorer", this.installedPath + "Scripts\\");
	}

	protected override void Dispose(bool q) {
		if(q && this.components != null) {
			this.components.Dispose();
		}
		base.Dispose(q);
	}
	private void InitializeComponent() {
		this.groupBox = new System.Windows.Forms.GroupBox();
		this.comboBoxBackupPath = new System.Windows.Forms.ComboBox();
		this.comboBoxDatabasePath = new System.Windows.Forms.ComboBox();
		this.labelDestination = new System.Windows.Forms.Label();
		this.labelDatabase = new System.Windows.Forms.Label();
		this.buttonOpenScriptFolder = new System.Windows.Forms.Button();
		this.labelRegistryError = new System.Windows.Forms.Label();
		this.linkLabelWarning = new System.Windows.Forms.LinkLabel();
		this.labelInfo = new System.Windows.Forms.Label();
		this.groupBox.SuspendLayout();
		base.SuspendLayout();
		this.groupBox.Anchor = (AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right);
		this.groupBox.Controls.Add(this.comboBoxBackupPath);
		this.groupBox.Controls.Add(this.comboBoxDatabasePath);
		this.groupBox.Controls.Add(this.labelDestination);
		this.groupBox.Controls.Add(this.labelDatabase);
		this.groupBox.Location = new System.Drawing.Point(12, 12);
		this.groupBox.Name = "groupBox";
		this.groupBox.Size = new System.Drawing.Size(430, 70);
		this.groupBox.TabIndex = 0;
		this.groupBox.TabStop = false;
		this.groupBox.Text = "VMS Backup Configuration";
		this.comboBoxBackupPath.Anchor = (AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right);
		this.comboBoxBackupPath.FormattingEnabled = true;
		this.comboBoxBackupPath.Items.AddRange(new object[]
		{
			"C:\\R_BACKUP\\"
		});
		this.comboBoxBackupPath.Location = new System.Drawing.Point(77, 40);
		this.comboBoxBackupPath.Name = "comboBoxPath";
		this.comboBoxBackupPath.Size = new System.Drawing.Size(347, 21);
		this.comboBoxBackupPath.TabIndex = 3;
		this.comboBoxBackupPath.TextChanged += new EventHandler(this.comboBoxBackupPath_TextChanged);
		this.comboBoxDatabasePath.Anchor = (AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right);
		this.comboBoxDatabasePath.FormattingEnabled = true;
		this.comboBoxDatabasePath.Items.AddRange(new object[]
		{
			"C:\\ProgramData\\SellJuice\\PyrodigitalBI.mdf",
			"C:\\Media\\SQL_DATA\\PyrodigitalBI.mdf",
			"C:\\R_BACKUP\\"
		});
		this.comboBoxDatabasePath.Location = new System.Drawing.Point(77, 13);
		this.comboBoxDatabasePath.Name = "comboBoxFilePath";
		this.comboBoxDatabasePath.Size = new System.Drawing.Size(347, 21);
		this.comboBoxDatabasePath.TabIndex = 1;
		this.comboBoxDatabasePath.TextChanged += delegate(object q, EventArgs r) {
			this.settings.SetValue("DBpath", this.comboBoxDatabasePath.Text);
		};
		this.labelDestination.AutoSize = true;
		this.labelDestination.Location = new System.Drawing.Point(6, 43);
		this.labelDestination.Name = "labelScriptRouter";
		this.labelDestination.Size = new System.Drawing.Size(58, 13);
		this.labelDestination.TabIndex = 2;
		this.labelDestination.Text = "Destination";
		this.labelDatabase.AutoSize = true;
		this.labelDatabase.Location = new System.Drawing.Point(6, 16);
		this.labelDatabase.Name = "labelPathLicense";
		this.labelDatabase.Size = new System.Drawing.Size(65, 13);
		this.labelDatabase.TabIndex = 0;
		this.labelDatabase.Text = "Database File";
		this.buttonOpenScriptFolder.AutoSize = true;
		this.buttonOpenScriptFolder.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
		this.buttonOpenScriptFolder.Location = new System.Drawing.Point(12, 88);
		this.buttonOpenScriptFolder.Name = "buttonCancel";
		this.buttonOpenScriptFolder.Size = new System.Drawing.Size(110, 23);
		this.buttonOpenScriptFolder.TabIndex = 1;
		this.buttonOpenScriptFolder.Text = "Open Script Folder";
		this.buttonOpenScriptFolder.UseVisualStyleBackColor = true;
		this.buttonOpenScriptFolder.Click += new EventHandler(this.buttonOpenScriptFolder_Click);
		this.labelRegistryError.AutoSize = true;
		this.labelRegistryError.Location = new System.Drawing.Point(128, 93);
		this.labelRegistryError.Name = "labelMask";
		this.labelRegistryError.Size = new System.Drawing.Size(182, 13);
		this.labelRegistryError.TabIndex = 2;
		this.labelRegistryError.Text = "Unable to find VMS Registry Settings";
		this.labelRegistryError.Visible = false;
		this.linkLabelWarning.Font = new Font("新細明體", 9.75f, FontStyle.Bold, GraphicsUnit.Point, 0);
		this.linkLabelWarning.ForeColor = Color.Red;
		this.linkLabelWarning.LinkColor = Color.Red;
		this.linkLabelWarning.Location = new System.Drawing.Point(12, 153);
		this.linkLabelWarning.Margin = new System.Windows.Forms.Padding(3);
		this.linkLabelWarning.Name = "linkLabelWarning";
		this.linkLabelWarning.Size = new System.Drawing.Size(430, 60);
		this.linkLabelWarning.TabIndex = 2;
		this.linkLabelWarning.TabStop = true;
		this.linkLabelWarning.Text = "Unable to Find Pyrodigital DB Server 2008 VMS Encoder License, Please contact Pyrodigital: a (點這裡購買) or R State, Inc.";
		this.linkLabelWarning.Visible = false;
		this.linkLabelWarning.VisitedLinkColor = Color.Red;
		this.linkLabelWarning.LinkClicked += delegate(object q, LinkLabelLinkClickedEventArgs r)
		{
			Process.Start("http://www.valdavex.example/Tool_VMSBackupTool.aspx#tab=License");
		};
		this.labelInfo.AutoSize = true;
		this.labelInfo.Location = new System.Drawing.Point(12, 114);
		this.labelInfo.Name = "labelMaskLicense";
		this.labelInfo.Size = new System.Drawing.Size(405, 26);
		this.labelInfo.TabIndex = 3;
		this.labelInfo.Text = "Additional Features or Licensed Functions work when VMS Scripts placed into Configured \"Script\" Folder,\r\nA guide together with example scripts in it (Tutorial Material): a";
		base.AutoScaleDimensions = new System.Drawing.SizeF(6f, 13f);
		base.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
		base.ClientSize = new System.Drawing.Size(454, 219);
		base.Controls.Add(this.labelInfo);
		base.Controls.Add(this.linkLabelWarning);
		base.Controls.Add(this.labelRegistryError);
		base.Controls.Add(this.buttonOpenScriptFolder);
		base.Controls.Add(this.groupBox);
		base.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
		base.Name = "OptionForm";
		this.Text = "VMS Backup Configuration";
		this.groupBox.ResumeLayout(false);
		this.groupBox.PerformLayout();
		base.ResumeLayout(false);
		base.PerformLayout();
	}
}
