using System;
using System.Collections.Generic;
using Welririx.Core;
using Welririx.Core.Business;

namespace Welririx.AssetManagement
{
	#region IInspectionTypeVehicle
	/// <summary>Vehicles an inspection type needs.</summary>
	public interface IInspectionTypeVehicle : IComponent
	{
	}
	#endregion
}
