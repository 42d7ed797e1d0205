using System;
using System.Collections.Generic;
using Welririx.Core;
using Welririx.Core.Business;
using Welririx.WorkManagement;

namespace Welririx.AssetManagement.Roadway
{
	#region IRoadwayHistory
	/// <summary>One change to a roadway made by a work order (split, merge, length adjusted, reversed).</summary>
	public interface IRoadwayHistory : IComponent
	{
		/// <summary>The roadway.</summary>
		IRoadway Roadway { get; set; }
		/// <summary>Split, Merge, Adjust, Reverse, ...</summary>
		string OperationType { get; set; }
		/// <summary>When.</summary>
		DateTime OperationDate { get; set; }
		/// <summary>When the state it recorded ended.</summary>
		DateTime ExpireDate { get; set; }
		/// <summary>ID of the roadway then.</summary>
		string RoadwayID { get; set; }
		/// <summary>ID of the roadway merged into it.</summary>
		string RoadwayIDMerge { get; set; }
		/// <summary>Start of the stretch, in feet.</summary>
		double RoadwayFrom { get; set; }
		/// <summary>End of the stretch, in feet.</summary>
		double RoadwayTo { get; set; }
		/// <summary>Share of the roadway concerned.</summary>
		double Percentage { get; set; }
	}
	#endregion
}
