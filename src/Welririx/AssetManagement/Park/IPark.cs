using System;
using System.Collections.Generic;
using Welririx.Core;
using Welririx.Core.Business;
using Welririx.AssetManagement;
using Welririx.Property;

namespace Welririx.AssetManagement.Park
{
	#region IPark
	/// <summary>An asset of type park: its row in the Park tables.</summary>
	public interface IPark : IComponent, IBaseAsset
	{
		/// <summary>Area.</summary>
		double AreaSize { get; set; }
		/// <summary>Unit of the area.</summary>
		string AreaSizeUnitOfMeasure { get; set; }
	}
	#endregion
}
