using System;
using System.Collections.Generic;
using Welririx.Core;
using Welririx.Core.Business;

namespace Welririx.AssetManagement
{
	#region IAssetInspectionContractorCost
	/// <summary>A contractor cost of an inspection.</summary>
	public interface IAssetInspectionContractorCost : IComponent
	{
	}
	#endregion
}
