using System;
using System.Collections.Generic;
using Welririx.Core;
using Welririx.Core.Business;

namespace Welririx.AssetManagement
{
	#region IInspectionTypePlantEquipment
	/// <summary>Plant equipment an inspection type needs.</summary>
	public interface IInspectionTypePlantEquipment : IComponent
	{
	}
	#endregion
}
