using System;
using System.Data;
using Welririx.Core;
using Welririx.Core.Business;

namespace Welririx.WorkManagement
{
	/// <summary>A work order attachment: the members its callers use.</summary>
	public interface IWorkOrderAttachment : IComponent
	{
		/// <summary>The key.</summary>
		int AttachmentKey { get; set; }
		/// <summary>The work order.</summary>
		IWorkOrder WorkOrder { get; set; }
		/// <summary>The file or link.</summary>
		string FileName { get; set; }
		/// <summary>The description.</summary>
		string Description { get; set; }
	}
}
