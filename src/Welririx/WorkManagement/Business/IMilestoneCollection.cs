using System;
using System.Data;
using Welririx.Core;
using Welririx.Core.Business;

namespace Welririx.WorkManagement
{
	/// <summary>The Milestone items, filtered by the properties below.</summary>
	public interface IMilestoneCollection : IComponentCollection
	{
		/// <summary>The parent activity of the milestone collection.</summary>
		int ParentActivity { get; set; }
		/// <summary>Saves every item (new ones are added).</summary>
		Result UpdateAll();
	}
}
