using System;
using System.Collections.Generic;
using Welririx.Core;
using Welririx.Core.Business;

namespace Welririx.CRM
{
	#region Priority
	/// <summary>A priority of service requests.</summary>
	[Serializable]
	[Table("CRM.PRIORITY")]
	public class Priority : ComponentCode, IPriority
	{
		#region Properties
		/// <summary>Key of the priority.</summary>
		[Key]
		public int PriorityKey { get; set; }
		#endregion
	}
	#endregion
}
