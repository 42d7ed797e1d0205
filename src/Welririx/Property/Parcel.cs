using System;
using System.Collections.Generic;
using Welririx.Core;
using Welririx.Core.Business;

namespace Welririx.Property
{
	#region Parcel
	/// <summary>A parcel of land.</summary>
	[Serializable]
	[Table("PROPERTY.PARCEL")]
	public class Parcel : Component, IParcel
	{
		#region Properties
		/// <summary>Key of the parcel.</summary>
		[Key]
		public int ParcelKey { get; set; }
		/// <summary>The parcel's ID.</summary>
		[ID]
		public string ParcelID { get; set; } = string.Empty;
		#endregion
	}
	#endregion
}
