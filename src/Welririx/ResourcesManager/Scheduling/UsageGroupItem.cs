using System;
using System.Collections.Generic;
using Welririx.Core;
using Welririx.Core.Business;

namespace Welririx.ResourcesManager.Scheduling
{
	#region UsageGroupItem
	/// <summary>One resource of a usage group.</summary>
	[Serializable]
	[Table("RESOURCESMANAGER_SCHEDULING.USAGEGROUPITEM")]
	public class UsageGroupItem : Component, IUsageGroupItem
	{
		#region Properties
		/// <summary>Key of the row.</summary>
		[Key]
		public int UsageGroupItemKey { get; set; }
		/// <summary>The group.</summary>
		[Column("USAGEGROUPKEY")]
		public IUsageGroupType UsageGroupKey
		{
			get { return GetReference<IUsageGroupType>("UsageGroupKey"); }
			set { SetReference("UsageGroupKey", value); }
		}
		/// <summary>E employee, V vehicle, F fleet equipment, P plant equipment.</summary>
		public string ResourceKind { get; set; } = string.Empty;
		/// <summary>The employee ID or the equipment ID.</summary>
		public string ID { get; set; } = string.Empty;
		/// <summary>Description shown in the grid.</summary>
		public string Description { get; set; } = string.Empty;
		/// <summary>Unit type of the equipment.</summary>
		public string UnitType { get; set; } = string.Empty;
		/// <summary>Job class of the employee.</summary>
		public string JobClass { get; set; } = string.Empty;
		/// <summary>Hours or units charged by default.</summary>
		public double DefaultUsage { get; set; }
		#endregion
	}
	#endregion
}
