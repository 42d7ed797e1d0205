using System;
using System.Data;
using Welririx.Core;
using Welririx.Core.Business;

namespace Welririx.WorkManagement
{
	/// <summary>A standard work order activity: the members its callers use.</summary>
	public interface IStandardWorkOrderActivity : IComponent
	{

	}
}
