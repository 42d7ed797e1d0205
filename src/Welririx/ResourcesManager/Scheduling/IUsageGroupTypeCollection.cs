using System;
using System.Collections.Generic;
using Welririx.Core;
using Welririx.Core.Business;

namespace Welririx.ResourcesManager.Scheduling
{
	#region IUsageGroupTypeCollection
	/// <summary>The usage groups.</summary>
	public interface IUsageGroupTypeCollection : IComponentCollection
	{
	}
	#endregion
}
