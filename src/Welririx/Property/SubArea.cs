using System;
using System.Collections.Generic;
using Welririx.Core;
using Welririx.Core.Business;

namespace Welririx.Property
{
	#region SubArea
	/// <summary>A sub-area of the agency.</summary>
	[Serializable]
	[Table("PROPERTY.SUBAREA")]
	public class SubArea : ComponentCode, ISubArea
	{
		#region Properties
		/// <summary>Key of the sub-area.</summary>
		[Key]
		public int SubAreaKey { get; set; }
		#endregion
	}
	#endregion
}
