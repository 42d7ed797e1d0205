using System;
using System.Collections.Generic;
using Welririx.Core;
using Welririx.Core.Business;

namespace Welririx.Resources
{
	#region ExtraItem
	/// <summary>An extra item charged by quantity.</summary>
	[Serializable]
	[Table("WORKMANAGEMENT.EXTRAITEM")]
	public class ExtraItem : Component, IExtraItem
	{
		#region Properties
		/// <summary>Key of the item.</summary>
		[Key]
		public int ExtraItemKey { get; set; }
		/// <summary>Code of the item.</summary>
		[ID]
		public string Code { get; set; } = string.Empty;
		/// <summary>Description.</summary>
		public string Description { get; set; } = string.Empty;
		/// <summary>Rate per unit.</summary>
		public decimal Rate { get; set; }
		#endregion
	}
	#endregion
}
