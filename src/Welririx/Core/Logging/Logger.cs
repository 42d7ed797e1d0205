using System;
using System.Diagnostics;

namespace Welririx.Core.Logging
{
	/// <summary>
	/// Writes failures and log entries to the trace listeners (under the web server: its error
	/// log; under the tests: the test output), one line each.
	/// </summary>
	public static class Logger
	{
		/// <summary>Writes a result: its severity, code, source, description and exception.</summary>
		public static void Log(Result result)
		{
			if (result == null) return;
			string source = result.Source == null ? "" : (result.Source is string ? (string)result.Source : result.Source.GetType().FullName);
			Write(result.Severity, source + " (" + result.Code + "): " + result.Description);
		}

		/// <summary>Writes one line with a severity.</summary>
		public static void Write(ResultSeverity severity, string message)
		{
			Trace.WriteLine(DateTime.Now.ToString("s") + " [" + severity + "] " + message, "Welririx");
		}
	}
}
