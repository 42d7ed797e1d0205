using System;
using System.Collections.Generic;
using Welririx.Core;
using Welririx.Core.Business;

namespace Welririx.Property
{
	#region Area
	/// <summary>An area of the agency (for addresses and assets).</summary>
	[Serializable]
	[Table("PROPERTY.AREA")]
	public class Area : ComponentCode, IArea
	{
		#region Properties
		/// <summary>Key of the area.</summary>
		[Key]
		public int AreaKey { get; set; }
		#endregion
	}
	#endregion
}
