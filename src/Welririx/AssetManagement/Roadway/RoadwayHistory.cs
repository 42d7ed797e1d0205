using System;
using System.Collections.Generic;
using Welririx.Core;
using Welririx.Core.Business;
using Welririx.WorkManagement;

namespace Welririx.AssetManagement.Roadway
{
	#region RoadwayHistory
	/// <summary>One change to a roadway made by a work order (split, merge, length adjusted, reversed).</summary>
	[Serializable]
	[Table("ASSETMANAGEMENT_ROADWAY.ROADWAYHISTORY")]
	public class RoadwayHistory : Component, IRoadwayHistory
	{
		#region Properties
		/// <summary>Key of the row.</summary>
		[Key]
		public int RoadwayHistoryKey { get; set; }
		/// <summary>The roadway.</summary>
		[Column("COMPKEY")]
		public IRoadway Roadway
		{
			get { return GetReference<IRoadway>("Roadway"); }
			set { SetReference("Roadway", value); }
		}
		/// <summary>The work order that made the change.</summary>
		[Column("WORKORDER", RefProperty = "WorkOrderNumber")]
		public IWorkOrder WorkOrder
		{
			get { return GetReference<IWorkOrder>("WorkOrder"); }
			set { SetReference("WorkOrder", value); }
		}
		/// <summary>Split, Merge, Adjust, Reverse, ...</summary>
		public string OperationType { get; set; } = string.Empty;
		/// <summary>When.</summary>
		public DateTime OperationDate { get; set; } = NullDefault.DateTimeDefault;
		/// <summary>When the state it recorded ended.</summary>
		public DateTime ExpireDate { get; set; } = NullDefault.DateTimeDefault;
		/// <summary>ID of the roadway then.</summary>
		public string RoadwayID { get; set; } = string.Empty;
		/// <summary>ID of the roadway merged into it.</summary>
		public string RoadwayIDMerge { get; set; } = string.Empty;
		/// <summary>Start of the stretch, in feet.</summary>
		public double RoadwayFrom { get; set; }
		/// <summary>End of the stretch, in feet.</summary>
		public double RoadwayTo { get; set; }
		/// <summary>Share of the roadway concerned.</summary>
		public double Percentage { get; set; }
		#endregion
	}
	#endregion
}
