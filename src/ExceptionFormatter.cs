/*
 * Turns an exception chain into text, either as one "FullName: Message" line per exception with
 * the outermost first, or as the full Exception.ToString dump.
 */
using System;
using System.Text;

public static class ExceptionFormatter {
	public static string FormatMessages(Exception q) {
		StringBuilder r = new StringBuilder();
		for(Exception s = q; s != null; s = s.InnerException) {
			r.AppendLine(s.GetType().FullName + ": " + s.Message);
		}
		return r.ToString().TrimEnd();
	}

	public static string FormatDetails(Exception q) {
		return q.ToString();
	}
}
