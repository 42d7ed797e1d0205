using System;
using System.Collections.Generic;
using Welririx.Core;
using Welririx.Core.Business;
using Welririx.Resources;

namespace Welririx.Contract
{
	#region IServiceContractRate
	/// <summary>A rate of a contract line item for a contractor, with the quantities and costs it is approved for.</summary>
	public interface IServiceContractRate : IComponent
	{
		/// <summary>Key of the rate.</summary>
		int RateKey { get; set; }
		/// <summary>The line item.</summary>
		IServiceContractLineItem ContractLineItem { get; set; }
		/// <summary>The rate.</summary>
		decimal Rate { get; set; }
		/// <summary>First day of the rate (NullDefault: no start).</summary>
		DateTime EffectiveDate { get; set; }
		/// <summary>Last day of the rate (NullDefault: no end).</summary>
		DateTime ExpireDate { get; set; }
		/// <summary>Lowest quantity approved.</summary>
		double ApprovedMinimumQuantity { get; set; }
		/// <summary>Highest quantity approved.</summary>
		double ApprovedMaximumQuantity { get; set; }
		/// <summary>Lowest cost approved.</summary>
		decimal ApprovedMinimumCost { get; set; }
		/// <summary>Highest cost approved.</summary>
		decimal ApprovedMaximumCost { get; set; }
	}
	#endregion
}
