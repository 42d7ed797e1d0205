using System;
using System.Collections.Generic;
using Welririx.Core;
using Welririx.Core.Business;
using Welririx.AssetManagement;
using Welririx.Property;

namespace Welririx.AssetManagement.IndWaste
{
	#region IIndWasteMain
	/// <summary>An asset of type ind waste main: its row in the IndWaste tables.</summary>
	public interface IIndWasteMain : IComponent, IBaseAsset
	{
		/// <summary>Length of the pipe.</summary>
		double PipeLength { get; set; }
		/// <summary>Unit of the pipe length.</summary>
		string PipeLengthUOM { get; set; }
	}
	#endregion
}
