using System;
using System.Data;
using Welririx.Core;
using Welririx.Core.Business;

namespace Welririx.WorkManagement
{
	/// <summary>A document attached to a work order (table WORKMANAGEMENT.ATTCHMTHIST).</summary>
	public interface IWorkOrderAttachment : IComponent
	{
	}
}
