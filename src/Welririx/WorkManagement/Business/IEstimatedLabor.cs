using System;
using System.Data;
using Welririx.Core;
using Welririx.Core.Business;

namespace Welririx.WorkManagement
{
	/// <summary>An estimated labor line of a planned task (table WORKMANAGEMENT.ESTLABOR).</summary>
	public interface IEstimatedLabor : IComponent
	{
		/// <summary>The estimated hours of the estimated labor.</summary>
		double EstimatedHours { get; set; }
		/// <summary>The quantity required of the estimated labor.</summary>
		int QuantityRequired { get; set; }
	}
}
