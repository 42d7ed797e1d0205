using System;
using System.Collections.Generic;
using Welririx.Core;
using Welririx.Core.Business;

namespace Welririx.AssetManagement
{
	#region AssetFailureCollection
	/// <summary>The asset types a failure applies to.</summary>
	[Serializable]
	public class AssetFailureCollection : ComponentCollection<IAssetFailure>, IAssetFailureCollection
	{
		#region Properties
		/// <summary>Loads only the items whose FailureDefinition equals this value (unset: all).</summary>
		public int FailureDefinition { get; set; }
		#endregion
	}
	#endregion
}
