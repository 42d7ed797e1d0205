using System;
using System.Data;
using Welririx.Core;
using Welririx.Core.Business;

namespace Welririx.WorkManagement
{
	/// <summary>The group project tool cost collection: loads by its filter properties.</summary>
	public interface IGroupProjectToolCostCollection : IComponentCollection
	{

		/// <summary>The item at a position.</summary>
		IGroupProjectToolCost this[int index] { get; }
	}
}
