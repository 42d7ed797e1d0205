using System;
using System.Data;
using Welririx.Core;
using Welririx.Core.Business;

namespace Welririx.WorkManagement
{
	/// <summary>A work order status base: the members its callers use.</summary>
	public interface IWorkOrderStatusBase : IComponent
	{

	}
}
