using System;
using System.Data;
using Welririx.Core;
using Welririx.Core.Business;

namespace Welririx.WorkManagement
{
	/// <summary>One line of a task's standard resources: a contractor type needed by a task (table WORKMANAGEMENT.TASKCONT).</summary>
	public interface ITaskContractor : IComponent
	{
		/// <summary>The contractor type of the task contractor.</summary>
		Welririx.Resources.IContractorType ContractorType { get; set; }
		/// <summary>The rate of the task contractor.</summary>
		decimal Rate { get; set; }
		/// <summary>The standard usage hours of the task contractor.</summary>
		double StandardUsageHours { get; set; }
		/// <summary>The task of the task contractor.</summary>
		ITaskDefinition Task { get; set; }
	}
}
