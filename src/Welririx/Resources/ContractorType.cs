using System;
using System.Collections.Generic;
using Welririx.Core;
using Welririx.Core.Business;

namespace Welririx.Resources
{
	#region ContractorType
	/// <summary>A kind of contracted service.</summary>
	[Serializable]
	[Table("RESOURCES.CONTRACTORTYPE")]
	public class ContractorType : Component, IContractorType
	{
		#region Properties
		/// <summary>Key of the contractor type.</summary>
		[Key]
		public int ContractorTypeKey { get; set; }
		/// <summary>Code of the contractor type.</summary>
		[ID]
		public string Code { get; set; } = string.Empty;
		/// <summary>Description.</summary>
		public string Description { get; set; } = string.Empty;
		#endregion
	}
	#endregion
}
