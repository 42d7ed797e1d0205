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
		/// <summary>Copies the values of another component; its key too when <paramref name="copyKey"/>.</summary>
		Result CopyFrom(object source, bool copyKey);
		/// <summary>As CopyFrom(source, copyKey); with <paramref name="copyCollections"/> also the items of the child collections, as new items.</summary>
		Result CopyFrom(object source, bool copyKey, bool copyCollections);
	}
}
