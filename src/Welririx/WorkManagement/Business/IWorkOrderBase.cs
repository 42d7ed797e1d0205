using System;
using System.Data;
using Welririx.Core;
using Welririx.Core.Business;

namespace Welririx.WorkManagement
{
	/// <summary>A work order base: the members its callers use.</summary>
	public interface IWorkOrderBase : IComponent
	{
		/// <summary>The asset type of the work order base.</summary>
		Welririx.AssetManagement.IAssetType AssetType { get; set; }
	}
}
