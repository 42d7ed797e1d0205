using System;
using System.Collections.Generic;
using Welririx.Core;
using Welririx.Core.Business;

namespace Welririx.AssetManagement
{
	#region IInspectionIndex
	/// <summary>An index (condition rating) an inspection of an asset type records.</summary>
	public interface IInspectionIndex : IComponent
	{
		/// <summary>Key of the index.</summary>
		int InspectionIndexKey { get; set; }
		/// <summary>Name of the index.</summary>
		string InspectionIndex { get; set; }
	}
	#endregion
}
