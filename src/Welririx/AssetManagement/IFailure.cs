using System;
using System.Collections.Generic;
using Welririx.Core;
using Welririx.Core.Business;

namespace Welririx.AssetManagement
{
	#region IFailure
	/// <summary>A failure code, and the asset types (and unit types) it applies to.</summary>
	public interface IFailure : IComponent
	{
		/// <summary>The failure code.</summary>
		string Failure { get; set; }
		/// <summary>The asset types the failure applies to.</summary>
		IAssetFailureCollection AssetFailures { get; }
	}
	#endregion
}
