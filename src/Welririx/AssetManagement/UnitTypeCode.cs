using System;
using System.Collections.Generic;
using Welririx.Core;
using Welririx.Core.Business;

namespace Welririx.AssetManagement
{
	#region UnitTypeCode
	/// <summary>A unit type code of an asset type.</summary>
	[Serializable]
	[Table("ASSETMANAGEMENT.UNITTYPE")]
	public class UnitTypeCode : ComponentCode, IUnitTypeCode
	{
		#region Properties
		/// <summary>Key of the code.</summary>
		[Key]
		public int UnitTypeCodeKey { get; set; }
		#endregion
	}
	#endregion
}
