using System;
using System.Collections.Generic;
using Welririx.Core;
using Welririx.Core.Business;
using System.Data;

namespace Welririx.ResourcesManager.Scheduling
{
	#region UsageGroupType
	/// <summary>A named group of resources (employees and equipment) charged together.</summary>
	[Serializable]
	[Table("RESOURCESMANAGER_SCHEDULING.USAGEGROUPTYPE")]
	public class UsageGroupType : Component, IUsageGroupType
	{
		#region Properties
		/// <summary>Key of the group.</summary>
		[Key]
		public int UsageGroupKey { get; set; }
		/// <summary>Code of the group.</summary>
		[ID]
		public string Code { get; set; } = string.Empty;
		/// <summary>Description.</summary>
		public string Description { get; set; } = string.Empty;
		/// <summary>First day the group may be used (null: no start).</summary>
		public DateTime? EffectiveDate { get; set; }
		/// <summary>Last day the group may be used (null: no end).</summary>
		public DateTime? ExpireDate { get; set; }
		/// <summary>The resources of the group.</summary>
		public IUsageGroupItemCollection Items
		{
			get { return GetCollection<IUsageGroupItemCollection>("Items", "UsageGroupKey"); }
		}
		#endregion

		#region GetCostingData
		/// <summary>
		/// Fills the first table of <paramref name="costingData"/> (made when missing) with one
		/// row per resource of the group: its kind as the first character of gcOrdinal, its ID,
		/// description, unit type, job class and default usage (gcTotalUsage).
		/// </summary>
		public Result GetCostingData(ref System.Data.DataSet costingData)
		{
			System.Data.DataTable t = CostingData.Table(ref costingData);
			IUsageGroupItemCollection items = Items;
			if (items == null || items.Count == 0)
				return Result.NoDataFound;
			foreach (IUsageGroupItem i in items)
			{
				string kind = (i.ResourceKind ?? string.Empty).Trim().ToUpperInvariant();
				char k = kind.Length > 0 ? kind[0] : 'E';
				CostingData.AddRow(t, k, 0, i.ResourceKind, i.ID, i.Description, i.UnitType, i.JobClass,
					i.DefaultUsage, DateTime.MinValue, DateTime.MinValue, false, 0);
			}
			return Result.Success;
		}
		#endregion
	}
	#endregion
}
