using System;
using System.Data;
using Welririx.Core;
using Welririx.Core.Business;

namespace Welririx.WorkManagement
{
	/// <summary>The group project extra item cost collection: loads by its filter properties.</summary>
	public interface IGroupProjectExtraItemCostCollection : IComponentCollection
	{

		/// <summary>The item at a position.</summary>
		IGroupProjectExtraItemCost this[int index] { get; }
	}
}
