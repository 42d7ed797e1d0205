using System;
using System.Collections.Generic;
using Welririx.Core;
using Welririx.Core.Business;

namespace Welririx.AssetManagement
{
	#region PerformanceIndicatorCode
	/// <summary>A performance indicator code.</summary>
	[Serializable]
	[Table("ASSETMANAGEMENT.PERFINDCODE")]
	public class PerformanceIndicatorCode : ComponentCode, IPerformanceIndicatorCode
	{
		#region Properties
		/// <summary>Key of the code.</summary>
		[Key]
		public int PerformanceIndicatorCodeKey { get; set; }
		#endregion
	}
	#endregion
}
