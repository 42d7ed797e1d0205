using System;
using System.Collections.Generic;
using Welririx.Core;
using Welririx.Core.Business;

namespace Welririx.AssetManagement
{
	#region IInspectionTypeLabor
	/// <summary>Labor an inspection type needs: hours of a job class.</summary>
	public interface IInspectionTypeLabor : IComponent
	{
	}
	#endregion
}
