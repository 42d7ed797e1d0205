using System;
using System.Diagnostics;

namespace Welririx.Core.Logging
{
	/// <summary>
	/// Writes log entries to the trace listeners (under the web server: its error log; under the
	/// tests: the test output), one line each.
	/// </summary>
	public static class Logger
	{
		/// <summary>Writes one line with a severity.</summary>
		public static void Write(ResultSeverity severity, string message)
		{
			Trace.WriteLine(DateTime.Now.ToString("s") + " [" + severity + "] " + message, "Welririx");
		}
	}
}
