using System;
using System.Collections.Generic;
using Welririx.Core;
using Welririx.Core.Business;

namespace Welririx.AssetManagement
{
	#region FailureBase
	/// <summary>The member of <see cref="Failure"/> named like the class (C# allows it only when inherited).</summary>
	[Serializable]
	public abstract class FailureBase : Component
	{
		/// <summary>The failure code.</summary>
		[ID]
		public string Failure { get; set; } = string.Empty;
	}
	#endregion

	#region Failure
	/// <summary>A failure code, and the asset types (and unit types) it applies to.</summary>
	[Serializable]
	[Table("ASSETMANAGEMENT.FAILURE")]
	public class Failure : FailureBase, IFailure
	{
		#region Properties
		/// <summary>Key of the failure.</summary>
		[Key]
		public int FailureKey { get; set; }
		/// <summary>Description.</summary>
		public string Description { get; set; } = string.Empty;
		/// <summary>The asset types the failure applies to.</summary>
		public IAssetFailureCollection AssetFailures
		{
			get { return GetCollection<IAssetFailureCollection>("AssetFailures", "FailureDefinition"); }
		}
		#endregion
	}
	#endregion
}
