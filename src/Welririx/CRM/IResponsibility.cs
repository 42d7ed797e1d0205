using System;
using System.Collections.Generic;
using Welririx.Core;
using Welririx.Core.Business;

namespace Welririx.CRM
{
	#region IResponsibility
	/// <summary>A responsibility (the group answerable for a request).</summary>
	public interface IResponsibility : IComponent, IComponentCode
	{
	}
	#endregion
}
