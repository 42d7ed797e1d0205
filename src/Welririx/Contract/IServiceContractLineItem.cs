using System;
using System.Collections.Generic;
using Welririx.Core;
using Welririx.Core.Business;

namespace Welririx.Contract
{
	#region IServiceContractLineItem
	/// <summary>A line item (section, subsection, reference) of a service contract.</summary>
	public interface IServiceContractLineItem : IComponent
	{
		/// <summary>Key of the line item.</summary>
		int ContractLineItemKey { get; set; }
		/// <summary>The contract.</summary>
		IServiceContract Contract { get; set; }
		/// <summary>Section.</summary>
		string Section { get; set; }
		/// <summary>Subsection.</summary>
		string Subsection { get; set; }
		/// <summary>Reference.</summary>
		string Reference { get; set; }
		/// <summary>True when the rate may vary between MinimumRate and MaximumRate.</summary>
		bool IsVariableRate { get; set; }
		/// <summary>Lowest rate.</summary>
		decimal MinimumRate { get; set; }
		/// <summary>Highest rate.</summary>
		decimal MaximumRate { get; set; }
	}
	#endregion
}
