using System;
using System.Data;
using Welririx.Core;
using Welririx.Core.Business;

namespace Welririx.WorkManagement
{
	/// <summary>A detail page shown on every work order (of an activity, asset type or unit type when given) or in bulk update (table WORKMANAGEMENT.GLOBALWODETAILPAGE).</summary>
	public interface IGlobalWODetailPage : IComponent
	{
		/// <summary>The activity of the global wodetail page.</summary>
		IActivityDefinition Activity { get; set; }
		/// <summary>The asset type of the global wodetail page.</summary>
		Welririx.AssetManagement.IAssetType AssetType { get; set; }
		/// <summary>Whether the global wodetail page: is bulk updatable.</summary>
		bool IsBulkUpdatable { get; set; }
		/// <summary>The unit type of the global wodetail page.</summary>
		string UnitType { get; set; }
	}
}
