using System;
using System.Data;
using Welririx.Core;
using Welririx.Core.Business;

namespace Welririx.WorkManagement
{
	/// <summary>A work application: the members its callers use.</summary>
	public interface IWorkApplication : IComponent
	{
		/// <summary>The use application of the work application.</summary>
		Welririx.CDR.Use.IUseApplication UseApplication { get; set; }
		/// <summary>The work order of the work application.</summary>
		IWorkOrder WorkOrder { get; set; }
	}
}
