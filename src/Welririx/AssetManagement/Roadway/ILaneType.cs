using System;
using System.Collections.Generic;
using Welririx.Core;
using Welririx.Core.Business;

namespace Welririx.AssetManagement.Roadway
{
	#region ILaneType
	/// <summary>A kind of lane.</summary>
	public interface ILaneType : IComponent
	{
		/// <summary>Key of the kind.</summary>
		int LaneKey { get; set; }
		/// <summary>Code.</summary>
		string Code { get; set; }
	}
	#endregion
}
