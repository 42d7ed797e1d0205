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
		/// <summary>Copies the values of another component; its key too when <paramref name="copyKey"/>.</summary>
		Result CopyFrom(object source, bool copyKey);
		/// <summary>As CopyFrom(source, copyKey); with <paramref name="copyCollections"/> also the items of the child collections, as new items.</summary>
		Result CopyFrom(object source, bool copyKey, bool copyCollections);
	}
}
