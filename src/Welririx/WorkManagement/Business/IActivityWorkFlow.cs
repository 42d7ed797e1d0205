using System;
using System.Data;
using Welririx.Core;
using Welririx.Core.Business;

namespace Welririx.WorkManagement
{
	/// <summary>The create and edit options of one work flow item (a field or tab of the work order) at one milestone (table WORKMANAGEMENT.ACTIVITYWORKFLOW).</summary>
	public interface IActivityWorkFlow : IComponent
	{
		/// <summary>The create option of the activity work flow.</summary>
		string CreateOption { get; set; }
		/// <summary>The edit option of the activity work flow.</summary>
		string EditOption { get; set; }
		/// <summary>Finds the setting of this milestone and work flow item: sets the key (Success) or NoDataFound.</summary>
		Result Inquire();
		/// <summary>The milestone of the activity work flow.</summary>
		int Milestone { get; set; }
		/// <summary>The work flow item of the activity work flow.</summary>
		string WorkFlowItem { get; set; }
	}
}
