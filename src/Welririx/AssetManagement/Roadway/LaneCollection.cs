using System;
using System.Collections.Generic;
using Welririx.Core;
using Welririx.Core.Business;

namespace Welririx.AssetManagement.Roadway
{
	#region LaneCollection
	/// <summary>The lanes of a roadway.</summary>
	[Serializable]
	public class LaneCollection : ComponentCollection<ILane>, ILaneCollection
	{
		#region Properties
		/// <summary>Loads only the items whose Roadway equals this value (unset: all).</summary>
		public int Roadway { get; set; }
		#endregion
	}
	#endregion
}
