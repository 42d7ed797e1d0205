using System;
using System.Data;
using Welririx.Core;
using Welririx.Core.Business;

namespace Welririx.WorkManagement
{
	/// <summary>The ActivityDetailType items, filtered by the properties below.</summary>
	public interface IActivityDetailTypeCollection : IComponentCollection
	{
		/// <summary>The activity of the activity detail type collection.</summary>
		int Activity { get; set; }
	}
}
