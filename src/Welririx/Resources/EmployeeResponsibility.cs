using System;
using System.Collections.Generic;
using Welririx.Core;
using Welririx.Core.Business;

namespace Welririx.Resources
{
	#region EmployeeResponsibility
	/// <summary>A responsibility an employee answers for (the open work orders screen lists the work orders of these responsibilities).</summary>
	[Serializable]
	[Table("RESOURCES.EMPRESP")]
	public class EmployeeResponsibility : Component, IEmployeeResponsibility
	{
		#region Properties
		/// <summary>Key of the row.</summary>
		[Key]
		public int EmployeeResponsibilityKey { get; set; }
		/// <summary>The employee.</summary>
		[Column("EMPID", RefProperty = "EmployeeID")]
		public IEmployee Employee
		{
			get { return GetReference<IEmployee>("Employee"); }
			set { SetReference("Employee", value); }
		}
		/// <summary>The responsibility code.</summary>
		[Column("RESP")]
		public string Responsibility { get; set; } = string.Empty;
		#endregion
	}
	#endregion
}
