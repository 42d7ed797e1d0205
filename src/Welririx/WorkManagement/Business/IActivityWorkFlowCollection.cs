using System;
using System.Data;
using Welririx.Core;
using Welririx.Core.Business;

namespace Welririx.WorkManagement
{
	/// <summary>The ActivityWorkFlow items, filtered by the properties below.</summary>
	public interface IActivityWorkFlowCollection : IComponentCollection
	{
		/// <summary>The milestone of the activity work flow collection.</summary>
		int Milestone { get; set; }
		/// <summary>The work flow item of the activity work flow collection.</summary>
		string WorkFlowItem { get; set; }
		/// <summary>The item at a position.</summary>
		IActivityWorkFlow this[int index] { get; }
	}
}
