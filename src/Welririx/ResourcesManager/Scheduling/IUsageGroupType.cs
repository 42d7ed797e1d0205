using System;
using System.Collections.Generic;
using Welririx.Core;
using Welririx.Core.Business;
using System.Data;

namespace Welririx.ResourcesManager.Scheduling
{
	#region IUsageGroupType
	/// <summary>A named group of resources (employees and equipment) charged together.</summary>
	public interface IUsageGroupType : IComponent
	{
		/// <summary>Key of the group.</summary>
		int UsageGroupKey { get; set; }
		/// <summary>First day the group may be used (null: no start).</summary>
		DateTime? EffectiveDate { get; set; }
		/// <summary>Last day the group may be used (null: no end).</summary>
		DateTime? ExpireDate { get; set; }
		/// <summary>Fills costingData with one row per resource of the group, in the schedule columns of the costs screens (creating the table when it has none).</summary>
		Result GetCostingData(ref DataSet costingData);
	}
	#endregion
}
