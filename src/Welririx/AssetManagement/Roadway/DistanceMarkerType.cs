using System;
using System.Collections.Generic;
using Welririx.Core;
using Welririx.Core.Business;

namespace Welririx.AssetManagement.Roadway
{
	#region DistanceMarkerType
	/// <summary>A kind of distance marker (mile post, station, ...).</summary>
	[Serializable]
	[Table("ASSETMANAGEMENT_ROADWAY.DISTMARKTYPE")]
	public class DistanceMarkerType : ComponentCode, IDistanceMarkerType
	{
		#region Properties
		/// <summary>Key of the kind.</summary>
		[Key]
		public int DistanceMarkerTypeKey { get; set; }
		#endregion
	}
	#endregion
}
