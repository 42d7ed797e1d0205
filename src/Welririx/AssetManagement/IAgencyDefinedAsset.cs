using System;
using System.Collections.Generic;
using Welririx.Core;
using Welririx.Core.Business;
using Welririx.AssetManagement;
using Welririx.Property;

namespace Welririx.AssetManagement
{
	#region IAgencyDefinedAsset
	/// <summary>An asset of type agency defined asset: its row in the AgencyDefined tables.</summary>
	public interface IAgencyDefinedAsset : IComponent, IBaseAsset
	{
		/// <summary>Length.</summary>
		double Length { get; set; }
		/// <summary>Unit of the length.</summary>
		string LengthUOM { get; set; }
	}
	#endregion
}
