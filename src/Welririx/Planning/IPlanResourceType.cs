using System;
using System.Collections.Generic;
using Welririx.Core;
using Welririx.Core.Business;
using Welririx.Core.Data;
using Welririx.AssetManagement;

namespace Welririx.Planning
{
	#region IPlanResourceType
	/// <summary>A resource (job class, vehicle type, fleet or plant equipment type) planned in a plan: what is available and what the plan needs.</summary>
	public interface IPlanResourceType : IComponent
	{
		/// <summary>Key of the row.</summary>
		int PlanResourceTypeKey { get; set; }
		/// <summary>The plan.</summary>
		IPlan PlanKey { get; set; }
		/// <summary>The kind of resource (stored as its single character in CATEGORY).</summary>
		ResourceCategory Category { get; set; }
		/// <summary>Code of the job class or equipment type.</summary>
		string ResourceType { get; set; }
		/// <summary>Units available over the plan.</summary>
		double Available { get; set; }
		/// <summary>Units the plan needs.</summary>
		double Need { get; set; }
		/// <summary>Unit the resource is counted in.</summary>
		string UnitOfWork { get; set; }
		/// <summary>Availability and need by month.</summary>
		IPlanResourceCollection PlanResources { get; }
		/// <summary>Loads the first row (by key) matching the where-ops; NoDataFound when none.</summary>
		Result Load(DBOperativeCollection where);
	}
	#endregion
}
