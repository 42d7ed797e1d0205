using System;
using System.Collections.Generic;
using Welririx.Core;
using Welririx.Core.Business;

namespace Welririx.Resources
{
	#region ContactIdentity
	/// <summary>A contractor (the identity of a contractor's contact).</summary>
	[Serializable]
	[Table("RESOURCES.CONTACTIDENTITY")]
	public class ContactIdentity : Component, IContactIdentity
	{
		#region Properties
		/// <summary>Key of the identity.</summary>
		[Key]
		public int IdentityKey { get; set; }
		/// <summary>The contractor's ID.</summary>
		[ID]
		public string ContractorId { get; set; } = string.Empty;
		/// <summary>Name of the contractor.</summary>
		public string Name { get; set; } = string.Empty;
		/// <summary>Hourly rate the contractor charges.</summary>
		public decimal ContractorRate { get; set; }
		#endregion

		#region LoadByContractorId
		/// <summary>Loads the identity whose ContractorId is set; NoDataFound when none, error when no ID is set.</summary>
		public Result LoadByContractorId()
		{
			if (string.IsNullOrEmpty(ContractorId))
				return new Result(this, 7070, ResultSeverity.Error, "No contractor ID to load by");
			return LoadByID();
		}
		#endregion
	}
	#endregion
}
