/*
 * Covers the settings layer against the real Settings.ini next to the test binaries. It tests the
 * INI reader and writer, OptionsForm.FormatHeader filling the ScriptRouter template from a header
 * string, the licence form storing its status, and the two settings pages. Tests rewrite or delete
 * that one file, and some also clear registry keys, so the assembly-level CollectionBehavior
 * attribute turns off parallel runs.
 */
using System;
using System.IO;
using System.Windows.Forms;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class SettingsTests {
	/// <summary>
	/// This is the same path IniFile builds internally, so tests can seed or delete the file it
	/// reads.
	/// </summary>
	private static readonly string SettingsPath = IniFile.AppFolder + "Settings.ini";

	[Fact]
	public void FormatHeaderFillsTheScriptRouterTemplate() {
		File.WriteAllText(SettingsTests.SettingsPath, "ScriptRouter=Run(License:) OnAir=, yearmondate=, yeardays=, starttime=, starthourtime=, Marker=, EnterID=, StopperCode=, SegmentTitle=, Text=;\nScriptFolder=\"scripts/\"\nMaskFolder=masks/\n");
		// Each template key is filled in order; e.g. yeardays gives 2012-075 because 15 March is
		// day 31 + 29 + 15 = 75 of leap year 2012.
		Assert.Equal("Run(1:12:03:15:08 30:45:00 ab:cd: 7) 2012-03-15,20120315,2012-075,08:30:00,08:30,08:30:00.00,45,00,.bat,;", OptionsForm.FormatHeader("[NULL:1:12:03:15:08 30:45:00 ab:cd: 7]"));
		// The segment kind picks the last field: msgtext takes ScriptFolder and msgmp3 takes
		// MaskFolder, with the stored quotes dropped, while ab leaves it empty.
		Assert.EndsWith(",.bat,scripts/;", OptionsForm.FormatHeader("[NULL:1:12:03:15:08 30:45:00 msgtext:cd: 7]"));
		Assert.EndsWith(",.bat,masks/;", OptionsForm.FormatHeader("[NULL:1:12:03:15:08 30:45:00 msgmp3:cd: 7]"));
	}

	[Fact]
	public void FormatHeaderWithoutAMatchGivesTheTextUpToTheBracket() {
		// The result is the text before the first "]", and with no "]" at all the call throws.
		Assert.Equal("[NULL:x", OptionsForm.FormatHeader("[NULL:x] rest"));
		Assert.Throws<ArgumentOutOfRangeException>(() => OptionsForm.FormatHeader("[NULL:x"));
	}

	[Fact]
	public void IniFileReadsAndWritesKeysBySection() {
		File.WriteAllText(SettingsTests.SettingsPath, "Mode=a=b\n[Other]\nMode=c\n");
		// Lines before [Other] form the unnamed section, and the value keeps everything after the
		// first "=".
		Assert.Equal("a=b", IniFile.ReadString(string.Empty, "Mode", "x"));
		Assert.Equal("c", IniFile.ReadString("Other", "Mode", "x"));
		Assert.Equal("x", IniFile.ReadString("Other", "Missing", "x"));
		// Only the top-level Mode line is replaced, and the new StatusKey line goes before
		// [Other], so reading it from Other gives the fallback null.
		IniFile.WriteString("Mode", "d");
		IniFile.WriteString(LicenseForm.StatusKey, "Delete");
		Assert.Equal("d", IniFile.ReadString(string.Empty, "Mode", "x"));
		Assert.Equal("c", IniFile.ReadString("Other", "Mode", "x"));
		Assert.Null(IniFile.ReadString("Other", LicenseForm.StatusKey, null));
		// "Delete" is not a boolean, so ReadBool returns whichever fallback it is given.
		Assert.True(IniFile.ReadBool(LicenseForm.StatusKey, true));
		Assert.False(IniFile.ReadBool(LicenseForm.StatusKey, false));
	}

	[Fact]
	public void AcceptingTheLicenceTermsStoresTheStatusAndCloses() {
		// With no file the status reads false, the same state in which Program shows this form.
		File.Delete(SettingsTests.SettingsPath);
		LicenseForm form = new LicenseForm();
		form.Show();
		Assert.Contains("I DISAGREE", form.Controls["richTextBoxTOS"].Text);
		((Button)form.AcceptButton).PerformClick();
		Assert.True(IniFile.ReadBool(LicenseForm.StatusKey, false));
		Assert.True(form.IsDisposed);
	}

	[Fact]
	public void SettingsPagesShowAndStoreTheSettings() {
		RegistryTests.DeleteKeys();
		// The ScriptsFolder value is quoted in the file and is expected back without quotes in
		// textBoxPathLicense.
		File.WriteAllText(SettingsTests.SettingsPath, "ScriptsFolder=\"/srv/scripts/\"\nDBpath=/srv/db.mdf\n");
		SettingsStore settings = new SettingsStore();
		OptionsForm options = new OptionsForm(settings);
		PrerequisiteForm prerequisite = new PrerequisiteForm(settings);
		prerequisite.Show();
		Assert.Equal("/srv/scripts/", options.Controls.Find("textBoxPathLicense", true)[0].Text);
		Assert.Equal("/srv/db.mdf", prerequisite.Controls.Find("comboBoxFilePath", true)[0].Text);
		// Editing the mask box writes MaskExtension to the file at once, wrapped in quotes.
		options.Controls.Find("textBoxMask", true)[0].Text = ".mp3";
		Assert.Equal("\".mp3\"", IniFile.ReadString(string.Empty, "MaskExtension", null));
		// Changing textBoxBase changes the template FormatHeader uses; with segment kind "segment"
		// it yields the mask extension, then the scripts folder.
		options.Controls.Find("textBoxBase", true)[0].Text = "Run SegmentTitle= Text=";
		Assert.Equal("Run.mp3/srv/scripts/", OptionsForm.FormatHeader("[NULL:1:12:03:15:08 30:45:00 segment:cd: 7]"));
		// With the registry keys deleted, the prerequisite page disables buttonCancel and shows
		// labelMask.
		Assert.False(prerequisite.Controls.Find("buttonCancel", true)[0].Enabled);
		Assert.True(prerequisite.Controls.Find("labelMask", true)[0].Visible);
		prerequisite.Close();
	}
}
