using System;
using System.Data;
using Welririx.Core;
using Welririx.Core.Business;

namespace Welririx.WorkManagement
{
	/// <summary>The MilestoneTask items, filtered by the properties below.</summary>
	public interface IMilestoneTaskCollection : IComponentCollection
	{
		/// <summary>The milestone of the milestone task collection.</summary>
		int Milestone { get; set; }
		/// <summary>The task of the milestone task collection.</summary>
		int Task { get; set; }
	}
}
