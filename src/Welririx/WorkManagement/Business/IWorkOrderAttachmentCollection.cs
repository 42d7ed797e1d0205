using System;
using System.Data;
using Welririx.Core;
using Welririx.Core.Business;

namespace Welririx.WorkManagement
{
	/// <summary>The attachments of a work order.</summary>
	public interface IWorkOrderAttachmentCollection : IComponentCollection
	{
	}
}
