using System;
using Welririx.Core.Business;

namespace Welririx.Core.Metadata
{
	/// <summary>
	/// A row of METADATA.DBTABLE: which table a component class (CommonID) is mapped to. The
	/// schema step rewrites these rows from the mapping at every start, so SQL written by the
	/// applets can look a table up by CommonID.
	/// </summary>
	[Serializable]
	[Table("METADATA.DBTABLE")]
	public class DBTable : Component
	{
		/// <summary>The key.</summary>
		public int DBTableKey { get; set; }
		/// <summary>The component class name (e.g. "WorkOrder").</summary>
		[ID]
		public string CommonID { get; set; }
		/// <summary>The table name (e.g. "HISTORY").</summary>
		public string Name { get; set; }
		/// <summary>The schema name (e.g. "WORKMANAGEMENT").</summary>
		public string SchemaName { get; set; }
		/// <summary>The full name of the component class.</summary>
		public string ClassName { get; set; }
	}
}
