using System;
using System.Data;
using Welririx.Core;
using Welririx.Core.Business;

namespace Welririx.WorkManagement
{
	/// <summary>A detail page shown on work order log entries (of a log type when given) (table WORKMANAGEMENT.GLOBALWOLOGDETAILPAGE).</summary>
	public interface IGlobalWOLogDetailPage : IComponent
	{
		/// <summary>The log type of the global wolog detail page.</summary>
		IComponentCode LogType { get; set; }
	}
}
