/*
 * Caches settings in memory and writes each one through to the unnamed section of Settings.ini.
 */
using System.Collections.Generic;

public sealed class SettingsStore {
	/// <summary>
	/// Starts empty and is only filled by SetValue, so HasKey and GetValue see nothing stored by
	/// earlier runs.
	/// </summary>
	private Dictionary<string, string> values = new Dictionary<string, string>();

	public bool HasKey(string q) {
		return this.values.ContainsKey(q);
	}

	public string GetValue(string q) {
		// Throws KeyNotFoundException for a key never set on this instance.
		return this.values[q];
	}

	public void SetValue(string q, string r) {
		this.values[q] = r;
		IniFile.WriteString(q, r);
	}
}
