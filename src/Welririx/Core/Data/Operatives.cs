using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq.Expressions;

namespace Welririx.Core.Data
{
	#region Enums
	/// <summary>
	/// How a where-op compares its column with its value. The several names callers use for one
	/// comparison are aliases of one value.
	/// </summary>
	public enum ComparisonOperator
	{
		/// <summary>column = value (value "null" or a null default: IS NULL).</summary>
		Equal = 0,
		/// <summary>Alias of Equal.</summary>
		Equals = 0,
		/// <summary>Alias of Equal.</summary>
		EqualTo = 0,
		/// <summary>Alias of Equal.</summary>
		EQUAL_TO = 0,
		/// <summary>Alias of Equal.</summary>
		Equal_To = 0,
		/// <summary>Alias of Equal.</summary>
		Eq = 0,
		/// <summary>Alias of Equal.</summary>
		EQ = 0,
		/// <summary>Alias of Equal.</summary>
		Is = 0,
		/// <summary>Alias of Equal.</summary>
		IsEqualTo = 0,
		/// <summary>Alias of Equal.</summary>
		EquivalentTo = 0,
		/// <summary>column differs from value (rows where the column is NULL count as different).</summary>
		NotEqual = 1,
		/// <summary>Alias of NotEqual.</summary>
		NOT_EQUAL_TO = 1,
		/// <summary>Alias of NotEqual.</summary>
		NotEqual_To = 1,
		/// <summary>Alias of NotEqual.</summary>
		NotEquals = 1,
		/// <summary>Alias of NotEqual.</summary>
		Different = 1,
		/// <summary>Alias of NotEqual.</summary>
		Not = 1,
		/// <summary>column &gt; value.</summary>
		Greater = 2,
		/// <summary>Alias of Greater.</summary>
		GreaterThan = 2,
		/// <summary>Alias of Greater.</summary>
		Greater_Than = 2,
		/// <summary>Alias of Greater.</summary>
		GREATER_THAN = 2,
		/// <summary>column &gt;= value.</summary>
		GreaterOrEqual = 3,
		/// <summary>Alias of GreaterOrEqual.</summary>
		GreaterEqual = 3,
		/// <summary>Alias of GreaterOrEqual.</summary>
		GreaterThanOrEqual = 3,
		/// <summary>Alias of GreaterOrEqual.</summary>
		GreaterThanEqual = 3,
		/// <summary>Alias of GreaterOrEqual.</summary>
		GreaterThanEqualTo = 3,
		/// <summary>Alias of GreaterOrEqual.</summary>
		GreaterThanOrEqualTo = 3,
		/// <summary>Alias of GreaterOrEqual.</summary>
		MoreOrEqual = 3,
		/// <summary>column &lt; value.</summary>
		Less = 4,
		/// <summary>Alias of Less.</summary>
		LessThan = 4,
		/// <summary>Alias of Less.</summary>
		Less_Than = 4,
		/// <summary>Alias of Less.</summary>
		LESS_THAN = 4,
		/// <summary>column &lt;= value.</summary>
		LessOrEqual = 5,
		/// <summary>Alias of LessOrEqual.</summary>
		LessEqual = 5,
		/// <summary>Alias of LessOrEqual.</summary>
		LessThanOrEqual = 5,
		/// <summary>Alias of LessOrEqual.</summary>
		LessThanEqual = 5,
		/// <summary>Alias of LessOrEqual.</summary>
		LessThanEqualTo = 5,
		/// <summary>Alias of LessOrEqual.</summary>
		LessThanOrEqualTo = 5,
		/// <summary>column LIKE value, case-insensitive ('*' and '%' are wildcards).</summary>
		Like = 6,
		/// <summary>column contains the value's text, case-insensitive.</summary>
		IncludingText = 7,
		/// <summary>Alias of IncludingText.</summary>
		Contains = 7,
		/// <summary>column IS NULL.</summary>
		IsNull = 8,
		/// <summary>Alias of IsNull.</summary>
		Null = 8,
		/// <summary>column IS NOT NULL.</summary>
		IsNotNull = 9,
		/// <summary>Alias of IsNotNull.</summary>
		NotNull = 9,
		/// <summary>Alias of IsNotNull.</summary>
		NOT_NULL = 9,
		/// <summary>column IS NULL or ''.</summary>
		IsNullOrEmpty = 10,
		/// <summary>Alias of IsNullOrEmpty.</summary>
		IsEmpty = 10,
		/// <summary>Alias of IsNullOrEmpty.</summary>
		Empty = 10,
		/// <summary>column is neither NULL nor ''.</summary>
		NotEmpty = 11,
		/// <summary>column IN (values): an array, a list, or a comma separated text.</summary>
		In = 12,
		/// <summary>Alias of In.</summary>
		IN = 12,
		/// <summary>Alias of In.</summary>
		_in = 12,
		/// <summary>column NOT IN (values).</summary>
		NotIn = 13
	}

	/// <summary>How a where-op or nest joins what comes before it (And, Or).</summary>
	public enum Concatinator
	{
		/// <summary>AND.</summary>
		And = 0,
		/// <summary>Alias of And.</summary>
		AND = 0,
		/// <summary>OR.</summary>
		Or = 1,
		/// <summary>Alias of Or.</summary>
		OR = 1,
		/// <summary>No operator of its own: joined with AND.</summary>
		None = 2,
		/// <summary>Alias of None.</summary>
		Blank = 2,
		/// <summary>As the inner operator of a nest: the items joined with AND, as None (MyWelririxClosedWorkOrdersApplet nests its completed check so).</summary>
		NotIn = 3
	}

	/// <summary>Sort direction.</summary>
	public enum OrderByDirection
	{
		/// <summary>Ascending.</summary>
		Ascending = 0,
		/// <summary>Alias of Ascending.</summary>
		Asc = 0,
		/// <summary>Descending.</summary>
		Descending = 1,
		/// <summary>Alias of Descending.</summary>
		Desc = 1
	}
	#endregion

	#region IDOperative
	/// <summary>One part of a select list, where clause or order: a column, a condition or a nest.</summary>
	public interface IDOperative
	{
	}

	/// <summary>Base of the where-ops; turned into SQL with parameters by the engine.</summary>
	[Serializable]
	public abstract class DBOperative : IDOperative
	{
		/// <summary>How it joins the part before it (default And).</summary>
		public Concatinator Concatinator { get; set; }

		/// <summary>The SQL condition, with its values added as parameters of <paramref name="ctx"/>.</summary>
		internal abstract string ToWhereSql(QueryContext ctx);
	}
	#endregion

	#region IDOperativeByCommonID
	/// <summary>
	/// A column named by module and CommonID ("WorkManagement", "WorkOrder.Activity.ActivityCode"):
	/// in a select list the column, in an order list a sort, in a where list a comparison with
	/// a value (a constant, an <see cref="IDOpFreeForm"/> sub-select, another column, or a list for In).
	/// </summary>
	[Serializable]
	public class IDOperativeByCommonID : DBOperative
	{
		/// <summary>A column (select list).</summary>
		public IDOperativeByCommonID(string module, string commonId)
		{
			Module = module;
			CommonID = commonId;
		}

		/// <summary>A sort (order list).</summary>
		public IDOperativeByCommonID(string module, string commonId, OrderByDirection direction) : this(module, commonId)
		{
			Direction = direction;
		}

		/// <summary>A comparison (where list).</summary>
		public IDOperativeByCommonID(string module, string commonId, ComparisonOperator op, object value) : this(module, commonId)
		{
			Operator = op;
			Value = value;
			IsCondition = true;
		}

		/// <summary>A comparison joined to the part before it with <paramref name="concat"/>.</summary>
		public IDOperativeByCommonID(string module, string commonId, ComparisonOperator op, object value, Concatinator concat) : this(module, commonId, op, value)
		{
			Concatinator = concat;
		}

		/// <summary>The module ("WorkManagement").</summary>
		public string Module { get; private set; }
		/// <summary>The CommonID ("WorkOrder.Activity.ActivityCode").</summary>
		public string CommonID { get; private set; }
		/// <summary>
		/// The CommonID as given, starting with the component it is rooted at
		/// ("Address.StreetName"); callers test it to see which component a criterion is on.
		/// </summary>
		public string QualifiedCommonID { get { return CommonID ?? ""; } }
		/// <summary>The comparison.</summary>
		public ComparisonOperator Operator { get; private set; }
		/// <summary>The value compared with.</summary>
		public object Value { get; private set; }
		/// <summary>The sort direction.</summary>
		public OrderByDirection Direction { get; private set; }
		/// <summary>True when made as a comparison.</summary>
		public bool IsCondition { get; private set; }

		internal override string ToWhereSql(QueryContext ctx)
		{
			return ctx.Condition(Module, CommonID, Operator, Value);
		}
	}
	#endregion

	#region IDOpFreeForm
	/// <summary>
	/// A condition written as SQL text. {0}, {1}, ... in the text stand for the values given,
	/// which are passed as parameters. The text may name tables by their table names, which the
	/// engine uses as aliases (e.g. ACTDEFN.STANDARDWORKORDERKEY).
	/// </summary>
	[Serializable]
	public class IDOpFreeForm : DBOperative
	{
		/// <summary>A condition (or sub-select) as SQL text with {n} placeholders for <paramref name="values"/>.</summary>
		public IDOpFreeForm(string sql, params object[] values)
		{
			Sql = sql ?? "";
			Values = values ?? new object[0];
		}

		/// <summary>The SQL text.</summary>
		public string Sql { get; private set; }
		/// <summary>The values of the placeholders.</summary>
		public object[] Values { get; private set; }

		internal override string ToWhereSql(QueryContext ctx)
		{
			string text = Sql;
			if (Values.Length > 0)
			{
				string[] names = new string[Values.Length];
				for (int i = 0; i < Values.Length; i++)
					names[i] = ctx.AddParameter(Values[i]);
				text = System.Text.RegularExpressions.Regex.Replace(text, @"\{(\d+)\}", m =>
				{
					int n = int.Parse(m.Groups[1].Value);
					return n < names.Length ? names[n] : m.Value;
				});
			}
			text = text.Trim();
			// A text that starts with AND/OR joins itself; the operator is taken from it.
			if (text.StartsWith("AND ", StringComparison.OrdinalIgnoreCase))
				text = text.Substring(4);
			else if (text.StartsWith("OR ", StringComparison.OrdinalIgnoreCase))
			{
				text = text.Substring(3);
				Concatinator = Concatinator.Or;
			}
			return "(" + StripOuterParentheses(text) + ")";
		}

		/// <summary>True when the text is a sub-select ("SELECT ...", also inside parentheses).</summary>
		internal bool IsSelect
		{
			get { return StripOuterParentheses(Sql.Trim()).TrimStart().StartsWith("select", StringComparison.OrdinalIgnoreCase); }
		}

		/// <summary>"((x))" -> "x": parentheses that enclose the whole text are dropped (the caller wraps it once).</summary>
		private static string StripOuterParentheses(string text)
		{
			string t = text.Trim();
			while (t.Length >= 2 && t[0] == '(' && t[t.Length - 1] == ')')
			{
				int depth = 0;
				bool enclosesAll = true;
				for (int i = 0; i < t.Length; i++)
				{
					if (t[i] == '(') depth++;
					else if (t[i] == ')') depth--;
					if (depth == 0 && i < t.Length - 1) { enclosesAll = false; break; }
				}
				if (!enclosesAll) break;
				t = t.Substring(1, t.Length - 2).Trim();
			}
			return t;
		}
	}
	#endregion

	#region IDOpNestCollection
	/// <summary>
	/// A group of where-ops in parentheses: <c>inner</c> joins the items, <c>outer</c> joins the
	/// group to what comes before it. (Concatinator.NotIn as inner: the items joined with AND.)
	/// </summary>
	[Serializable]
	public class IDOpNestCollection : DBOperative
	{
		/// <summary>A nest of <paramref name="items"/>.</summary>
		public IDOpNestCollection(DBOperativeCollection items, Concatinator inner, Concatinator outer)
		{
			Items = items ?? new DBOperativeCollection();
			Inner = inner;
			Concatinator = outer == Concatinator.Or ? Concatinator.Or : Concatinator.And;
		}

		/// <summary>The items.</summary>
		public DBOperativeCollection Items { get; private set; }
		/// <summary>How the items are joined.</summary>
		public Concatinator Inner { get; private set; }

		internal override string ToWhereSql(QueryContext ctx)
		{
			string body = ctx.Where(Items, Inner == Concatinator.Or ? Concatinator.Or : Concatinator.And);
			if (body.Length == 0)
				return "";
			return "(" + body + ")";
		}
	}
	#endregion

	#region IDOpExpression
	/// <summary>A where-op made from a lambda over a component interface (x => x.Asset.AssetKey == k).</summary>
	[Serializable]
	public class IDOpExpression : DBOperative
	{
		/// <summary>The condition.</summary>
		public IDOpExpression(LambdaExpression expression)
		{
			Expression = expression;
		}

		/// <summary>The lambda.</summary>
		public LambdaExpression Expression { get; private set; }

		internal override string ToWhereSql(QueryContext ctx)
		{
			return new ExpressionTranslator(ctx, Expression).Translate();
		}
	}
	#endregion

	#region DBOperativeCollection
	/// <summary>A list of select columns, where-ops or sorts (see <see cref="DBOperativeCollection"/>).</summary>
	public interface IDBOperativeCollection : IEnumerable<IDOperative>
	{
		/// <summary>Adds a part; returns its position.</summary>
		int Add(IDOperative op);

		/// <summary>Number of parts.</summary>
		int Count { get; }

		/// <summary>Removes all parts.</summary>
		void Clear();
	}

	/// <summary>
	/// A list of select columns, where-ops or sorts. Where-ops are joined in order, each with its
	/// own Concatinator (And unless given).
	/// </summary>
	[Serializable]
	public class DBOperativeCollection : IDBOperativeCollection
	{
		private readonly List<IDOperative> m_Items = new List<IDOperative>();

		/// <summary>An empty list.</summary>
		public DBOperativeCollection() { }

		/// <summary>
		/// For a select list: when true the rows are made distinct (SELECT DISTINCT) over the
		/// selected columns, and a collection loaded with it fills only the selected properties
		/// of its items (callers load each item in full afterwards).
		/// </summary>
		public bool IsDistinctSelection { get; set; }

		/// <summary>Adds a part.</summary>
		public int Add(IDOperative op)
		{
			if (op == null) return m_Items.Count - 1;
			m_Items.Add(op);
			return m_Items.Count - 1;
		}

		/// <summary>Adds a condition written as a lambda over a component interface.</summary>
		public int Add<T>(Expression<Func<T, bool>> where)
		{
			return Add(new IDOpExpression(where));
		}

		/// <summary>Adds all parts of another list.</summary>
		public void AddRange(DBOperativeCollection other)
		{
			if (other != null) m_Items.AddRange(other.m_Items);
		}

		/// <summary>Removes a part.</summary>
		public void Remove(IDOperative op) { m_Items.Remove(op); }

		/// <summary>Removes all parts.</summary>
		public void Clear() { m_Items.Clear(); }

		/// <summary>Number of parts.</summary>
		public int Count { get { return m_Items.Count; } }

		/// <summary>The parts as a new list (changing it does not change this one).</summary>
		public List<IDOperative> GetArrayList() { return new List<IDOperative>(m_Items); }

		/// <summary>Enumerates the parts.</summary>
		public IEnumerator<IDOperative> GetEnumerator() { return m_Items.GetEnumerator(); }

		IEnumerator IEnumerable.GetEnumerator() { return m_Items.GetEnumerator(); }
	}
	#endregion
}
