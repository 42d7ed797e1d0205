using System;
using System.Collections.Generic;
using Welririx.Core;
using Welririx.Core.Business;

namespace Welririx.AssetManagement.Roadway
{
	#region MarkingType
	/// <summary>A kind of roadway marking.</summary>
	[Serializable]
	[Table("ASSETMANAGEMENT_ROADWAY.MARKINGTYPE")]
	public class MarkingType : Component, IMarkingType
	{
		#region Properties
		/// <summary>Key of the kind.</summary>
		[Key]
		public int MarkingKey { get; set; }
		/// <summary>Code.</summary>
		[ID]
		public string Code { get; set; } = string.Empty;
		/// <summary>Description.</summary>
		public string Description { get; set; } = string.Empty;
		#endregion
	}
	#endregion
}
