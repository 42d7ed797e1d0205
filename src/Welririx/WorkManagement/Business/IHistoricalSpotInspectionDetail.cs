using System;
using System.Data;
using Welririx.Core;
using Welririx.Core.Business;

namespace Welririx.WorkManagement
{
	/// <summary>A spot inspection value recorded on a work order (table WORKMANAGEMENT.HISTORICALSPOTINSPECTIONDETAIL).</summary>
	public interface IHistoricalSpotInspectionDetail : IComponent
	{
		/// <summary>The code of the historical spot inspection detail.</summary>
		ISpotInspectionType Code { get; set; }
		/// <summary>The observed of the historical spot inspection detail.</summary>
		DateTime Observed { get; set; }
		/// <summary>The spot inspection key of the historical spot inspection detail.</summary>
		int SpotInspectionKey { get; set; }
		/// <summary>The value of the historical spot inspection detail.</summary>
		string Value { get; set; }
		/// <summary>The work order of the historical spot inspection detail.</summary>
		IWorkOrder WorkOrder { get; set; }
	}
}
