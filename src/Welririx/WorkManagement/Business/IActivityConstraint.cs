using System;
using System.Data;
using Welririx.Core;
using Welririx.Core.Business;

namespace Welririx.WorkManagement
{
	/// <summary>The create and edit option of one work flow item for all work orders of an activity (table WORKMANAGEMENT.ACTIVITYCONSTRAINT).</summary>
	public interface IActivityConstraint : IComponent
	{
		/// <summary>The activity of the activity constraint.</summary>
		IActivityDefinition Activity { get; set; }
		/// <summary>The activity constraint key of the activity constraint.</summary>
		int ActivityConstraintKey { get; set; }
		/// <summary>The create option of the activity constraint.</summary>
		string CreateOption { get; set; }
		/// <summary>The edit option of the activity constraint.</summary>
		string EditOption { get; set; }
		/// <summary>The work flow item of the activity constraint.</summary>
		string WorkFlowItem { get; set; }
	}
}
