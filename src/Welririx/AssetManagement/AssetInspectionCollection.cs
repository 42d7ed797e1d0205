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

		#region Load
		/// <summary>Kept for the callers; the whole result is always read at once.</summary>
		public bool AutoPage { get; set; }

		/// <summary>
		/// Loads the items matching the filter properties and the where-ops (the select-ops are
		/// not needed: whole components are loaded), ordered by the order-ops' CommonIDs when
		/// given, else by key; at most MaxRecords rows.
		/// </summary>
		public Result Load(DBOperativeCollection select, DBOperativeCollection where, DBOperativeCollection order, bool distinct, bool countRows, MappingScope scope)
		{
			Result r = OrderOps.Apply(this, order);
			if (r.HasFailed) return r;
			return Load(where);
		}
		#endregion
	}
	#endregion
}
