/*
 * Reads and writes key=value pairs in Settings.ini beside the executable, opening the file again
 * on every call. ReadString scans named sections, and lines before any [header] form the unnamed
 * "" section. ReadBool and WriteString only touch that unnamed section, so values written here are
 * read back with an empty section name.
 */
using System;
using System.Collections.Generic;
using System.IO;

public static class IniFile {
	/// <summary>
	/// Any trailing separators are trimmed and exactly one is appended, so a file name can be
	/// concatenated directly.
	/// </summary>
	public static readonly string AppFolder = AppDomain.CurrentDomain.BaseDirectory.TrimEnd(Path.DirectorySeparatorChar) + Path.DirectorySeparatorChar;

	private static string FilePath {
		get {
			return IniFile.AppFolder + "Settings.ini";
		}
	}

	public static string ReadString(string q, string r, string s) {
		if(!File.Exists(IniFile.FilePath)) {
			return s;
		}
		string section = string.Empty;
		foreach(string line in File.ReadAllLines(IniFile.FilePath)) {
			if(line.StartsWith("[") && line.EndsWith("]")) {
				section = line.Substring(1, line.Length - 2);
			} else if(section == q && line.StartsWith(r + "=")) {
				// Everything after the first "=" is the value, so "Mode=a=b" reads as "a=b".
				return line.Substring(r.Length + 1);
			}
		}
		return s;
	}

	public static bool ReadBool(string q, bool r) {
		bool value;
		// A missing key gives null, and bool.TryParse fails on null or on text like "Delete", so
		// both return the fallback r.
		if(bool.TryParse(IniFile.ReadString(string.Empty, q, null), out value)) {
			return value;
		}
		return r;
	}

	public static void WriteString(string q, string r) {
		List<string> lines = new List<string>();
		if(File.Exists(IniFile.FilePath)) {
			lines.AddRange(File.ReadAllLines(IniFile.FilePath));
		}
		int index = 0;
		// Stops at the first line starting with "[" or at an existing "q=" line, so only the
		// unnamed leading section is searched.
		while(index < lines.Count && !lines[index].StartsWith("[") && !lines[index].StartsWith(q + "=")) {
			index++;
		}
		if(index < lines.Count && lines[index].StartsWith(q + "=")) {
			lines[index] = q + "=" + r;
		} else {
			// A new key lands just before the first header, or at the end; e.g. with lines Mode=a
			// and [Other], K=v is inserted at index 1, between them.
			lines.Insert(index, q + "=" + r);
		}
		// Rewrites the whole file, creating it if it was absent.
		File.WriteAllLines(IniFile.FilePath, lines.ToArray());
	}
}
