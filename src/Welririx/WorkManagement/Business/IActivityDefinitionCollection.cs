using System;
using System.Data;
using Welririx.Core;
using Welririx.Core.Business;

namespace Welririx.WorkManagement
{
	/// <summary>The ActivityDefinition items, filtered by the properties below.</summary>
	public interface IActivityDefinitionCollection : IComponentCollection
	{
		/// <summary>The activity definition key of the activity definition collection.</summary>
		int ActivityDefinitionKey { get; set; }
		/// <summary>The category of the activity definition collection.</summary>
		int Category { get; set; }
		/// <summary>Loads the activities whose code or description contains the keyword (case ignored).</summary>
		Result LoadByKeyWord(string keyWord);
		/// <summary>
		/// The activities whose description or code contains the keyword, as a table with the
		/// columns ACTKEY, ACTCODE, DESCRIPTION and CATEGORY.
		/// </summary>
		Welririx.Core.Data.Paging.DataSetPager SearchByDescription(string keyWord);
		/// <summary>The item at a position.</summary>
		IActivityDefinition this[int index] { get; }
	}
}
