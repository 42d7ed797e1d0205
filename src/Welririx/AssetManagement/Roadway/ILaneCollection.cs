using System;
using System.Collections.Generic;
using Welririx.Core;
using Welririx.Core.Business;

namespace Welririx.AssetManagement.Roadway
{
	#region ILaneCollection
	/// <summary>The lanes of a roadway.</summary>
	public interface ILaneCollection : IComponentCollection
	{
		/// <summary>Loads only the items whose Roadway equals this value (unset: all).</summary>
		int Roadway { get; set; }
	}
	#endregion
}
