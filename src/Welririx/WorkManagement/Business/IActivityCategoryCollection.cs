using System;
using System.Data;
using Welririx.Core;
using Welririx.Core.Business;

namespace Welririx.WorkManagement
{
	/// <summary>The ActivityCategory items, filtered by the properties below.</summary>
	public interface IActivityCategoryCollection : IComponentCollection
	{
		/// <summary>The parent category of the activity category collection.</summary>
		int ParentCategory { get; set; }
	}
}
