/*
 * Translates a lambda's body into a SQL WHERE fragment. Translate gives the query context a root
 * mapping from the lambda's parameter type when it has none. Visit then walks the expression tree
 * recursively, passing comparisons to Comparison and method calls to Call. Member paths are
 * gathered into name arrays and resolved by the shared QueryContext, which also collects the
 * parameter values. Sub-expressions that do not touch the lambda's parameter are compiled and run
 * to get their values, and any shape not handled throws MappingException.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq.Expressions;
using System.Reflection;
using Welririx.Core.Data.Mapping;

namespace Welririx.Core.Data
{
	using Expression = System.Linq.Expressions.Expression;

	/// <summary>
	/// Turns a lambda over a component interface into SQL with parameters, resolving member
	/// paths (x.Asset.AssetKey) with the same resolver as CommonIDs. Supports ==, !=, &lt;, &lt;=,
	/// &gt;, &gt;=, &amp;&amp;, ||, !, bool members, null checks, string Contains/StartsWith/EndsWith,
	/// string.IsNullOrEmpty and list.Contains(x.Member) (IN).
	/// </summary>
	internal sealed class ExpressionTranslator
	{
		private readonly QueryContext m_Ctx;
		private readonly LambdaExpression m_Lambda;

		public ExpressionTranslator(QueryContext ctx, LambdaExpression lambda)
		{
			m_Ctx = ctx;
			m_Lambda = lambda;
		}

		public string Translate()
		{
			// Only a context without a root takes one from the lambda; a context that already has
			// a root keeps it, and member paths resolve against that root's mapping.
			if (m_Ctx.Root == null)
			{
				Type cls = MapRegistry.ResolveClass(m_Lambda.Parameters[0].Type);
				ComponentMap map = MapRegistry.GetMap(cls);
				if (map == null) throw new MappingException("No component class for " + m_Lambda.Parameters[0].Type.FullName);
				m_Ctx.EnsureRoot(map);
			}
			return Visit(m_Lambda.Body);
		}

		private string Visit(Expression e)
		{
			// Convert nodes are stripped first so that casts such as (int)x.Status == 2 still
			// reach the cases below.
			e = StripConvert(e);
			switch (e.NodeType)
			{
				case ExpressionType.AndAlso:
				case ExpressionType.And:
					{
						BinaryExpression b = (BinaryExpression)e;
						// Bitwise & and | on integers share these node types; only bool ones are
						// logical, and the rest fall through to the constant check or the
						// exception.
						if (b.Type != typeof(bool)) break;
						return "(" + Visit(b.Left) + " AND " + Visit(b.Right) + ")";
					}
				case ExpressionType.OrElse:
				case ExpressionType.Or:
					{
						BinaryExpression b = (BinaryExpression)e;
						if (b.Type != typeof(bool)) break;
						return "(" + Visit(b.Left) + " OR " + Visit(b.Right) + ")";
					}
				case ExpressionType.Not:
					{
						Expression operand = StripConvert(((UnaryExpression)e).Operand);
						// !x.Flag on a member path goes to the context as an equality with false
						// instead of being wrapped in NOT.
						if (IsMemberPath(operand))
							return m_Ctx.Compare(Column(operand), ComparisonOperator.Equal, false);
						return "(NOT " + Visit(operand) + ")";
					}
				case ExpressionType.Equal:
				case ExpressionType.NotEqual:
				case ExpressionType.GreaterThan:
				case ExpressionType.GreaterThanOrEqual:
				case ExpressionType.LessThan:
				case ExpressionType.LessThanOrEqual:
					return Comparison((BinaryExpression)e);
				case ExpressionType.MemberAccess:
					// A bare bool member, as in x => x.Active, becomes a test against true.
					if (IsMemberPath(e) && e.Type == typeof(bool))
						return m_Ctx.Compare(Column(e), ComparisonOperator.Equal, true);
					break;
				case ExpressionType.Constant:
					if (e.Type == typeof(bool))
						return (bool)((ConstantExpression)e).Value ? "TRUE" : "FALSE";
					break;
				case ExpressionType.Call:
					return Call((MethodCallExpression)e);
			}
			// A leftover bool sub-expression that does not use the parameter, such as a captured
			// flag, is evaluated now and inlined as TRUE or FALSE.
			if (!UsesParameter(e) && e.Type == typeof(bool))
				return (bool)Evaluate(e) ? "TRUE" : "FALSE";
			throw new MappingException("Expression not supported: " + e);
		}

		private string Comparison(BinaryExpression b)
		{
			Expression left = StripConvert(b.Left), right = StripConvert(b.Right);
			ExpressionType nt = b.NodeType;
			// A comparison with the constant first is swapped so the member is on the left: 5 <
			// x.Qty becomes x.Qty > 5 through Flip, while == and != keep their operator.
			if (!IsMemberPath(left) && IsMemberPath(right))
			{
				Expression t = left; left = right; right = t;
				nt = Flip(nt);
			}
			if (!IsMemberPath(left))
				throw new MappingException("A comparison needs a member of the component: " + b);
			ResolvedColumn col = Column(left);
			ComparisonOperator op = ToOperator(nt);
			if (IsMemberPath(right))
			{
				ResolvedColumn rc = Column(right);
				// For column against column, != uses IS DISTINCT FROM, so a NULL on one side still
				// counts as different.
				if (op == ComparisonOperator.NotEqual) return col.Sql + " IS DISTINCT FROM " + rc.Sql;
				return col.Sql + " " + QueryContext.SqlOp(op) + " " + rc.Sql;
			}
			// The right side is compiled and run to get its value, for example a captured local.
			object value = Evaluate(right);
			// == null becomes IS NULL and != null becomes IS NOT NULL; any other operator passes
			// null on to Compare as the value.
			if (value == null)
			{
				if (op == ComparisonOperator.Equal) return m_Ctx.Compare(col, ComparisonOperator.IsNull, null);
				if (op == ComparisonOperator.NotEqual) return m_Ctx.Compare(col, ComparisonOperator.IsNotNull, null);
			}
			return m_Ctx.Compare(col, op, value);
		}

		private string Call(MethodCallExpression m)
		{
			if (m.Method.DeclaringType == typeof(string) && m.Object != null && IsMemberPath(StripConvert(m.Object)) && m.Arguments.Count >= 1)
			{
				// The argument is evaluated to text, and a null argument becomes "".
				string arg = Convert.ToString(Evaluate(m.Arguments[0])) ?? "";
				ResolvedColumn col = Column(StripConvert(m.Object));
				// Backslash is escaped before % and _, so the argument matches literally under
				// LIKE's backslash escape: 5%_a becomes 5\%\_a.
				string like = arg.Replace("\\", "\\\\").Replace("%", "\\%").Replace("_", "\\_");
				switch (m.Method.Name)
				{
					// The cast to text lets Contains, StartsWith and EndsWith work on non-text
					// columns as well.
					case "Contains": return "CAST(" + col.Sql + " AS text) LIKE " + m_Ctx.AddParameter("%" + like + "%");
					case "StartsWith": return "CAST(" + col.Sql + " AS text) LIKE " + m_Ctx.AddParameter(like + "%");
					case "EndsWith": return "CAST(" + col.Sql + " AS text) LIKE " + m_Ctx.AddParameter("%" + like);
					case "Equals": return m_Ctx.Compare(col, ComparisonOperator.Equal, arg);
				}
			}
			if (m.Method.DeclaringType == typeof(string) && m.Method.Name == "IsNullOrEmpty" && IsMemberPath(StripConvert(m.Arguments[0])))
				return m_Ctx.Compare(Column(StripConvert(m.Arguments[0])), ComparisonOperator.IsNullOrEmpty, null);
			// list.Contains(x.Member) or Enumerable.Contains(list, x.Member)
			if (m.Method.Name == "Contains")
			{
				Expression list = null, item = null;
				// This covers both the instance form list.Contains(x.M) and the static form
				// Enumerable.Contains(list, x.M); the list must not use the parameter and is
				// evaluated to an IEnumerable for IN.
				if (m.Object != null && m.Arguments.Count == 1) { list = m.Object; item = m.Arguments[0]; }
				else if (m.Object == null && m.Arguments.Count == 2) { list = m.Arguments[0]; item = m.Arguments[1]; }
				if (list != null && IsMemberPath(StripConvert(item)) && !UsesParameter(list))
					return m_Ctx.Compare(Column(StripConvert(item)), ComparisonOperator.In, Evaluate(list) as IEnumerable);
			}
			// Any other Equals, such as x.Qty.Equals(5), is rebuilt as an == expression with the
			// argument converted to the receiver's type, then translated as a comparison.
			if (m.Method.Name == "Equals" && m.Object != null && m.Arguments.Count == 1)
				return Comparison(Expression.Equal(StripConvert(m.Object), Expression.Convert(m.Arguments[0], StripConvert(m.Object).Type)));
			throw new MappingException("Method not supported in a where expression: " + m.Method.Name);
		}

		private static ExpressionType Flip(ExpressionType t)
		{
			switch (t)
			{
				case ExpressionType.GreaterThan: return ExpressionType.LessThan;
				case ExpressionType.GreaterThanOrEqual: return ExpressionType.LessThanOrEqual;
				case ExpressionType.LessThan: return ExpressionType.GreaterThan;
				case ExpressionType.LessThanOrEqual: return ExpressionType.GreaterThanOrEqual;
				default: return t;
			}
		}

		private static ComparisonOperator ToOperator(ExpressionType t)
		{
			switch (t)
			{
				case ExpressionType.Equal: return ComparisonOperator.Equal;
				case ExpressionType.NotEqual: return ComparisonOperator.NotEqual;
				case ExpressionType.GreaterThan: return ComparisonOperator.Greater;
				case ExpressionType.GreaterThanOrEqual: return ComparisonOperator.GreaterOrEqual;
				case ExpressionType.LessThan: return ComparisonOperator.Less;
				// Only the six comparison node types reach this method, so the default case stands
				// for LessThanOrEqual.
				default: return ComparisonOperator.LessOrEqual;
			}
		}

		private static Expression StripConvert(Expression e)
		{
			while (e != null && (e.NodeType == ExpressionType.Convert || e.NodeType == ExpressionType.ConvertChecked || e.NodeType == ExpressionType.Quote))
				e = ((UnaryExpression)e).Operand;
			return e;
		}

		private bool IsMemberPath(Expression e)
		{
			e = StripConvert(e);
			while (e is MemberExpression)
				e = StripConvert(((MemberExpression)e).Expression);
			// A member chain counts as a path only when it ends at one of this lambda's own
			// parameters; a chain rooted at a captured variable is treated as a value.
			return e is ParameterExpression && m_Lambda.Parameters.Contains((ParameterExpression)e);
		}

		private ResolvedColumn Column(Expression e)
		{
			List<string> names = new List<string>();
			e = StripConvert(e);
			while (e is MemberExpression)
			{
				// Each outer member is inserted in front, so x.Asset.AssetKey gives ["Asset",
				// "AssetKey"], which is resolved from index 0.
				names.Insert(0, ((MemberExpression)e).Member.Name);
				e = StripConvert(((MemberExpression)e).Expression);
			}
			return m_Ctx.ResolvePath(names.ToArray(), 0);
		}

		private bool UsesParameter(Expression e)
		{
			ParameterFinder f = new ParameterFinder();
			f.Visit(e);
			return f.Found;
		}

		private static object Evaluate(Expression e)
		{
			ConstantExpression c = e as ConstantExpression;
			// Constants are read directly; any other expression is wrapped in a parameterless
			// lambda, then compiled and invoked.
			if (c != null) return c.Value;
			return Expression.Lambda(e).Compile().DynamicInvoke();
		}

		private sealed class ParameterFinder : ExpressionVisitor
		{
			/// <summary>
			/// This flag is set once any ParameterExpression is visited anywhere in the subtree.
			/// </summary>
			public bool Found;
			protected override Expression VisitParameter(ParameterExpression node)
			{
				Found = true;
				return node;
			}
		}
	}
}
