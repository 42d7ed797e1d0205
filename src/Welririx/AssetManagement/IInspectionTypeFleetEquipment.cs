using System;
using System.Collections.Generic;
using Welririx.Core;
using Welririx.Core.Business;

namespace Welririx.AssetManagement
{
	#region IInspectionTypeFleetEquipment
	/// <summary>Fleet equipment an inspection type needs.</summary>
	public interface IInspectionTypeFleetEquipment : IComponent
	{
	}
	#endregion
}
