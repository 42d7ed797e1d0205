using System;
using System.Data;
using Welririx.Core;
using Welririx.Core.Business;

namespace Welririx.WorkManagement
{
	/// <summary>The StandardWorkOrderDetail items, filtered by the properties below.</summary>
	public interface IStandardWorkOrderDetailCollection : IComponentCollection
	{
		/// <summary>Whether the standard work order detail collection auto page.</summary>
		bool AutoPage { get; set; }
	}
}
