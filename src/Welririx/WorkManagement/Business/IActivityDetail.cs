using System;
using System.Data;
using Welririx.Core;
using Welririx.Core.Business;

namespace Welririx.WorkManagement
{
	/// <summary>A detail value kept with a milestone detail type (table WORKMANAGEMENT.ACTIVITYDETAIL).</summary>
	public interface IActivityDetail : IComponent
	{
		/// <summary>The activity detail key of the activity detail.</summary>
		int ActivityDetailKey { get; set; }
		/// <summary>The activity detail type of the activity detail.</summary>
		string ActivityDetailType { get; set; }
	}
}
