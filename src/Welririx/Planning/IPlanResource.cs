using System;
using System.Collections.Generic;
using Welririx.Core;
using Welririx.Core.Business;

namespace Welririx.Planning
{
	#region IPlanResource
	/// <summary>Availability and need of a planned resource in one month.</summary>
	public interface IPlanResource : IComponent
	{
		/// <summary>Key of the row.</summary>
		int PlanResourceKey { get; set; }
		/// <summary>The planned resource this month belongs to.</summary>
		IPlanResourceType PlanResourceTypeKey { get; set; }
		/// <summary>The kind of resource (stored as its single character in CATEGORY).</summary>
		ResourceCategory Category { get; set; }
		/// <summary>Code of the job class or equipment type.</summary>
		string ResourceType { get; set; }
		/// <summary>The month (its first day).</summary>
		DateTime PlanResourceDate { get; set; }
		/// <summary>Units available in the month.</summary>
		double Available { get; set; }
		/// <summary>Units needed in the month.</summary>
		double Need { get; set; }
		/// <summary>Begins a transaction named after the component on its provider (CommitTransaction() / RollBackTransaction() end it).</summary>
		Result BeginTransaction();
	}
	#endregion
}
