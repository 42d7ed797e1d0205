using System;
using System.Collections.Generic;
using Welririx.Core;
using Welririx.Core.Business;

namespace Welririx.AssetManagement
{
	#region IAssetInspectionToolCost
	/// <summary>A tool cost of an inspection.</summary>
	public interface IAssetInspectionToolCost : IComponent
	{
	}
	#endregion
}
