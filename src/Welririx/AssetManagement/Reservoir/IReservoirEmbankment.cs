using System;
using System.Collections.Generic;
using Welririx.Core;
using Welririx.Core.Business;
using Welririx.AssetManagement;
using Welririx.Property;

namespace Welririx.AssetManagement.Reservoir
{
	#region IReservoirEmbankment
	/// <summary>An asset of type reservoir embankment: its row in the Reservoir tables.</summary>
	public interface IReservoirEmbankment : IComponent, IBaseAsset
	{
		/// <summary>Length.</summary>
		double Length { get; set; }
		/// <summary>Unit of the length.</summary>
		string LengthUOM { get; set; }
	}
	#endregion
}
