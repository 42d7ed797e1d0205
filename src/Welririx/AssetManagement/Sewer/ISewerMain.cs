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
		/// <summary>Length of the pipe.</summary>
		double PipeLength { get; set; }
		/// <summary>Unit of the pipe length.</summary>
		string PipeLengthUOM { get; set; }
	}
	#endregion
}
