using System;
using System.Collections.Generic;
using Welririx.Core;
using Welririx.Core.Business;
using Welririx.AssetManagement;
using Welririx.Property;

namespace Welririx.AssetManagement.Storm
{
	#region IStormMain
	/// <summary>An asset of type storm main: its row in the Storm tables.</summary>
	public interface IStormMain : IComponent, IBaseAsset
	{
		/// <summary>Length of the pipe.</summary>
		double PipeLength { get; set; }
		/// <summary>Unit of the pipe length.</summary>
		string PipeLengthUOM { get; set; }
	}
	#endregion
}
