using System;
using System.Collections.Generic;
using Welririx.Core;
using Welririx.Core.Business;

namespace Welririx.Resources
{
	#region IBudgetNumber
	/// <summary>A budget number costs are charged to.</summary>
	public interface IBudgetNumber : IComponent
	{
		/// <summary>Key of the budget number.</summary>
		int BudgetNumberKey { get; set; }
		/// <summary>The budget number as users type it.</summary>
		string Code { get; set; }
	}
	#endregion
}
