using System;
using System.Data;
using Welririx.Core;
using Welririx.Core.Business;

namespace Welririx.WorkManagement
{
	/// <summary>A global wolog detail page: the members its callers use.</summary>
	public interface IGlobalWOLogDetailPage : IComponent
	{
		/// <summary>The log type of the global wolog detail page.</summary>
		IComponentCode LogType { get; set; }
	}
}
