using System;

namespace Welririx.Core
{
	/// <summary>Codes of results that the framework's callers raise by name.</summary>
	public static class ResultCode
	{
		/// <summary>An applet could not set its default values (SetDefaultValues failed).</summary>
		public const long APPLET_DEFAULTS_FAIL = 1001;
	}
}
