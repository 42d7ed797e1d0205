using System;
using System.Collections.Generic;
using Welririx.Core;
using Welririx.Core.Business;

namespace Welririx.Resources
{
	#region IEmployeeCollection
	/// <summary>Employees.</summary>
	public interface IEmployeeCollection : IComponentCollection
	{
		/// <summary>Loads only the items whose EmployeeID equals this value (unset: all).</summary>
		string EmployeeID { get; set; }
	}
	#endregion
}
