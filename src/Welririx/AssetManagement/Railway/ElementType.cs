using System;
using System.Collections.Generic;
using Welririx.Core;
using Welririx.Core.Business;

namespace Welririx.AssetManagement.Railway
{
	#region ElementType
	/// <summary>A kind of railway element.</summary>
	[Serializable]
	[Table("ASSETMANAGEMENT_RAILWAY.ELEMENTTYPE")]
	public class ElementType : Component, IElementDefinition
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
