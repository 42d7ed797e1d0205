using System;
using System.Data;
using Welririx.Core;
using Welririx.Core.Business;

namespace Welririx.WorkManagement
{
	/// <summary>A activity category: the members its callers use.</summary>
	public interface IActivityCategory : IComponent
	{
		/// <summary>The category key of the activity category.</summary>
		string CategoryKey { get; set; }
		/// <summary>The category name of the activity category.</summary>
		string CategoryName { get; set; }
		/// <summary>The parent category of the activity category.</summary>
		IActivityCategory ParentCategory { get; set; }
		/// <summary>Search By Name.</summary>
		Result SearchByName(string p0);
	}
}
