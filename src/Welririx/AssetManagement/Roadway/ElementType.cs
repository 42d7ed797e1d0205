using System;
using System.Collections.Generic;
using Welririx.Core;
using Welririx.Core.Business;

namespace Welririx.AssetManagement.Roadway
{
	#region ElementType
	/// <summary>A kind of roadway element (pavement, shoulder, ...).</summary>
	[Serializable]
	[Table("ASSETMANAGEMENT_ROADWAY.ELEMENTTYPE")]
	public class ElementType : Component, IElementType
	{
		#region Properties
		/// <summary>Key of the kind.</summary>
		[Key]
		public int ElementKey { get; set; }
		/// <summary>Code.</summary>
		[ID]
		public string Code { get; set; } = string.Empty;
		/// <summary>Description.</summary>
		public string Description { get; set; } = string.Empty;
		#endregion
	}
	#endregion
}
