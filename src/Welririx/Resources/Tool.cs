using System;
using System.Collections.Generic;
using Welririx.Core;
using Welririx.Core.Business;

namespace Welririx.Resources
{
	#region Tool
	/// <summary>A tool charged by use.</summary>
	[Serializable]
	[Table("WORKMANAGEMENT.TOOL")]
	public class Tool : Component, ITool
	{
		#region Properties
		/// <summary>Key of the tool.</summary>
		[Key]
		public int ToolKey { get; set; }
		/// <summary>Code of the tool.</summary>
		[ID]
		public string Code { get; set; } = string.Empty;
		/// <summary>Description.</summary>
		public string Description { get; set; } = string.Empty;
		/// <summary>Rate per unit of use.</summary>
		public decimal Rate { get; set; }
		#endregion
	}
	#endregion
}
