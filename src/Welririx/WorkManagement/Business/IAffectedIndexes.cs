using System;
using System.Data;
using Welririx.Core;
using Welririx.Core.Business;

namespace Welririx.WorkManagement
{
	/// <summary>An inspection index of an asset type that an activity updates through its formula (table WORKMANAGEMENT.AFFECTEDINDEXES).</summary>
	public interface IAffectedIndexes : IComponent
	{
		/// <summary>The activity of the affected indexes.</summary>
		IActivityDefinition Activity { get; set; }
		/// <summary>The affected indexes key of the affected indexes.</summary>
		int AffectedIndexesKey { get; set; }
		/// <summary>The asset type of the affected indexes.</summary>
		Welririx.AssetManagement.IAssetType AssetType { get; set; }
		/// <summary>The handler key of the affected indexes.</summary>
		IEventHandler HandlerKey { get; set; }
		/// <summary>The index of the affected indexes.</summary>
		Welririx.AssetManagement.IInspectionIndex Index { get; set; }
	}
}
