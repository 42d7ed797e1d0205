using System;
using System.Collections.Generic;
using Welririx.Core;
using Welririx.Core.Business;
using Welririx.Planning;
using Welririx.Resources;

namespace Welririx.AssetManagement
{
	#region IAssetInspection
	/// <summary>An inspection of an asset.</summary>
	public interface IAssetInspection : IComponent
	{
		/// <summary>Number of the inspection.</summary>
		int InspectionNumber { get; set; }
		/// <summary>The asset inspected.</summary>
		IAsset Asset { get; set; }
		/// <summary>The asset type.</summary>
		IAssetType AssetType { get; set; }
		/// <summary>Code of the inspection type.</summary>
		string InspectionType { get; set; }
		/// <summary>Key of the inspection type.</summary>
		int InspectionTypeKey { get; set; }
		/// <summary>Responsibility code.</summary>
		string Responsibility { get; set; }
		/// <summary>When the inspection was completed.</summary>
		DateTime CompletedDateTime { get; set; }
		/// <summary>When the inspection is scheduled.</summary>
		DateTime ScheduledDateTime { get; set; }
		/// <summary>When the inspection started.</summary>
		DateTime StartDateTime { get; set; }
		/// <summary>The inspector assigned.</summary>
		IEmployee AssignedTo { get; set; }
		/// <summary>Key shared by the inspections made together (one form for several assets).</summary>
		int CommonInspectionKey { get; set; }
		/// <summary>Start of the inspected stretch of a linear asset, in feet.</summary>
		double LinearFromFeet { get; set; }
		/// <summary>End of the inspected stretch of a linear asset, in feet.</summary>
		double LinearToFeet { get; set; }
		/// <summary>The resource plan the inspection counts against (0: none).</summary>
		int PlanKey { get; set; }
	}
	#endregion
}
