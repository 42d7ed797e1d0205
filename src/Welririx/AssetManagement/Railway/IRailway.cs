using System;
using System.Collections.Generic;
using Welririx.Core;
using Welririx.Core.Business;
using Welririx.AssetManagement;
using Welririx.Property;

namespace Welririx.AssetManagement.Railway
{
	#region IRailway
	/// <summary>A railway line.</summary>
	public interface IRailway : IComponent, IBaseAsset
	{
		/// <summary>Area the asset lies in.</summary>
		IArea Area { get; set; }
		/// <summary>Sub-area the asset lies in.</summary>
		ISubArea SubArea { get; set; }
		/// <summary>Unit type of the asset.</summary>
		IUnitTypeCode UnitType { get; set; }
	}
	#endregion
}
