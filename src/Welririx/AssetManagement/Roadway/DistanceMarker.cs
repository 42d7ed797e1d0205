using System;
using System.Collections.Generic;
using Welririx.Core;
using Welririx.Core.Business;
using Welririx.AssetManagement;

namespace Welririx.AssetManagement.Roadway
{
	#region DistanceMarker
	/// <summary>A distance marker along a linear asset.</summary>
	[Serializable]
	[Table("ASSETMANAGEMENT_ROADWAY.DISTANCEMARKER")]
	public class DistanceMarker : Component, IDistanceMarker
	{
		#region Properties
		/// <summary>Key of the marker.</summary>
		[Key]
		public int DistanceMarkerKey { get; set; }
		/// <summary>The linear asset.</summary>
		[Column("COMPKEY")]
		public IAsset Asset
		{
			get { return GetReference<IAsset>("Asset"); }
			set { SetReference("Asset", value); }
		}
		/// <summary>The kind of marker.</summary>
		[Column("DISTMARKTYPE", RefProperty = "Code")]
		public IDistanceMarkerType DistMarkTypeKey
		{
			get { return GetReference<IDistanceMarkerType>("DistMarkTypeKey"); }
			set { SetReference("DistMarkTypeKey", value); }
		}
		/// <summary>Name of the marker.</summary>
		public string Name { get; set; } = string.Empty;
		/// <summary>Its distance from the start of the asset, in feet.</summary>
		public double DistanceFeet { get; set; }
		#endregion
	}
	#endregion
}
