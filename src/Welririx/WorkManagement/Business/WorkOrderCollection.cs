using System;
using System.Collections;
using System.Collections.Generic;
using Welririx.Core;
using Welririx.Core.Business;
using Welririx.Core.Data;
using Welririx.Core.Data.Paging;

namespace Welririx.WorkManagement
{
	/// <summary>
	/// Work orders, filtered by activity, asset, group project, service request, linked group or
	/// generating schedule. With <see cref="AutoPage"/> the rows are read page by page
	/// (MaxRecords each) and <see cref="AfterPage"/> is raised after each page.
	/// </summary>
	[Serializable]
	public class WorkOrderCollection : ComponentCollection<IWorkOrder>, IWorkOrderCollection
	{
		#region Filters
		/// <summary>Filter: the activity key.</summary>
		public int Activity { get; set; }
		/// <summary>Filter: the asset key.</summary>
		public int Asset { get; set; }
		/// <summary>Filter: the generating group maintenance schedule.</summary>
		public int GeneratingGroupMaintenanceSchedule { get; set; }
		/// <summary>Filter: the group project key.</summary>
		public int GroupProject { get; set; }
		/// <summary>Filter: the service request key.</summary>
		public int ServiceRequest { get; set; }
		/// <summary>Filter: the linked group (the number of its first work order).</summary>
		public int WorkOrderLink { get; set; }
		#endregion

		#region Order
		/// <summary>
		/// Sets the order of the next loads; also takes "ScheduleDateTime", the name the schedule
		/// viewer sorts by, for ScheduledDateTime.
		/// </summary>
		public new Result SetOrderBy(string propertyPath, OrderByDirection direction)
		{
			if (string.Equals(propertyPath, "ScheduleDateTime", StringComparison.OrdinalIgnoreCase))
				propertyPath = "ScheduledDateTime";
			return base.SetOrderBy(propertyPath, direction);
		}
		#endregion

		#region Paging
		[NonSerialized]
		private EventHandler<PagerEventArgs> m_AfterPage;
		private List<IWorkOrder> m_Page = new List<IWorkOrder>();

		/// <summary>When true, Load reads every row (MaxRecords is then the page size, not a limit) and raises AfterPage for each page.</summary>
		[NotMapped]
		public bool AutoPage { get; set; }

		/// <summary>Raised after each page of rows when AutoPage is on.</summary>
		public event EventHandler<PagerEventArgs> AfterPage
		{
			add { m_AfterPage += value; }
			remove { m_AfterPage -= value; }
		}

		/// <summary>The work orders of the current page (all of them without paging).</summary>
		public IList List
		{
			get { return AutoPage && m_Page.Count > 0 ? m_Page : ToList(); }
		}

		/// <summary>Loads the work orders; with AutoPage raises AfterPage for each page.</summary>
		public override Result Load()
		{
			int pageSize = MaxRecords;
			if (AutoPage) MaxRecords = 0;
			Result r;
			try { r = base.Load(); }
			finally { MaxRecords = pageSize; }
			RaisePages();
			return r;
		}

		/// <summary>Loads with where-ops; with AutoPage raises AfterPage for each page.</summary>
		public override Result Load(DBOperativeCollection where)
		{
			int pageSize = MaxRecords;
			if (AutoPage) MaxRecords = 0;
			Result r;
			try { r = base.Load(where); }
			finally { MaxRecords = pageSize; }
			RaisePages();
			return r;
		}

		private void RaisePages()
		{
			m_Page.Clear();
			if (!AutoPage) return;
			int size = MaxRecords > 0 ? MaxRecords : Count;
			List<IWorkOrder> all = ToList();
			for (int i = 0; i < all.Count; i += Math.Max(size, 1))
			{
				m_Page = all.GetRange(i, Math.Min(Math.Max(size, 1), all.Count - i));
				if (m_AfterPage != null)
				{
					m_AfterPage(this, new PagerEventArgs(this, i / Math.Max(size, 1)));
				}
				if (i == 0 && m_AfterPage == null) break;
			}
		}
		#endregion
	}
}
