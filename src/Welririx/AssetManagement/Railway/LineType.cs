using System;
using System.Collections.Generic;
using Welririx.Core;
using Welririx.Core.Business;

namespace Welririx.AssetManagement.Railway
{
	#region LineType
	/// <summary>A kind of railway line.</summary>
	[Serializable]
	[Table("ASSETMANAGEMENT_RAILWAY.LINETYPE")]
	public class LineType : Component, ILineType
	{
		#region Properties
		/// <summary>Key of the kind.</summary>
		[Key]
		public int LineTypeKey { get; set; }
		/// <summary>Code.</summary>
		[ID]
		public string Code { get; set; } = string.Empty;
		/// <summary>Description.</summary>
		public string Description { get; set; } = string.Empty;
		#endregion
	}
	#endregion
}
