using System;
using System.Collections.Generic;
using Welririx.Core;
using Welririx.Core.Business;

namespace Welririx.Planning
{
	#region PlanResource
	/// <summary>Availability and need of a planned resource in one month.</summary>
	[Serializable]
	[Table("PLANNING.PLANRESOURCE")]
	public class PlanResource : Component, IPlanResource
	{
		#region Properties
		/// <summary>Key of the row.</summary>
		[Key]
		public int PlanResourceKey { get; set; }
		/// <summary>The planned resource this month belongs to.</summary>
		[Column("PLANRESRCTYPEKEY")]
		public IPlanResourceType PlanResourceTypeKey
		{
			get { return GetReference<IPlanResourceType>("PlanResourceTypeKey"); }
			set { SetReference("PlanResourceTypeKey", value); }
		}
		/// <summary>Code of the job class or equipment type.</summary>
		[Column("TYPE")]
		public string ResourceType { get; set; } = string.Empty;
		/// <summary>The month (its first day).</summary>
		[Column("PLANRSCDATE")]
		public DateTime PlanResourceDate { get; set; } = NullDefault.DateTimeDefault;
		/// <summary>Units available in the month.</summary>
		public double Available { get; set; }
		/// <summary>Units needed in the month.</summary>
		public double Need { get; set; }
		#endregion

		#region Category
		/// <summary>The category as the plan tables store it: 'L', 'V', 'F' or 'P' (see <see cref="ResourceCategories"/>).</summary>
		[Column("CATEGORY")]
		public string Category { get; set; } = string.Empty;

		/// <summary>The category as the screens use it.</summary>
		ResourceCategory IPlanResource.Category
		{
			get { return ResourceCategories.FromCode(Category); }
			set { Category = ResourceCategories.ToCode(value); }
		}
		#endregion

		#region Unnamed transaction
		/// <summary>Begins a transaction named after the component on its provider (CommitTransaction() / RollBackTransaction() end it).</summary>
		public Result BeginTransaction()
		{
			return BeginTransaction(GetType().Name);
		}
		#endregion
	}
	#endregion
}
