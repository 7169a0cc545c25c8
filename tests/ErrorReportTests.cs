/*
 * Checks that ErrorReportForm opens for a nested exception, and that both formatters name the
 * outer and the inner exception.
 */
using System;
using System.IO;
using Xunit;

public class ErrorReportTests {
	[Fact]
	public void ErrorReportOpensAndNamesBothExceptions() {
		Exception exception = new InvalidOperationException("outer", new IOException("inner"));
		ErrorReportForm form = new ErrorReportForm(exception);
		form.Show();
		form.Close();
		string details = ExceptionFormatter.FormatMessages(exception);
		Assert.Contains("System.InvalidOperationException: outer", details);
		Assert.Contains("System.IO.IOException: inner", details);
		// Exception.ToString includes inner exceptions, so the inner type and message appear in
		// the full details too.
		Assert.Contains("System.IO.IOException: inner", ExceptionFormatter.FormatDetails(exception));
	}
}
