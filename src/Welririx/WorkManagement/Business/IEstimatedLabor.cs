using System;
using System.Data;
using Welririx.Core;
using Welririx.Core.Business;

namespace Welririx.WorkManagement
{
	/// <summary>A estimated labor: the members its callers use.</summary>
	public interface IEstimatedLabor : IComponent
	{
		/// <summary>The estimated hours of the estimated labor.</summary>
		double EstimatedHours { get; set; }
		/// <summary>The quantity required of the estimated labor.</summary>
		int QuantityRequired { get; set; }
	}
}
