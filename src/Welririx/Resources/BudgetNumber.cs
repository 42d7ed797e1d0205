using System;
using System.Collections.Generic;
using Welririx.Core;
using Welririx.Core.Business;

namespace Welririx.Resources
{
	#region BudgetNumber
	/// <summary>A budget number costs are charged to.</summary>
	[Serializable]
	[Table("RESOURCES.BUDGETNUMBER")]
	public class BudgetNumber : Component, IBudgetNumber
	{
		#region Properties
		/// <summary>Key of the budget number.</summary>
		[Key]
		public int BudgetNumberKey { get; set; }
		/// <summary>The budget number as users type it.</summary>
		[ID]
		public string Code { get; set; } = string.Empty;
		/// <summary>Description.</summary>
		public string Description { get; set; } = string.Empty;
		/// <summary>Last day it may be charged (NullDefault: no end).</summary>
		public DateTime ExpireDate { get; set; } = NullDefault.DateTimeDefault;
		#endregion
	}
	#endregion
}
