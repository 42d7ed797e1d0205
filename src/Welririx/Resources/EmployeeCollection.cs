using System;
using System.Collections.Generic;
using Welririx.Core;
using Welririx.Core.Business;

namespace Welririx.Resources
{
	#region EmployeeCollection
	/// <summary>Employees.</summary>
	[Serializable]
	public class EmployeeCollection : ComponentCollection<IEmployee>, IEmployeeCollection
	{
		#region Properties
		/// <summary>Loads only the items whose EmployeeID equals this value (unset: all).</summary>
		public string EmployeeID { get; set; } = string.Empty;
		#endregion
	}
	#endregion
}
