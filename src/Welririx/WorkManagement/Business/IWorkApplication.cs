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
	}
}
