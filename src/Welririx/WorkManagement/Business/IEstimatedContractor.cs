using System;
using System.Data;
using Welririx.Core;
using Welririx.Core.Business;

namespace Welririx.WorkManagement
{
	/// <summary>A estimated contractor: the members its callers use.</summary>
	public interface IEstimatedContractor : IComponent
	{
		/// <summary>The contract type.</summary>
		IComponentCode ContractType { get; set; }
		/// <summary>The hourly rate.</summary>
		decimal Rate { get; set; }
	}
}
