using System;
using System.Data;
using Welririx.Core;
using Welririx.Core.Business;

namespace Welririx.WorkManagement
{
	/// <summary>The ActivityConstraint items, filtered by the properties below.</summary>
	public interface IActivityConstraintCollection : IComponentCollection
	{
		/// <summary>The activity of the activity constraint collection.</summary>
		int Activity { get; set; }
		/// <summary>The work flow item of the activity constraint collection.</summary>
		string WorkFlowItem { get; set; }
		/// <summary>The item at a position.</summary>
		IActivityConstraint this[int index] { get; }
	}
}
