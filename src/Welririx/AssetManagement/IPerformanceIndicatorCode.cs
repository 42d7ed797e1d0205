using System;
using System.Collections.Generic;
using Welririx.Core;
using Welririx.Core.Business;

namespace Welririx.AssetManagement
{
	#region IPerformanceIndicatorCode
	/// <summary>A performance indicator code.</summary>
	public interface IPerformanceIndicatorCode : IComponent, IComponentCode
	{
	}
	#endregion
}
