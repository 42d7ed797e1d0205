using System;
using System.Data;
using Welririx.Core;
using Welririx.Core.Business;

namespace Welririx.WorkManagement
{
	/// <summary>A spot inspection type that work orders of an activity record (table WORKMANAGEMENT.ACTIVITYSPOTINSPECTION).</summary>
	public interface IActivitySpotInspection : IComponent
	{
		/// <summary>The activity of the activity spot inspection.</summary>
		IActivityDefinition Activity { get; set; }
		/// <summary>The activity spot inspection key of the activity spot inspection.</summary>
		int ActivitySpotInspectionKey { get; set; }
		/// <summary>The detail code of the activity spot inspection.</summary>
		ISpotInspectionType DetailCode { get; set; }
	}
}
