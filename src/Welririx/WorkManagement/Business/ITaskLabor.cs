using System;
using System.Data;
using Welririx.Core;
using Welririx.Core.Business;

namespace Welririx.WorkManagement
{
	/// <summary>One line of a task's standard resources: a job class needed by a task (table WORKMANAGEMENT.TASKLABR).</summary>
	public interface ITaskLabor : IComponent
	{
		/// <summary>The crew type of the task labor.</summary>
		Welririx.Resources.ICrewType CrewType { get; set; }
		/// <summary>The job classification of the task labor.</summary>
		Welririx.Resources.IJobClass JobClassification { get; set; }
		/// <summary>The required quantity of the task labor.</summary>
		double RequiredQuantity { get; set; }
		/// <summary>The standard completion hours of the task labor.</summary>
		double StandardCompletionHours { get; set; }
		/// <summary>The task of the task labor.</summary>
		ITaskDefinition Task { get; set; }
		/// <summary>The task labor key of the task labor.</summary>
		int TaskLaborKey { get; set; }
	}
}
