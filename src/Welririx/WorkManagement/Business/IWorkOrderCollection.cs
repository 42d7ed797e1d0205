using System;
using System.Data;
using Welririx.Core;
using Welririx.Core.Business;

namespace Welririx.WorkManagement
{
	/// <summary>/// Work orders, filtered by activity, asset, group project, service request, linked group or generating schedule. With <see cref="AutoPage"/> the rows are read page by page (MaxRecords each) and <see cref="AfterPage"/> is raised after each page. </summary>
	public interface IWorkOrderCollection : IComponentCollection
	{
		/// <summary>The activity of the work order collection.</summary>
		int Activity { get; set; }
		/// <summary>Raised after each page of rows is read when <see cref="AutoPage"/> is on.</summary>
		event EventHandler<Welririx.Core.Data.Paging.PagerEventArgs> AfterPage;
		/// <summary>The asset of the work order collection.</summary>
		int Asset { get; set; }
		/// <summary>When true, Load reads the rows page by page (MaxRecords each) and raises AfterPage.</summary>
		bool AutoPage { get; set; }
		/// <summary>The generating group maintenance schedule of the work order collection.</summary>
		int GeneratingGroupMaintenanceSchedule { get; set; }
		/// <summary>The number of rows the filter matches, without loading them.</summary>
		int GetTotalCount();
		/// <summary>The group project of the work order collection.</summary>
		int GroupProject { get; set; }
		/// <summary>The work orders of the page just read (inside AfterPage).</summary>
		System.Collections.IList List { get; }
		/// <summary>Creates a new work order for the collection's user and adds it to the collection.</summary>
		IWorkOrder NewChild();
		/// <summary>The service request of the work order collection.</summary>
		int ServiceRequest { get; set; }
		/// <summary>The work order link of the work order collection.</summary>
		int WorkOrderLink { get; set; }
		/// <summary>The item at a position.</summary>
		IWorkOrder this[int index] { get; }
	}
}
