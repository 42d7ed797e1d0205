using System;
using System.Collections.Generic;
using Welririx.Core;
using Welririx.Core.Business;
using Welririx.Core.Data;
using Welririx.Core.Data.Mapping;

namespace Welririx.AssetManagement
{
	#region IAssetInspectionCollection
	/// <summary>Inspections (search grid of the inspection cost viewer).</summary>
	public interface IAssetInspectionCollection : IComponentCollection
	{
		/// <summary>Kept for the callers; the whole result is always read at once.</summary>
		bool AutoPage { get; set; }
		/// <summary>Loads the inspections matching the where-ops (and the filter properties when useFilterProperties), ordered by the order-ops (null: by key); see ComponentCollection.</summary>
		Result Load(DBOperativeCollection select, DBOperativeCollection where, DBOperativeCollection order, bool clear, bool useFilterProperties, MappingScope scope);
	}
	#endregion
}
