// STAND-IN base for the other modules' viewers that the first commit opens by moniker (assets,
// service requests, incidents, condition indexes, readings, usage, stock locations, addresses).
// The real ones are those modules' info screens. Every viewer derived from this base shows the one
// read-only view stubs/StandIns/Viewer.ascx (copied by the build to ~/StandIns/): a grid of the
// rows of the record its caller names, read from the database through the shared search of
// LookupStandIn, and Close (Select returns the picked row where a caller reads one back).
#region Using
using System;
using Welririx.Core;
using Welririx.Core.Data;
#endregion

namespace Welririx.StandIns
{
	/// <summary>The shared read-only view of a record (or the rows of a record) of another module.</summary>
	public abstract class ViewerStandIn : LookupStandIn
	{
		/// <summary>The shared view of the viewers.</summary>
		public const string ViewerView = "~/StandIns/Viewer.ascx";

		/// <summary>The read-only view.</summary>
		protected override string View
		{
			get { return ViewerView; }
		}

		/// <summary>Opens on the rows whose CommonID equals the value.</summary>
		protected Result OpenRecord(string commonId, object value)
		{
			return OpenLookup(null, Where(commonId, value));
		}

		/// <summary>Shows the rows whose CommonID equals the value in the open view.</summary>
		protected Result ShowRecord(string commonId, object value)
		{
			SaveStateValue("LookupWheres", Where(commonId, value));
			return Page != null && Page.IsLive ? ShowRows(null) : Result.Success;
		}

		private DBOperativeCollection Where(string commonId, object value)
		{
			DBOperativeCollection wheres = new DBOperativeCollection();
			wheres.Add(new IDOperativeByCommonID(Module, commonId, ComparisonOperator.Equal, value));
			return wheres;
		}

		/// <summary>The Close button: back to the caller.</summary>
		public Result Close()
		{
			return CloseView();
		}
	}
}
