using System;
using System.Collections.Generic;
using Welririx.Core;
using Welririx.Core.Business;
using Welririx.AssetManagement;
using Welririx.Property;

namespace Welririx.AssetManagement.Sewer
{
	#region ISewerMain
	/// <summary>An asset of type sewer main: its row in the Sewer tables.</summary>
	public interface ISewerMain : IComponent, IBaseAsset
	{
		/// <summary>Area the asset lies in.</summary>
		IArea Area { get; set; }
		/// <summary>Sub-area the asset lies in.</summary>
		ISubArea SubArea { get; set; }
		/// <summary>Unit type of the asset.</summary>
		IUnitTypeCode UnitType { get; set; }
		/// <summary>Length of the pipe.</summary>
		double PipeLength { get; set; }
		/// <summary>Unit of the pipe length.</summary>
		string PipeLengthUOM { get; set; }
	}
	#endregion
}
