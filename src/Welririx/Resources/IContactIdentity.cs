using System;
using System.Collections.Generic;
using Welririx.Core;
using Welririx.Core.Business;

namespace Welririx.Resources
{
	#region IContactIdentity
	/// <summary>A contractor (the identity of a contractor's contact).</summary>
	public interface IContactIdentity : IComponent
	{
		/// <summary>Key of the identity.</summary>
		int IdentityKey { get; set; }
		/// <summary>The contractor's ID.</summary>
		string ContractorId { get; set; }
		/// <summary>Hourly rate the contractor charges.</summary>
		decimal ContractorRate { get; set; }
		/// <summary>Loads the identity whose ContractorId is set (NoDataFound when none; error when no ID is set).</summary>
		Result LoadByContractorId();
	}
	#endregion
}
