using System;
using System.Collections.Generic;

namespace Welririx.Core
{
	#region ResultSeverity
	/// <summary>
	/// How serious a <see cref="Result"/> is. The names the callers use for the same level are
	/// aliases of one value: every level below <see cref="Error"/> counts as success.
	/// </summary>
	public enum ResultSeverity
	{
		/// <summary>The operation succeeded.</summary>
		Success = 0,
		/// <summary>Debug information only; counts as success.</summary>
		Debug = 1,
		/// <summary>Alias of <see cref="Debug"/>.</summary>
		debug = 1,
		/// <summary>Alias of <see cref="Success"/>: information such as no data found (told apart by its code); callers test a plain success as Information or as Success.</summary>
		Information = 0,
		/// <summary>A warning the user should see; counts as success.</summary>
		Warning = 3,
		/// <summary>A mistake of the user (bad or missing input); a failure.</summary>
		UserError = 4,
		/// <summary>An error; a failure.</summary>
		Error = 5,
		/// <summary>Alias of <see cref="Error"/>.</summary>
		ERROR = 5,
		/// <summary>Alias of <see cref="Error"/>.</summary>
		ERROR_LOCAL = 5,
		/// <summary>Alias of <see cref="Error"/>.</summary>
		Failed = 5,
		/// <summary>A severe error; a failure.</summary>
		Severe = 6,
		/// <summary>Alias of <see cref="Severe"/>.</summary>
		Critical = 6,
		/// <summary>A fatal error; a failure.</summary>
		Fatal = 7,
		/// <summary>Alias of <see cref="Fatal"/>.</summary>
		FATAL = 7,
		/// <summary>Alias of <see cref="Fatal"/>.</summary>
		FatalError = 7
	}
	#endregion

	/// <summary>
	/// The outcome of an operation: a code, a severity, a description and optionally the
	/// exception that caused it. Results combine with <c>+</c> (and so <c>+=</c>): the more
	/// severe of the two wins, so a chain of calls keeps its first failure and a "no data found"
	/// is kept over plain success.
	/// </summary>
	[Serializable]
	public class Result
	{
		#region Constants
		/// <summary>Code of <see cref="Success"/>.</summary>
		public const long SuccessCode = 0;
		/// <summary>Code of <see cref="NoDataFound"/>.</summary>
		public const long NoDataFoundCode = 100;
		/// <summary>Code of <see cref="Failed"/>.</summary>
		public const long FailedCode = -1;
		#endregion

		#region Fields
		private long m_Code;
		private ResultSeverity m_Severity;
		private string m_Description;
		private object m_Source;
		private Exception m_Exception;
		private List<Result> m_SubResults;
		#endregion

		#region Constructors
		/// <summary>A successful result.</summary>
		public Result() : this(SuccessCode, ResultSeverity.Success, "Success") { }

		/// <summary>A result with a code, severity and description.</summary>
		public Result(long code, ResultSeverity severity, string description) : this(null, code, severity, description, (Exception)null) { }

		/// <summary>A result with a code, severity, description and the exception that caused it.</summary>
		public Result(long code, ResultSeverity severity, string description, Exception exception) : this(null, code, severity, description, exception) { }

		/// <summary>A result made from an exception: its message is the description.</summary>
		public Result(long code, ResultSeverity severity, Exception exception) : this(null, code, severity, exception == null ? "" : exception.Message, exception) { }

		/// <summary>A result raised by <paramref name="source"/>.</summary>
		public Result(object source, long code, ResultSeverity severity, string description) : this(source, code, severity, description, (Exception)null) { }

		/// <summary>A result raised by <paramref name="source"/> with the exception that caused it.</summary>
		public Result(object source, long code, ResultSeverity severity, string description, Exception exception)
		{
			m_Source = source;
			m_Code = code;
			m_Severity = severity;
			m_Description = description ?? "";
			m_Exception = exception;
		}
		#endregion

		#region Well-known results
		/// <summary>A new successful result.</summary>
		public static Result Success { get { return new Result(SuccessCode, ResultSeverity.Success, "Success"); } }

		/// <summary>A new result saying that the operation found no rows (counts as success).</summary>
		public static Result NoDataFound { get { return new Result(NoDataFoundCode, ResultSeverity.Information, "No data found"); } }

		/// <summary>A new generic failure.</summary>
		public static Result Failed { get { return new Result(FailedCode, ResultSeverity.Error, "The operation failed"); } }

		/// <summary>A new failure with the given message.</summary>
		public static Result Failure(string description)
		{
			return new Result(FailedCode, ResultSeverity.Error, description);
		}

		/// <summary>A new failure made from an exception.</summary>
		public static Result FromException(object source, Exception ex)
		{
			return new Result(source, FailedCode, ResultSeverity.Error, ex.Message, ex);
		}
		#endregion

		#region Properties
		/// <summary>The result code.</summary>
		public long Code { get { return m_Code; } }

		/// <summary>The severity.</summary>
		public ResultSeverity Severity { get { return m_Severity; } }

		/// <summary>The description (message) of the result.</summary>
		public string Description { get { return m_Description; } }

		/// <summary>The object that raised the result, if given.</summary>
		public object Source { get { return m_Source; } }

		/// <summary>True when the severity is below <see cref="ResultSeverity.UserError"/>.</summary>
		public bool IsSuccess { get { return m_Severity < ResultSeverity.UserError; } }

		/// <summary>True when the result is a failure.</summary>
		public bool HasFailed { get { return !IsSuccess; } }

		/// <summary>True when the result says no data was found.</summary>
		public bool IsNoDataFound { get { return m_Code == NoDataFoundCode && IsSuccess; } }

		/// <summary>
		/// The exception behind the result; when none was given, one made from the description,
		/// so that <c>result.Exception.Message</c> always holds the message.
		/// </summary>
		public Exception Exception
		{
			get { return m_Exception ?? new Welririx.Core.Exceptions.WelririxException(m_Description); }
		}

		/// <summary>The results added with <see cref="AddSubResult"/>.</summary>
		public IList<Result> SubResults
		{
			get
			{
				if (m_SubResults == null)
					m_SubResults = new List<Result>();
				return m_SubResults;
			}
		}
		#endregion

		#region Methods
		/// <summary>
		/// Adds a result under this one; when it is more severe this result takes its code,
		/// severity and description.
		/// </summary>
		public Result AddSubResult(Result sub)
		{
			if (sub == null)
				return this;
			SubResults.Add(sub);
			if (sub.m_Severity > m_Severity || (m_Code == SuccessCode && sub.m_Code != SuccessCode && sub.m_Severity >= m_Severity))
			{
				m_Code = sub.m_Code;
				m_Severity = sub.m_Severity;
				m_Description = sub.m_Description;
				m_Exception = sub.m_Exception;
			}
			return this;
		}

		/// <summary>Same as <see cref="AddSubResult"/>: adds a result under this one and returns this one.</summary>
		public Result Add(Result sub)
		{
			return AddSubResult(sub);
		}

		/// <summary>Throws an exception with <paramref name="message"/> (and this result's as inner one) when the result is a failure.</summary>
		public void Assert(string message)
		{
			if (HasFailed)
				throw new ResultException(message, this);
		}

		/// <summary>
		/// Combines two results: the more severe wins; at equal severity a non-success code wins
		/// over success, else the left one. A null operand yields the other.
		/// </summary>
		public static Result operator +(Result left, Result right)
		{
			if (left == (object)null) return right;
			if (right == (object)null) return left;
			if (right.m_Severity > left.m_Severity)
				return right;
			if (right.m_Severity == left.m_Severity && left.m_Code == SuccessCode && right.m_Code != SuccessCode)
				return right;
			return left;
		}

		/// <summary>Two results are equal when code and severity are equal.</summary>
		public static bool operator ==(Result left, Result right)
		{
			if (ReferenceEquals(left, right)) return true;
			if ((object)left == null || (object)right == null) return false;
			return left.m_Code == right.m_Code && left.m_Severity == right.m_Severity;
		}

		/// <summary>Negation of ==.</summary>
		public static bool operator !=(Result left, Result right)
		{
			return !(left == right);
		}

		/// <summary>Equal code and severity.</summary>
		public override bool Equals(object obj)
		{
			return this == (obj as Result);
		}

		/// <summary>Hash of code and severity.</summary>
		public override int GetHashCode()
		{
			return m_Code.GetHashCode() ^ (int)m_Severity;
		}

		/// <summary>"Severity (code): description".</summary>
		public override string ToString()
		{
			return m_Severity + " (" + m_Code + "): " + m_Description;
		}
		#endregion
	}
}
