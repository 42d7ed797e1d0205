using System;
using System.Data;
using Welririx.Core;
using Welririx.Core.Business;

namespace Welririx.WorkManagement
{
	/// <summary>The part of a work order status that lookups name: its name.</summary>
	public interface IWorkOrderStatusBase : IComponent
	{
	}
}
