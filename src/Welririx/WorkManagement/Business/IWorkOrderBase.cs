using System;
using System.Data;
using Welririx.Core;
using Welririx.Core.Business;

namespace Welririx.WorkManagement
{
	/// <summary>The part of a work order that work order creation reads through a cast: its asset type; implemented by WorkOrder.</summary>
	public interface IWorkOrderBase : IComponent
	{
		/// <summary>The asset type of the work order base.</summary>
		Welririx.AssetManagement.IAssetType AssetType { get; set; }
		/// <summary>Copies the values of another component; its key too when <paramref name="copyKey"/>.</summary>
		Result CopyFrom(object source, bool copyKey);
		/// <summary>As CopyFrom(source, copyKey); with <paramref name="copyCollections"/> also the items of the child collections, as new items.</summary>
		Result CopyFrom(object source, bool copyKey, bool copyCollections);
	}
}
