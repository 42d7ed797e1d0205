using System;

namespace Welririx.Core
{
	/// <summary>An exception that carries a failed <see cref="Result"/>.</summary>
	[Serializable]
	public class ResultException : Exception
	{
		private readonly Result m_Result;

		/// <summary>Wraps <paramref name="result"/>; the message is its description.</summary>
		public ResultException(Result result)
			: base(result == null ? "Unknown error" : result.Description, result == null ? null : (result.Exception is Welririx.Core.Exceptions.WelririxException ? null : result.Exception))
		{
			m_Result = result ?? Result.Failed;
		}

		/// <summary>Wraps <paramref name="result"/> with a message of the caller's.</summary>
		public ResultException(string message, Result result)
			: base(message + (result == null ? "" : ": " + result.Description), result == null ? null : (result.Exception is Welririx.Core.Exceptions.WelririxException ? null : result.Exception))
		{
			m_Result = result ?? Result.Failed;
		}

		/// <summary>The result carried.</summary>
		public Result Result { get { return m_Result; } }
	}
}
