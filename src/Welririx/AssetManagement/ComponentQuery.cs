using System;
using System.Data;
using System.Linq.Expressions;
using Welririx.Core;
using Welririx.Core.Business;
using Welririx.Core.Data;
using Welririx.Core.Data.Mapping;

namespace Welririx.AssetManagement
{
	#region ComponentQuery
	/// <summary>
	/// Loads of one component by where-ops or by expression (what the callers ask of the module
	/// components: <c>plan.Load(ops)</c>, <c>stock.Load&lt;IStockInformation&gt;(s =&gt; ...)</c>):
	/// the first row by key order that matches, turned into SQL by the core's query context.
	/// </summary>
	internal static class ComponentQuery
	{
		/// <summary>Loads into <paramref name="component"/> the first row matching the where-ops; NoDataFound when none.</summary>
		public static Result LoadFirst(Component component, DBOperativeCollection where)
		{
			try
			{
				ComponentMap map = MapRegistry.GetMap(component.GetType());
				QueryContext ctx = new QueryContext(map);
				string w = where == null ? "" : ctx.Where(where, Concatinator.And);
				string order = map.Key == null ? "" : " ORDER BY " + SqlNames.Quote(ctx.RootAlias) + "." + map.Key.QuotedColumn;
				DataTable dt = ComponentEngine.Select(component.GetProvider(), ctx, w, order, 1);
				if (dt.Rows.Count == 0)
				{
					component.SetLoaded(false);
					return Result.NoDataFound;
				}
				ComponentEngine.Fill(component, map, dt.Rows[0]);
				return Result.Success;
			}
			catch (Exception ex)
			{
				return new Result(component, 7080, ResultSeverity.Error, "Load of " + component.GetType().Name + " failed: " + ex.Message, ex);
			}
		}

		/// <summary>Loads into <paramref name="component"/> the first row for which the expression holds; NoDataFound when none.</summary>
		public static Result LoadFirst<T>(Component component, Expression<Func<T, bool>> where)
		{
			DBOperativeCollection ops = new DBOperativeCollection();
			ops.Add(where);
			return LoadFirst(component, ops);
		}
	}
	#endregion
}
