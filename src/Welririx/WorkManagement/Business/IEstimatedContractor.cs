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
		/// <summary>Copies the values of another component; its key too when <paramref name="copyKey"/>.</summary>
		Result CopyFrom(object source, bool copyKey);
		/// <summary>As CopyFrom(source, copyKey); with <paramref name="copyCollections"/> also the items of the child collections, as new items.</summary>
		Result CopyFrom(object source, bool copyKey, bool copyCollections);
	}
}
