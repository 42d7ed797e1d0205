using System;
using System.Collections.Generic;
using Welririx.Core;
using Welririx.Core.Business;

namespace Welririx.Resources
{
	#region IContractorType
	/// <summary>A kind of contracted service.</summary>
	public interface IContractorType : IComponent
	{
		/// <summary>Key of the contractor type.</summary>
		int ContractorTypeKey { get; set; }
		/// <summary>Code of the contractor type.</summary>
		string Code { get; set; }
		/// <summary>Description.</summary>
		string Description { get; set; }
	}
	#endregion
}
