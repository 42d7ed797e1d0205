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
	}
}
