using System;
using System.Collections.Generic;
using Welririx.Core;
using Welririx.Core.Business;

namespace Welririx.AssetManagement
{
	#region IInspectionType
	/// <summary>An inspection type of an asset type.</summary>
	public interface IInspectionType : IComponent
	{
		/// <summary>Key of the inspection type.</summary>
		int InspectionTypeKey { get; set; }
		/// <summary>The asset type inspected.</summary>
		IAssetType AssetType { get; set; }
		/// <summary>Code of the inspection type.</summary>
		string InspectionType { get; set; }
		/// <summary>Description.</summary>
		string Description { get; set; }
		/// <summary>Unit the inspections of this type are counted in (code).</summary>
		string UnitOfWork { get; set; }
	}
	#endregion
}
