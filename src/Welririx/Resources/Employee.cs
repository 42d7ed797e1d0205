using System;
using System.Collections.Generic;
using Welririx.Core;
using Welririx.Core.Business;

namespace Welririx.Resources
{
	#region Employee
	/// <summary>An employee: who does the work, is scheduled and charged.</summary>
	[Serializable]
	[Table("RESOURCES.EMPLOYEE")]
	public class Employee : Component, IEmployee
	{
		#region Properties
		/// <summary>Key of the employee.</summary>
		[Key]
		public int EmployeeKey { get; set; }
		/// <summary>The employee's ID (LoadByID loads by it).</summary>
		[ID]
		public string EmployeeID { get; set; } = string.Empty;
		/// <summary>Full name.</summary>
		public string Name { get; set; } = string.Empty;
		/// <summary>The employee's supervisor.</summary>
		[Column("SUPERVISOR", RefProperty = "EmployeeID")]
		public IEmployee Supervisor
		{
			get { return GetReference<IEmployee>("Supervisor"); }
			set { SetReference("Supervisor", value); }
		}
		/// <summary>The employee's default job class.</summary>
		[Column("JOBCLASS", RefProperty = "Code")]
		public IJobClass JobClass
		{
			get { return GetReference<IJobClass>("JobClass"); }
			set { SetReference("JobClass", value); }
		}
		/// <summary>Hourly rate.</summary>
		[Column("HRLYRATE")]
		public decimal HourlyRate { get; set; }
		/// <summary>Last day the employee may be charged (NullDefault: no end).</summary>
		public DateTime ExpireDate { get; set; } = NullDefault.DateTimeDefault;
		#endregion

		#region Methods
		/// <summary>The employee's ID (what a completed-by field holds).</summary>
		public override string ToString()
		{
			return EmployeeID;
		}
		#endregion
	}
	#endregion
}
