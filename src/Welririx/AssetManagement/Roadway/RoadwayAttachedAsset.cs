using System;
using System.Collections.Generic;
using Welririx.Core;
using Welririx.Core.Business;
using Welririx.AssetManagement;

namespace Welririx.AssetManagement.Roadway
{
	#region RoadwayAttachedAsset
	/// <summary>An asset attached to a roadway (its costs count with the roadway's in the roadway cost viewer).</summary>
	[Serializable]
	[Table("ASSETMANAGEMENT_ROADWAY.RWCOMP")]
	public class RoadwayAttachedAsset : Component, IRoadwayAttachedAsset
	{
		#region Properties
		/// <summary>Key of the row.</summary>
		[Key]
		public int RoadwayAttachedAssetKey { get; set; }
		/// <summary>The roadway.</summary>
		[Column("COMPKEY")]
		public IRoadway Roadway
		{
			get { return GetReference<IRoadway>("Roadway"); }
			set { SetReference("Roadway", value); }
		}
		/// <summary>The asset attached.</summary>
		[Column("ASSOCKEY")]
		public IAsset AttachedAsset
		{
			get { return GetReference<IAsset>("AttachedAsset"); }
			set { SetReference("AttachedAsset", value); }
		}
		#endregion
	}
	#endregion
}
