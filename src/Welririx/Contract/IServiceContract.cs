using System;
using System.Collections.Generic;
using Welririx.Core;
using Welririx.Core.Business;

namespace Welririx.Contract
{
	#region IServiceContract
	/// <summary>A service contract with a contractor.</summary>
	public interface IServiceContract : IComponent
	{
		/// <summary>Key of the contract.</summary>
		int ContractKey { get; set; }
		/// <summary>The contract's ID.</summary>
		string ContractID { get; set; }
	}
	#endregion
}
