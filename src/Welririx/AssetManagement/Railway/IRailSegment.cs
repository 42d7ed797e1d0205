using System;
using System.Collections.Generic;
using Welririx.Core;
using Welririx.Core.Business;
using Welririx.AssetManagement;
using Welririx.Property;

namespace Welririx.AssetManagement.Railway
{
	#region IRailSegment
	/// <summary>An asset of type rail segment: its row in the Railway tables.</summary>
	public interface IRailSegment : IComponent, IBaseAsset
	{
		/// <summary>Length.</summary>
		double Length { get; set; }
		/// <summary>Unit of the length.</summary>
		string LengthUOM { get; set; }
	}
	#endregion
}
