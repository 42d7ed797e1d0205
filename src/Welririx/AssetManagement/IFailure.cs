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
		/// <summary>Key of the failure.</summary>
		int FailureKey { get; set; }
		/// <summary>The failure code.</summary>
		string Failure { get; set; }
		/// <summary>Description.</summary>
		string Description { get; set; }
		/// <summary>The asset types the failure applies to.</summary>
		IAssetFailureCollection AssetFailures { get; }
	}
	#endregion
}
