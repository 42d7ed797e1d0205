using System;
using System.Collections.Generic;
using Welririx.Core;
using Welririx.Core.Business;

namespace Welririx.Resources
{
	#region IUnitOfWork
	/// <summary>A unit work or usage is counted in (hours, miles, each, ...).</summary>
	public interface IUnitOfWork : IComponent, IComponentCode
	{
	}
	#endregion
}
