using System;
using System.Collections.Generic;
using Welririx.Core;
using Welririx.Core.Business;

namespace Welririx.CRM
{
	#region Responsibility
	/// <summary>A responsibility (the group answerable for a request).</summary>
	[Serializable]
	[Table("CRM.RESPONSIBILITY")]
	public class Responsibility : ComponentCode, IResponsibility
	{
		#region Properties
		/// <summary>Key of the responsibility.</summary>
		[Key]
		public int ResponsibilityKey { get; set; }
		#endregion
	}
	#endregion
}
