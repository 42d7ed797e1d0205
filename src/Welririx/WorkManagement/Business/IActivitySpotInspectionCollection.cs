using System;
using System.Data;
using Welririx.Core;
using Welririx.Core.Business;

namespace Welririx.WorkManagement
{
	/// <summary>The ActivitySpotInspection items, filtered by the properties below.</summary>
	public interface IActivitySpotInspectionCollection : IComponentCollection
	{
		/// <summary>The activity of the activity spot inspection collection.</summary>
		int Activity { get; set; }
	}
}
