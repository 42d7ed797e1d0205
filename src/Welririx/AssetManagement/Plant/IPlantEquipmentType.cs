using System;
using System.Collections.Generic;
using Welririx.Core;
using Welririx.Core.Business;
using Welririx.Resources;

namespace Welririx.AssetManagement.Plant
{
	#region IPlantEquipmentType
	/// <summary>A plant equipment type: the rate a unit of it is charged at.</summary>
	public interface IPlantEquipmentType : IComponent
	{
		/// <summary>Code of the type.</summary>
		string Code { get; set; }
		/// <summary>Rate per unit of usage.</summary>
		decimal Rate { get; set; }
		/// <summary>Unit the usage is counted in.</summary>
		IUnitOfWork UnitOfWork { get; set; }
	}
	#endregion
}
