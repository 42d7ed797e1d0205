using System;
using System.Data;
using Welririx.Core;
using Welririx.Core.Business;

namespace Welririx.WorkManagement
{
	/// <summary>The StatusCheck items, filtered by the properties below.</summary>
	public interface IStatusCheckCollection : IComponentCollection
	{
		/// <summary>The milestone of the status check collection.</summary>
		int Milestone { get; set; }
	}
}
