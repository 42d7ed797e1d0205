using System;
using System.Collections.Generic;
using Welririx.Core;
using Welririx.Core.Business;

namespace Welririx.Resources
{
	#region IEmployeeResponsibility
	/// <summary>A responsibility an employee answers for (the open work orders screen lists the work orders of these responsibilities).</summary>
	public interface IEmployeeResponsibility : IComponent
	{
	}
	#endregion
}
