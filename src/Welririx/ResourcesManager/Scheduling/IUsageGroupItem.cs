using System;
using System.Collections.Generic;
using Welririx.Core;
using Welririx.Core.Business;

namespace Welririx.ResourcesManager.Scheduling
{
	#region IUsageGroupItem
	/// <summary>One resource of a usage group.</summary>
	public interface IUsageGroupItem : IComponent
	{
		/// <summary>E employee, V vehicle, F fleet equipment, P plant equipment.</summary>
		string ResourceKind { get; set; }
		/// <summary>The employee ID or the equipment ID.</summary>
		string ID { get; set; }
		/// <summary>Description shown in the grid.</summary>
		string Description { get; set; }
		/// <summary>Unit type of the equipment.</summary>
		string UnitType { get; set; }
		/// <summary>Job class of the employee.</summary>
		string JobClass { get; set; }
		/// <summary>Hours or units charged by default.</summary>
		double DefaultUsage { get; set; }
	}
	#endregion
}
