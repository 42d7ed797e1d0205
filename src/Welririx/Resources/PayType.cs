using System;
using System.Collections.Generic;
using Welririx.Core;
using Welririx.Core.Business;

namespace Welririx.Resources
{
	#region PayType
	/// <summary>A pay type (regular, overtime, ...) and its factor on the hourly rate.</summary>
	[Serializable]
	[Table("RESOURCES.PAYTYPE")]
	public class PayType : Component, IPayType
	{
		#region Properties
		/// <summary>Key of the pay type.</summary>
		[Key]
		public int PayTypeKey { get; set; }
		/// <summary>Code of the pay type.</summary>
		[ID]
		public string Code { get; set; } = string.Empty;
		/// <summary>Description.</summary>
		public string Description { get; set; } = string.Empty;
		/// <summary>Amount added to the hourly rate.</summary>
		public double HourlyAdjustment { get; set; }
		/// <summary>Amount added to the rate after the multiplier.</summary>
		public double RateAdditive { get; set; }
		/// <summary>Factor applied to the hourly rate (1 for regular time).</summary>
		public double RateMultiplier { get; set; } = 1;
		/// <summary>Factor applied to the benefit rate.</summary>
		public double BenefitMultiplier { get; set; } = 1;
		#endregion
	}
	#endregion
}
