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
		/// <summary>Copies the values of another component; its key too when <paramref name="copyKey"/>.</summary>
		Result CopyFrom(object source, bool copyKey);
		/// <summary>As CopyFrom(source, copyKey); with <paramref name="copyCollections"/> also the items of the child collections, as new items.</summary>
		Result CopyFrom(object source, bool copyKey, bool copyCollections);
	}
}
