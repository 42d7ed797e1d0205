using System;
using System.Collections.Generic;
using Welririx.Core;
using Welririx.Core.Business;
using Welririx.Core.AccessControl;

namespace Welririx.Inventory
{
	#region StockAreaBase
	/// <summary>The member of <see cref="StockArea"/> named like the class (C# allows it only when inherited).</summary>
	[Serializable]
	public abstract class StockAreaBase : Component
	{
		/// <summary>Code of the area.</summary>
		[ID]
		public string StockArea { get; set; } = string.Empty;
	}
	#endregion

	#region StockArea
	/// <summary>A stock area (store room, yard) parts are kept in.</summary>
	[Serializable]
	[Table("INVENTORY.STOCKAREA")]
	public class StockArea : StockAreaBase, IStockArea
	{
		#region Properties
		/// <summary>Key of the area.</summary>
		[Key]
		public int StockAreaKey { get; set; }
		/// <summary>Description.</summary>
		public string Description { get; set; } = string.Empty;
		/// <summary>1 when the area was deleted.</summary>
		public int IsDeleted { get; set; }
		#endregion

		#region Access
		/// <summary>
		/// True when the user holds the right Inventory / Stock Area / &lt;code&gt; / Issue where
		/// that item exists for this area, else Inventory / Stock Area / Issue. False without a user.
		/// </summary>
		public bool HasStockAreaAccess()
		{
			IAccessUser user = UserInfo;
			if (user == null) return false;
			Result r;
			int id = user.GetAccessId("Inventory/Stock Area/" + (StockArea ?? string.Empty).Trim() + "/Issue", out r);
			if (id > 0) return user.HasAccess(id);
			return user.HasAccess(new string[] { "Inventory", "Stock Area", "Issue" });
		}
		#endregion
	}
	#endregion
}
