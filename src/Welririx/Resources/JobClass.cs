using System;
using System.Collections.Generic;
using Welririx.Core;
using Welririx.Core.Business;

namespace Welririx.Resources
{
	#region JobClass
	/// <summary>A job class: the kind of labor an hour is charged as.</summary>
	[Serializable]
	[Table("RESOURCES.EMPJOBCLASSTYPE")]
	public class JobClass : Component, IJobClass
	{
		#region Properties
		/// <summary>Key of the job class.</summary>
		[Key]
		public int JobClassKey { get; set; }
		/// <summary>Code of the job class.</summary>
		[ID]
		public string Code { get; set; } = string.Empty;
		/// <summary>Description.</summary>
		public string Description { get; set; } = string.Empty;
		/// <summary>Hourly rate.</summary>
		[Column("HRLYRATE")]
		public decimal HourlyRate { get; set; }
		/// <summary>Benefit rate added per hour (times the pay type's benefit multiplier).</summary>
		public decimal BenefitRate { get; set; }
		#endregion
	}
	#endregion
}
