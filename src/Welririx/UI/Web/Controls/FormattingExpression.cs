/*
 * Evaluates while it parses: each precedence level calls the next tighter one and combines the
 * values it gets back. Values are decimal, string, bool or null. Evaluate resets the cursor and
 * the resolver, then parses from ParseConditional down to ParsePrimary, and any text left over is
 * an error. All the methods share m_Pos and m_Resolve, so an instance can run only one evaluation
 * at a time. Because parsing and evaluating are the same step, both branches of ?: and both sides
 * of || and && are always evaluated.
 */
using System;
using System.Globalization;
using System.Text;

namespace Welririx.UI.Web.Controls
{
	/// <summary>
	/// Evaluates a grid column's DataFormattingExpression, e.g.
	/// "(({DataItem}>24)?({DataItem}/24):{DataItem})" or "(({DataItem}>24)?'Day(s)':'Hr(s)')".
	/// The form is: conditional (a ? b : c), || and &amp;&amp;, comparisons (&gt; &lt; &gt;= &lt;= == !=),
	/// + - * / %, unary - and !, parentheses, numbers, 'text' or "text" literals and {Name}
	/// placeholders; {DataItem} is the cell's value, any other {Name} is looked up through the resolver.
	/// </summary>
	public class FormattingExpression
	{
		#region Fields

		private readonly string m_Text;
		/// <summary>
		/// Cursor into m_Text; each parse step moves it past what it consumed.
		/// </summary>
		private int m_Pos;
		private Func<string, object> m_Resolve;

		#endregion

		#region Construction

		/// <summary>Creates an evaluator for the expression text.</summary>
		public FormattingExpression(string expression)
		{
			m_Text = expression ?? "";
		}

		#endregion

		#region Public Methods

		/// <summary>
		/// Evaluates the expression; placeholders are resolved by the function (null when unknown).
		/// Throws FormatException on a malformed expression.
		/// </summary>
		public object Evaluate(Func<string, object> resolve)
		{
			// Reset here so that the same instance can be evaluated again with another resolver.
			m_Resolve = resolve;
			m_Pos = 0;
			object value = ParseConditional();
			SkipSpace();
			// Trailing text is refused: "1 2" parses 1, then throws at '2'.
			if (m_Pos < m_Text.Length)
				throw Error("unexpected '" + m_Text[m_Pos] + "'");
			return value;
		}

		/// <summary>The value as display text: numbers with at most two decimals (no trailing zeros), null as empty.</summary>
		public static string ToText(object value)
		{
			if (value == null)
				return "";
			if (value is decimal)
				return ((decimal)value).ToString("0.##", CultureInfo.CurrentCulture);
			if (value is bool)
				return (bool)value ? "true" : "false";
			return Convert.ToString(value, CultureInfo.CurrentCulture);
		}

		#endregion

		#region Parser

		private object ParseConditional()
		{
			object test = ParseOr();
			if (Accept("?"))
			{
				// Both branches recurse into ParseConditional, so "a?b:c?d:e" groups as
				// a?b:(c?d:e).
				object whenTrue = ParseConditional();
				Expect(":");
				object whenFalse = ParseConditional();
				return IsTrue(test) ? whenTrue : whenFalse;
			}
			return test;
		}

		private object ParseOr()
		{
			object left = ParseAnd();
			while (Accept("||"))
			{
				object right = ParseAnd();
				left = IsTrue(left) || IsTrue(right);
			}
			return left;
		}

		private object ParseAnd()
		{
			object left = ParseComparison();
			while (Accept("&&"))
			{
				object right = ParseComparison();
				left = IsTrue(left) && IsTrue(right);
			}
			return left;
		}

		private object ParseComparison()
		{
			object left = ParseAdditive();
			// Two-character operators come first so that ">=" is never read as ">". Only one
			// comparison is taken per level, so "1<2<3" leaves "<3" and Evaluate throws.
			string[] ops = { ">=", "<=", "==", "!=", ">", "<" };
			foreach (string op in ops)
			{
				if (Accept(op))
				{
					object right = ParseAdditive();
					return Compare(left, right, op);
				}
			}
			return left;
		}

		private object ParseAdditive()
		{
			object left = ParseMultiplicative();
			while (true)
			{
				if (Accept("+"))
				{
					object right = ParseMultiplicative();
					decimal a, b;
					// Adds when both sides are numbers, even numeric strings ('2'+'3' gives 5).
					// Otherwise it joins the text: 5+' Hr(s)' gives "5 Hr(s)", and null+2 gives
					// "2".
					if (TryNumber(left, out a) && TryNumber(right, out b))
						left = a + b;
					else
						left = ToText(left) + ToText(right);
				}
				else if (Accept("-"))
					left = Number(left) - Number(ParseMultiplicative());
				else
					return left;
			}
		}

		private object ParseMultiplicative()
		{
			object left = ParseUnary();
			while (true)
			{
				if (Accept("*"))
					left = Number(left) * Number(ParseUnary());
				else if (Accept("/"))
				{
					decimal divisor = Number(ParseUnary());
					if (divisor == 0)
						throw Error("division by zero");
					left = Number(left) / divisor;
				}
				else if (Accept("%"))
				{
					decimal divisor = Number(ParseUnary());
					if (divisor == 0)
						throw Error("division by zero");
					left = Number(left) % divisor;
				}
				else
					return left;
			}
		}

		private object ParseUnary()
		{
			if (Accept("-"))
				return -Number(ParseUnary());
			if (Accept("!"))
				return !IsTrue(ParseUnary());
			return ParsePrimary();
		}

		private object ParsePrimary()
		{
			SkipSpace();
			if (m_Pos >= m_Text.Length)
				throw Error("unexpected end");
			char c = m_Text[m_Pos];
			if (c == '(')
			{
				m_Pos++;
				object inner = ParseConditional();
				Expect(")");
				return inner;
			}
			if (c == '\'' || c == '"')
			{
				// There is no escape: a literal runs to the next quote of the same kind.
				int end = m_Text.IndexOf(c, m_Pos + 1);
				if (end < 0)
					throw Error("unterminated text");
				string literal = m_Text.Substring(m_Pos + 1, end - m_Pos - 1);
				m_Pos = end + 1;
				return literal;
			}
			if (c == '{')
			{
				int end = m_Text.IndexOf('}', m_Pos + 1);
				if (end < 0)
					throw Error("unterminated placeholder");
				string name = m_Text.Substring(m_Pos + 1, end - m_Pos - 1).Trim();
				m_Pos = end + 1;
				object value = m_Resolve == null ? null : m_Resolve(name);
				decimal number;
				// A numeric placeholder value becomes a decimal, so an int DataItem compares and
				// does arithmetic like a literal number. Strings and bools are returned unchanged.
				if (!(value is string) && value != null && !(value is bool) && TryNumber(value, out number))
					return number;
				return value;
			}
			if (char.IsDigit(c) || c == '.')
			{
				int start = m_Pos;
				while (m_Pos < m_Text.Length && (char.IsDigit(m_Text[m_Pos]) || m_Text[m_Pos] == '.'))
					m_Pos++;
				// A run such as "1.2.3" is collected whole, and decimal.Parse then throws a
				// FormatException without the expression context.
				return decimal.Parse(m_Text.Substring(start, m_Pos - start), CultureInfo.InvariantCulture);
			}
			if (char.IsLetter(c))
			{
				int start = m_Pos;
				while (m_Pos < m_Text.Length && char.IsLetter(m_Text[m_Pos]))
					m_Pos++;
				// Words are matched case-insensitively, so TRUE and Null are accepted too.
				string word = m_Text.Substring(start, m_Pos - start).ToLowerInvariant();
				if (word == "true")
					return true;
				if (word == "false")
					return false;
				if (word == "null")
					return null;
				throw Error("unknown word '" + word + "'");
			}
			throw Error("unexpected '" + c + "'");
		}

		#endregion

		#region Helpers

		private void SkipSpace()
		{
			while (m_Pos < m_Text.Length && char.IsWhiteSpace(m_Text[m_Pos]))
				m_Pos++;
		}

		private bool Accept(string token)
		{
			SkipSpace();
			// Near the end of the text the compared span is shorter than the token, so the call
			// gives non-zero and the token is not accepted.
			if (string.CompareOrdinal(m_Text, m_Pos, token, 0, token.Length) != 0)
				return false;
			// '>' must not take the first half of '>=', nor '!' the first half of '!='
			if (token.Length == 1 && (token == ">" || token == "<" || token == "!") && m_Pos + 1 < m_Text.Length && m_Text[m_Pos + 1] == '=')
				return false;
			m_Pos += token.Length;
			return true;
		}

		private void Expect(string token)
		{
			if (!Accept(token))
				throw Error("'" + token + "' expected");
		}

		private FormatException Error(string message)
		{
			return new FormatException("Formatting expression \"" + m_Text + "\": " + message + " at " + m_Pos);
		}

		private static bool TryNumber(object value, out decimal number)
		{
			number = 0;
			// A bool is never a number here, so true does not count as 1 in arithmetic.
			if (value == null || value is bool)
				return false;
			if (value is string)
				return decimal.TryParse((string)value, NumberStyles.Any, CultureInfo.CurrentCulture, out number);
			try
			{
				number = Convert.ToDecimal(value, CultureInfo.InvariantCulture);
				return true;
			}
			catch (InvalidCastException)
			{
				return false;
			}
			catch (FormatException)
			{
				return false;
			}
		}

		private static decimal Number(object value)
		{
			decimal number;
			// Null counts as 0 in -, *, / and %, so null*2 is 0.
			if (value == null)
				return 0;
			if (!TryNumber(value, out number))
				throw new FormatException("'" + value + "' is not a number");
			return number;
		}

		private static bool IsTrue(object value)
		{
			if (value is bool)
				return (bool)value;
			decimal number;
			// A number is true when it is non-zero, so the string "0" is false. Any other
			// non-empty text is true.
			if (TryNumber(value, out number))
				return number != 0;
			return value != null && ToText(value).Length > 0;
		}

		private static bool Compare(object left, object right, string op)
		{
			int cmp;
			decimal a, b;
			// Values compare as numbers when both sides parse ("10" > "9" holds). Two nulls are
			// equal. Otherwise the text compares ordinally, so null equals "".
			if (TryNumber(left, out a) && TryNumber(right, out b))
				cmp = a.CompareTo(b);
			else if (left == null && right == null)
				cmp = 0;
			else
				cmp = string.Compare(ToText(left), ToText(right), StringComparison.Ordinal);
			switch (op)
			{
				case ">": return cmp > 0;
				case "<": return cmp < 0;
				case ">=": return cmp >= 0;
				case "<=": return cmp <= 0;
				case "==": return cmp == 0;
				// The default case is reached only by "!=", the one operator left.
				default: return cmp != 0;
			}
		}

		#endregion
	}
}
