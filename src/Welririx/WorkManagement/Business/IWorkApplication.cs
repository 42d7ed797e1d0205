using System;
using System.Data;
using Welririx.Core;
using Welririx.Core.Business;

namespace Welririx.WorkManagement
{
	/// <summary>A use application recorded on a work order (table WORKMANAGEMENT.WORKAPP).</summary>
	public interface IWorkApplication : IComponent
	{
		/// <summary>The use application of the work application.</summary>
		Welririx.CDR.Use.IUseApplication UseApplication { get; set; }
		/// <summary>The work order of the work application.</summary>
		IWorkOrder WorkOrder { get; set; }
		/// <summary>Copies the values of another component; its key too when <paramref name="copyKey"/>.</summary>
		Result CopyFrom(object source, bool copyKey);
		/// <summary>As CopyFrom(source, copyKey); with <paramref name="copyCollections"/> also the items of the child collections, as new items.</summary>
		Result CopyFrom(object source, bool copyKey, bool copyCollections);
	}
}
