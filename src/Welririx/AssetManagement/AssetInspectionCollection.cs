using System;
using System.Collections.Generic;
using Welririx.Core;
using Welririx.Core.Business;
using Welririx.Core.Data;
using Welririx.Core.Data.Mapping;

namespace Welririx.AssetManagement
{
	#region AssetInspectionCollection
	/// <summary>Inspections (search grid of the inspection cost viewer).</summary>
	[Serializable]
	public class AssetInspectionCollection : ComponentCollection<IAssetInspection>, IAssetInspectionCollection
	{
		#region Properties
		/// <summary>Loads only the items whose Asset equals this value (unset: all).</summary>
		public int Asset { get; set; }
		#endregion

		#region AutoPage
		/// <summary>Kept for the callers; the whole result is always read at once.</summary>
		public bool AutoPage { get; set; }
		#endregion
	}
	#endregion
}
