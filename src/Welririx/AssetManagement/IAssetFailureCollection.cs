using System;
using System.Collections.Generic;
using Welririx.Core;
using Welririx.Core.Business;

namespace Welririx.AssetManagement
{
	#region IAssetFailureCollection
	/// <summary>The asset types a failure applies to.</summary>
	public interface IAssetFailureCollection : IComponentCollection
	{
	}
	#endregion
}
