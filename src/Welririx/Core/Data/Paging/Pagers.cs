using System;
using System.Data;

namespace Welririx.Core.Data.Paging
{
	/// <summary>
	/// A DataTable of query rows for a grid. With AutoPage the grid shows it page by page
	/// (PageSize rows); without, all rows at once.
	/// </summary>
	[Serializable]
	public class DataTablePager : DataTable
	{
		/// <summary>An empty table.</summary>
		public DataTablePager() { AutoPage = true; PageSize = 10; }

		/// <summary>An empty table with a name.</summary>
		public DataTablePager(string tableName) : base(tableName) { AutoPage = true; PageSize = 10; }

		/// <summary>A table with the columns and rows of <paramref name="source"/>.</summary>
		public DataTablePager(DataTable source) : this(source.TableName)
		{
			Merge(source);
		}

		/// <summary>True when shown page by page.</summary>
		public bool AutoPage { get; set; }

		/// <summary>Rows on a page.</summary>
		public int PageSize { get; set; }

		/// <summary>Total number of rows.</summary>
		public int TotalCount { get { return Rows.Count; } }
	}

	/// <summary>A DataSet whose tables are <see cref="DataTablePager"/>s.</summary>
	[Serializable]
	public class DataSetPager : DataSet
	{
		/// <summary>An empty set.</summary>
		public DataSetPager() { }

		/// <summary>A set holding one table (copied into a DataTablePager when it is not one).</summary>
		public DataSetPager(DataTable table)
		{
			Tables.Add(table as DataTablePager ?? new DataTablePager(table));
		}
	}
}

namespace Welririx.Core.Data.Paging
{
	/// <summary>Data of a paging event: the pager (the collection or table) that moved to another page.</summary>
	public class PagerEventArgs : EventArgs
	{
		/// <summary>An event about <paramref name="pager"/> showing page <paramref name="pageIndex"/>.</summary>
		public PagerEventArgs(object pager, int pageIndex)
		{
			Pager = pager;
			PageIndex = pageIndex;
		}

		/// <summary>The pager: the collection or table being paged.</summary>
		public object Pager { get; private set; }

		/// <summary>The page now shown (from 0).</summary>
		public int PageIndex { get; private set; }
	}
}
