using System;
using System.Collections.Generic;
using Welririx.Core;
using Welririx.Core.Business;

namespace Welririx.Resources
{
	#region IPayType
	/// <summary>A pay type (regular, overtime, ...) and its factor on the hourly rate.</summary>
	public interface IPayType : IComponent
	{
		/// <summary>Code of the pay type.</summary>
		string Code { get; set; }
		/// <summary>Amount added to the hourly rate.</summary>
		double HourlyAdjustment { get; set; }
		/// <summary>Amount added to the rate after the multiplier.</summary>
		double RateAdditive { get; set; }
		/// <summary>Factor applied to the hourly rate (1 for regular time).</summary>
		double RateMultiplier { get; set; }
		/// <summary>Factor applied to the benefit rate.</summary>
		double BenefitMultiplier { get; set; }
	}
	#endregion
}
