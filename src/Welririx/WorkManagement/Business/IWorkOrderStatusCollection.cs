using System;
using System.Data;
using Welririx.Core;
using Welririx.Core.Business;

namespace Welririx.WorkManagement
{
	/// <summary>All work order statuses.</summary>
	public interface IWorkOrderStatusCollection : IComponentCollection
	{

	}
}
