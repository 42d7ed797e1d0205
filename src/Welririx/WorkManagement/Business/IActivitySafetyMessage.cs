using System;
using System.Data;
using Welririx.Core;
using Welririx.Core.Business;

namespace Welririx.WorkManagement
{
	/// <summary>A safety message shown for an activity or one of its tasks (table WORKMANAGEMENT.ACTIVITYSAFETYMESSAGE).</summary>
	public interface IActivitySafetyMessage : IComponent
	{
		/// <summary>The activity key of the activity safety message.</summary>
		IActivityDefinition ActivityKey { get; set; }
		/// <summary>The code of the activity safety message.</summary>
		IComponentCode Code { get; set; }
		/// <summary>The comments of the activity safety message.</summary>
		string Comments { get; set; }
		/// <summary>The expire date of the activity safety message.</summary>
		DateTime ExpireDate { get; set; }
		/// <summary>The safety message key of the activity safety message.</summary>
		int SafetyMessageKey { get; set; }
		/// <summary>The sort order of the activity safety message.</summary>
		int SortOrder { get; set; }
		/// <summary>The task of the activity safety message.</summary>
		ITaskDefinition Task { get; set; }
	}
}
