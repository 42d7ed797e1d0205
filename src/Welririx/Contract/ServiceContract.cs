using System;
using System.Collections.Generic;
using Welririx.Core;
using Welririx.Core.Business;

namespace Welririx.Contract
{
	#region ServiceContract
	/// <summary>A service contract with a contractor.</summary>
	[Serializable]
	[Table("CONTRACT.SERVICECONTRACT")]
	public class ServiceContract : Component, IServiceContract
	{
		#region Properties
		/// <summary>Key of the contract.</summary>
		[Key]
		public int ContractKey { get; set; }
		/// <summary>The contract's ID.</summary>
		[ID]
		public string ContractID { get; set; } = string.Empty;
		/// <summary>Description.</summary>
		public string Description { get; set; } = string.Empty;
		#endregion
	}
	#endregion
}
