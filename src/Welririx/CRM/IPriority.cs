using System;
using System.Collections.Generic;
using Welririx.Core;
using Welririx.Core.Business;

namespace Welririx.CRM
{
	#region IPriority
	/// <summary>A priority of service requests.</summary>
	public interface IPriority : IComponent, IComponentCode
	{
	}
	#endregion
}
