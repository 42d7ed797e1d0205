using System;
using System.Collections.Generic;
using Welririx.Core;
using Welririx.Core.Business;

namespace Welririx.AssetManagement
{
	#region SafetyMessageCode
	/// <summary>A safety message code (code and the message text as description).</summary>
	[Serializable]
	[Table("ASSETMANAGEMENT.SAFETYMESSAGE")]
	public class SafetyMessageCode : ComponentCode, ISafetyMessageCode
	{
		#region Properties
		/// <summary>Key of the code.</summary>
		[Key]
		public int SafetyMessageCodeKey { get; set; }
		/// <summary>When the message stops being used (NullDefault: never).</summary>
		public DateTime ExpireDate { get; set; } = NullDefault.DateTimeDefault;
		#endregion
	}
	#endregion
}
