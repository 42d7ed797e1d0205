using System;
using System.Data;
using Welririx.Core;
using Welririx.Core.Business;

namespace Welririx.WorkManagement
{
	/// <summary>The use applications of a work order.</summary>
	public interface IWorkApplicationCollection : IComponentCollection
	{
	}
}
