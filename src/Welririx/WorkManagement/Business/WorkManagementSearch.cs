using System;
using Welririx.Core;
using Welririx.Core.Data;
using Welririx.Core.Data.Paging;

namespace Welririx.WorkManagement
{
	/// <summary>
	/// Keyword searches of the Work Management components as grid tables, through the core's
	/// schema loader and data source (columns named by their column names).
	/// </summary>
	internal static class WorkManagementSearch
	{
		/// <summary>The module name of the CommonIDs.</summary>
		public const string Module = "WorkManagement";

		/// <summary>
		/// The rows of <paramref name="root"/> where any of the <paramref name="searchIn"/> CommonIDs
		/// contains <paramref name="keyWord"/> (case ignored), with the <paramref name="columns"/>.
		/// An empty set when the search fails or finds nothing.
		/// </summary>
		public static DataSetPager Search(CDBProvider provider, string root, string[] columns, string[] searchIn, string keyWord)
		{
			CDBSchema schema = null;
			SchemaLoader loader = new SchemaLoader(provider ?? CDBProvider.Default);
			Result r = loader.GenerateSchemaByCommonID(Module, root, ref schema);
			DataSetPager data = new DataSetPager();
			if (r.HasFailed) return data;
			DataSource ds = new DataSource();
			ds.Init(schema, provider);
			DBOperativeCollection select = new DBOperativeCollection();
			foreach (string c in columns)
				select.Add(new IDOperativeByCommonID(Module, c));
			DBOperativeCollection any = new DBOperativeCollection();
			foreach (string s in searchIn)
				any.Add(new IDOperativeByCommonID(Module, s, ComparisonOperator.IncludingText, keyWord ?? "", Concatinator.Or));
			DBOperativeCollection where = new DBOperativeCollection();
			where.Add(new IDOpNestCollection(any, Concatinator.Or, Concatinator.And));
			DBOperativeCollection order = new DBOperativeCollection();
			order.Add(new IDOperativeByCommonID(Module, columns[0], OrderByDirection.Ascending));
			r = ds.Select_AsSingleTable(select, where, order, ref data);
			return data ?? new DataSetPager();
		}
	}
}
