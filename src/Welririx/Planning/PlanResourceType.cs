using System;
using System.Collections.Generic;
using Welririx.Core;
using Welririx.Core.Business;
using Welririx.Core.Data;
using Welririx.AssetManagement;

namespace Welririx.Planning
{
	#region PlanResourceType
	/// <summary>A resource (job class, vehicle type, fleet or plant equipment type) planned in a plan: what is available and what the plan needs.</summary>
	[Serializable]
	[Table("PLANNING.PLANRESOURCETYPE")]
	public class PlanResourceType : Component, IPlanResourceType
	{
		#region Properties
		/// <summary>Key of the row.</summary>
		[Key, Column("PLANRESRCTYPEKEY")]
		public int PlanResourceTypeKey { get; set; }
		/// <summary>The plan.</summary>
		[Column("PLANKEY")]
		public IPlan PlanKey
		{
			get { return GetReference<IPlan>("PlanKey"); }
			set { SetReference("PlanKey", value); }
		}
		/// <summary>Code of the job class or equipment type.</summary>
		[Column("TYPE")]
		public string ResourceType { get; set; } = string.Empty;
		/// <summary>Units available over the plan.</summary>
		public double Available { get; set; }
		/// <summary>Units the plan needs.</summary>
		public double Need { get; set; }
		/// <summary>Unit the resource is counted in.</summary>
		public string UnitOfWork { get; set; } = string.Empty;
		/// <summary>Availability and need by month.</summary>
		public IPlanResourceCollection PlanResources
		{
			get { return GetCollection<IPlanResourceCollection>("PlanResources", "PlanResourceTypeKey"); }
		}
		#endregion

		#region Category
		/// <summary>The category as the plan tables store it: 'L', 'V', 'F' or 'P' (see <see cref="ResourceCategories"/>).</summary>
		[Column("CATEGORY")]
		public string Category { get; set; } = string.Empty;

		/// <summary>The category as the screens use it.</summary>
		ResourceCategory IPlanResourceType.Category
		{
			get { return ResourceCategories.FromCode(Category); }
			set { Category = ResourceCategories.ToCode(value); }
		}
		#endregion

		#region Load by where-ops
		/// <summary>Loads the first row (by key) matching the where-ops; NoDataFound when none.</summary>
		public Result Load(DBOperativeCollection where)
		{
			return ComponentQuery.LoadFirst(this, where);
		}
		#endregion
	}
	#endregion
}
