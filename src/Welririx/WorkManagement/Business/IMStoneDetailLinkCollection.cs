using System;
using System.Data;
using Welririx.Core;
using Welririx.Core.Business;

namespace Welririx.WorkManagement
{
	/// <summary>The mstone detail link collection: loads by its filter properties.</summary>
	public interface IMStoneDetailLinkCollection : IComponentCollection
	{
		/// <summary>The milestone key of the mstone detail link collection.</summary>
		int MilestoneKey { get; set; }
		/// <summary>Update All.</summary>
		Result UpdateAll();
		/// <summary>The item at a position.</summary>
		IMStoneDetailLink this[int index] { get; }
	}
}
