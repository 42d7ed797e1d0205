using System;
using System.Collections.Generic;
using Welririx.Core;
using Welririx.Core.Business;
using Welririx.Core.Data;
using Welririx.Core.Data.Mapping;

namespace Welririx.AssetManagement.Roadway
{
	#region IRoadwayHistoryCollection
	/// <summary>The changes to roadways.</summary>
	public interface IRoadwayHistoryCollection : IComponentCollection
	{
		/// <summary>Loads the rows matching the where-ops and the seek-ops, ordered by the order-ops' columns.</summary>
		Result Load(DBOperativeCollection where, DBOperativeCollection seek, DBOperativeCollection order);
	}
	#endregion
}
