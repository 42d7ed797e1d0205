using System;
using System.Data;
using Welririx.Core;
using Welririx.Core.Business;

namespace Welririx.WorkManagement
{
	/// <summary>The HistoricalSpotInspectionDetail items, filtered by the properties below.</summary>
	public interface IHistoricalSpotInspectionDetailCollection : IComponentCollection
	{
		/// <summary>The work order of the historical spot inspection detail collection.</summary>
		int WorkOrder { get; set; }
	}
}
