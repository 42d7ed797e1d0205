using System;
using System.Collections.Generic;
using Welririx.Core;
using Welririx.Core.Business;

namespace Welririx.Resources
{
	#region IEmployee
	/// <summary>An employee: who does the work, is scheduled and charged.</summary>
	public interface IEmployee : IComponent
	{
		/// <summary>Key of the employee.</summary>
		int EmployeeKey { get; set; }
		/// <summary>The employee's ID (LoadByID loads by it).</summary>
		string EmployeeID { get; set; }
		/// <summary>Full name.</summary>
		string Name { get; set; }
		/// <summary>The employee's default job class.</summary>
		IJobClass JobClass { get; set; }
		/// <summary>Hourly rate.</summary>
		decimal HourlyRate { get; set; }
		/// <summary>Last day the employee may be charged (NullDefault: no end).</summary>
		DateTime ExpireDate { get; set; }
	}
	#endregion
}
