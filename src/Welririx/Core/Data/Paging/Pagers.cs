using System;
using System.Collections;
using System.Collections.Generic;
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

		/// <summary>The table itself, as a plain DataTable (for NewRow, Rows.Add ...).</summary>
		public DataTable DataTable { get { return this; } }

		/// <summary>A copy of the columns, rows and paging settings.</summary>
		public new DataTablePager Copy()
		{
			DataTablePager copy = new DataTablePager(TableName);
			copy.Merge(this);
			copy.AutoPage = AutoPage;
			copy.PageSize = PageSize;
			return copy;
		}

		/// <summary>A new empty pager for DataTable.Clone and the copies DataTable makes.</summary>
		protected override DataTable CreateInstance()
		{
			return new DataTablePager();
		}
	}

	/// <summary>The tables of a <see cref="DataSetPager"/>, each a <see cref="DataTablePager"/>.</summary>
	public class DataTablePagerCollection : IEnumerable
	{
		private readonly DataSet m_Set;

		internal DataTablePagerCollection(DataSet set)
		{
			m_Set = set;
		}

		/// <summary>Number of tables.</summary>
		public int Count { get { return m_Set.Tables.Count; } }

		/// <summary>The table at a position.</summary>
		public DataTablePager this[int index] { get { return AsPager(index); } }

		/// <summary>
		/// The table at a position; a plain DataTable put in the set through DataSet.Tables is
		/// replaced there by a pager holding its rows.
		/// </summary>
		private DataTablePager AsPager(int index)
		{
			DataTable t = m_Set.Tables[index];
			DataTablePager p = t as DataTablePager;
			if (p != null) return p;
			List<DataTable> tables = new List<DataTable>();
			foreach (DataTable x in m_Set.Tables) tables.Add(x);
			p = new DataTablePager(t);
			tables[index] = p;
			m_Set.Tables.Clear();
			foreach (DataTable x in tables) m_Set.Tables.Add(x);
			return p;
		}

		/// <summary>Adds a table (a plain DataTable is copied into a pager).</summary>
		public DataTablePager Add(DataTable table)
		{
			DataTablePager p = table as DataTablePager ?? new DataTablePager(table);
			m_Set.Tables.Add(p);
			return p;
		}

		/// <summary>Adds a new empty table.</summary>
		public DataTablePager Add() { return Add(new DataTablePager()); }

		/// <summary>Adds a new empty table with a name.</summary>
		public DataTablePager Add(string name) { return Add(new DataTablePager(name)); }

		/// <summary>True when a table has that name.</summary>
		public bool Contains(string name) { return m_Set.Tables.Contains(name); }

		/// <summary>Removes a table.</summary>
		public void Remove(DataTable table) { m_Set.Tables.Remove(table); }

		/// <summary>Removes every table.</summary>
		public void Clear() { m_Set.Tables.Clear(); }

		/// <summary>Enumerates the tables.</summary>
		public IEnumerator GetEnumerator()
		{
			for (int i = 0; i < Count; i++) yield return AsPager(i);
		}
	}

	/// <summary>A DataSet whose tables are <see cref="DataTablePager"/>s.</summary>
	[Serializable]
	public class DataSetPager : DataSet
	{
		[NonSerialized] private DataTablePagerCollection m_Tables;

		/// <summary>An empty set.</summary>
		public DataSetPager() { }

		/// <summary>The tables, each a <see cref="DataTablePager"/>.</summary>
		public new DataTablePagerCollection Tables
		{
			get
			{
				if (m_Tables == null) m_Tables = new DataTablePagerCollection(this);
				return m_Tables;
			}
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
