using System;
using System.Data;
using Welririx.Core;
using Welririx.Core.Business;

namespace Welririx.WorkManagement
{
	/// <summary>The milestone collection: loads by its filter properties.</summary>
	public interface IMilestoneCollection : IComponentCollection
	{
		/// <summary>The parent activity of the milestone collection.</summary>
		int ParentActivity { get; set; }
		/// <summary>Update All.</summary>
		Result UpdateAll();
		/// <summary>The item at a position.</summary>
		IMilestone this[int index] { get; }
	}
}
