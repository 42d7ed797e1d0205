using System;
using System.Data;
using Welririx.Core;
using Welririx.Core.Business;

namespace Welririx.WorkManagement
{
	/// <summary>The activity definition collection: loads by its filter properties.</summary>
	public interface IActivityDefinitionCollection : IComponentCollection
	{
		/// <summary>The activity definition key of the activity definition collection.</summary>
		int ActivityDefinitionKey { get; set; }
		/// <summary>The category of the activity definition collection.</summary>
		int Category { get; set; }
		/// <summary>Load By Key Word.</summary>
		Result LoadByKeyWord(string keyWord);
		/// <summary>Search By Description.</summary>
		Welririx.Core.Data.Paging.DataSetPager SearchByDescription(string keyWord);
		/// <summary>The item at a position.</summary>
		IActivityDefinition this[int index] { get; }
	}
}
