using System;
using System.Data;
using Welririx.Core;
using Welririx.Core.Business;

namespace Welririx.WorkManagement
{
	/// <summary>An estimated contractor line of a planned task (table WORKMANAGEMENT.ESTIMATEDCONTRACTOR).</summary>
	public interface IEstimatedContractor : IComponent
	{
		/// <summary>The contract type.</summary>
		IComponentCode ContractType { get; set; }
		/// <summary>The hourly rate.</summary>
		decimal Rate { get; set; }
	}
}
