using System;
using System.Collections.Generic;
using Welririx.Core;
using Welririx.Core.Business;

namespace Welririx.Contract
{
	#region ServiceContractLineItem
	/// <summary>A line item (section, subsection, reference) of a service contract.</summary>
	[Serializable]
	[Table("CONTRACT.SERVICECONTRACTLINEITEM")]
	public class ServiceContractLineItem : Component, IServiceContractLineItem
	{
		#region Properties
		/// <summary>Key of the line item.</summary>
		[Key]
		public int ContractLineItemKey { get; set; }
		/// <summary>The contract.</summary>
		[Column("CONTRACTKEY")]
		public IServiceContract Contract
		{
			get { return GetReference<IServiceContract>("Contract"); }
			set { SetReference("Contract", value); }
		}
		/// <summary>Section.</summary>
		public string Section { get; set; } = string.Empty;
		/// <summary>Subsection.</summary>
		public string Subsection { get; set; } = string.Empty;
		/// <summary>Reference.</summary>
		public string Reference { get; set; } = string.Empty;
		/// <summary>True when the rate may vary between MinimumRate and MaximumRate.</summary>
		public bool IsVariableRate { get; set; }
		/// <summary>Lowest rate.</summary>
		public decimal MinimumRate { get; set; }
		/// <summary>Highest rate.</summary>
		public decimal MaximumRate { get; set; }
		#endregion
	}
	#endregion
}
