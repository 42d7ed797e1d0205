using System;
using System.Data;
using Welririx.Core;
using Welririx.Core.Business;

namespace Welririx.WorkManagement
{
	/// <summary>The group project contractor cost collection: loads by its filter properties.</summary>
	public interface IGroupProjectContractorCostCollection : IComponentCollection
	{

		/// <summary>The item at a position.</summary>
		IGroupProjectContractorCost this[int index] { get; }
	}
}
