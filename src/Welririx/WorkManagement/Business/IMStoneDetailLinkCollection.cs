using System;
using System.Data;
using Welririx.Core;
using Welririx.Core.Business;

namespace Welririx.WorkManagement
{
	/// <summary>The MStoneDetailLink items, filtered by the properties below.</summary>
	public interface IMStoneDetailLinkCollection : IComponentCollection
	{
		/// <summary>The milestone key of the mstone detail link collection.</summary>
		int MilestoneKey { get; set; }
		/// <summary>Saves every item (new ones are added).</summary>
		Result UpdateAll();
	}
}
