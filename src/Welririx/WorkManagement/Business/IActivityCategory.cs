using System;
using System.Data;
using Welririx.Core;
using Welririx.Core.Business;

namespace Welririx.WorkManagement
{
	/// <summary>A category of the activity tree (table WORKMANAGEMENT.ACTIVITYCATEGORY, key CATKEY, parent PARENT).</summary>
	public interface IActivityCategory : IComponent
	{
		/// <summary>The category key of the activity category.</summary>
		int CategoryKey { get; set; }
		/// <summary>The category name of the activity category.</summary>
		string CategoryName { get; set; }
		/// <summary>The parent category of the activity category.</summary>
		IActivityCategory ParentCategory { get; set; }
		/// <summary>
		/// The categories whose name contains the keyword, as a table with the columns CATKEY,
		/// CATEGORYNAME and PARENT.
		/// </summary>
		Welririx.Core.Data.Paging.DataSetPager SearchByName(string keyWord);
	}
}
