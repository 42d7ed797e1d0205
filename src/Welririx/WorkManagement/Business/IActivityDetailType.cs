using System;
using System.Data;
using Welririx.Core;
using Welririx.Core.Business;

namespace Welririx.WorkManagement
{
	/// <summary>A detail an activity asks for at a milestone: a component (ClassName) filled in with the work order, shown when its formula holds (table WORKMANAGEMENT.ACTIVITYDETAILTYPE).</summary>
	public interface IActivityDetailType : IComponent
	{
		/// <summary>The activity of the activity detail type.</summary>
		IActivityDefinition Activity { get; set; }
		/// <summary>The activity detail type key of the activity detail type.</summary>
		int ActivityDetailTypeKey { get; set; }
		/// <summary>The add on condition formula of the activity detail type.</summary>
		IEventHandler AddOnConditionFormula { get; set; }
		/// <summary>The class name of the activity detail type.</summary>
		string ClassName { get; set; }
		/// <summary>The description of the activity detail type.</summary>
		string Description { get; set; }
	}
}
