using System;
using System.Collections.Generic;
using Welririx.Core;
using Welririx.Core.Business;
using Welririx.Resources;

namespace Welririx.Contract
{
	#region ServiceContractRate
	/// <summary>A rate of a contract line item for a contractor, with the quantities and costs it is approved for.</summary>
	[Serializable]
	[Table("CONTRACT.SERVICECONTRACTRATE")]
	public class ServiceContractRate : Component, IServiceContractRate
	{
		#region Properties
		/// <summary>Key of the rate.</summary>
		[Key]
		public int RateKey { get; set; }
		/// <summary>The contract.</summary>
		[Column("CONTRACTKEY")]
		public IServiceContract Contract
		{
			get { return GetReference<IServiceContract>("Contract"); }
			set { SetReference("Contract", value); }
		}
		/// <summary>The line item.</summary>
		[Column("CONTRACTLINEITEMKEY")]
		public IServiceContractLineItem ContractLineItem
		{
			get { return GetReference<IServiceContractLineItem>("ContractLineItem"); }
			set { SetReference("ContractLineItem", value); }
		}
		/// <summary>The contractor.</summary>
		[Column("IDENTITYKEY")]
		public IContactIdentity ContractorContact
		{
			get { return GetReference<IContactIdentity>("ContractorContact"); }
			set { SetReference("ContractorContact", value); }
		}
		/// <summary>The rate.</summary>
		public decimal Rate { get; set; }
		/// <summary>First day of the rate (NullDefault: no start).</summary>
		public DateTime EffectiveDate { get; set; } = NullDefault.DateTimeDefault;
		/// <summary>Last day of the rate (NullDefault: no end).</summary>
		public DateTime ExpireDate { get; set; } = NullDefault.DateTimeDefault;
		/// <summary>Lowest quantity approved.</summary>
		public double ApprovedMinimumQuantity { get; set; }
		/// <summary>Highest quantity approved.</summary>
		public double ApprovedMaximumQuantity { get; set; }
		/// <summary>Lowest cost approved.</summary>
		public decimal ApprovedMinimumCost { get; set; }
		/// <summary>Highest cost approved.</summary>
		public decimal ApprovedMaximumCost { get; set; }
		#endregion
	}
	#endregion
}
