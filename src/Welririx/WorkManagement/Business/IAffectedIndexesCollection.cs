using System;
using System.Data;
using Welririx.Core;
using Welririx.Core.Business;

namespace Welririx.WorkManagement
{
	/// <summary>The AffectedIndexes items, filtered by the properties below.</summary>
	public interface IAffectedIndexesCollection : IComponentCollection
	{
		/// <summary>The activity of the affected indexes collection.</summary>
		int Activity { get; set; }
	}
}
