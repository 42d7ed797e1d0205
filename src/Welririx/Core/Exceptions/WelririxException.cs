using System;

namespace Welririx.Core.Exceptions
{
	/// <summary>An error raised by the Welririx framework.</summary>
	[Serializable]
	public class WelririxException : Exception
	{
		/// <summary>An error with a message.</summary>
		public WelririxException(string message) : base(message) { }
	}
}
