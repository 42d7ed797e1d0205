using System;
using System.Collections.Generic;
using Welririx.Core;
using Welririx.Core.Business;

namespace Welririx.AssetManagement.Roadway
{
	#region LaneType
	/// <summary>A kind of lane.</summary>
	[Serializable]
	[Table("ASSETMANAGEMENT_ROADWAY.LANETYPE")]
	public class LaneType : Component, ILaneType
	{
		#region Properties
		/// <summary>Key of the kind.</summary>
		[Key]
		public int LaneKey { get; set; }
		/// <summary>Code.</summary>
		[ID]
		public string Code { get; set; } = string.Empty;
		/// <summary>Description.</summary>
		public string Description { get; set; } = string.Empty;
		#endregion
	}
	#endregion
}
