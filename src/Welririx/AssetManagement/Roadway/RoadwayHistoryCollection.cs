using System;
using System.Collections.Generic;
using Welririx.Core;
using Welririx.Core.Business;
using Welririx.Core.Data;
using Welririx.Core.Data.Mapping;

namespace Welririx.AssetManagement.Roadway
{
	#region RoadwayHistoryCollection
	/// <summary>The changes to roadways.</summary>
	[Serializable]
	public class RoadwayHistoryCollection : ComponentCollection<IRoadwayHistory>, IRoadwayHistoryCollection
	{
		#region Properties
		/// <summary>Loads only the items whose Roadway equals this value (unset: all).</summary>
		public int Roadway { get; set; }
		/// <summary>Loads only the items whose WorkOrder equals this value (unset: all).</summary>
		public int WorkOrder { get; set; }
		#endregion

		#region Load
		/// <summary>
		/// Loads the rows matching the filter properties and the seek-ops (the get-ops name the
		/// columns wanted: whole rows are loaded), ordered by the order-ops.
		/// </summary>
		public Result Load(DBOperativeCollection where, DBOperativeCollection seek, DBOperativeCollection order)
		{
			return Load(where, seek, order, true, true, MappingScope.Shallow);
		}
		#endregion
	}
	#endregion
}
