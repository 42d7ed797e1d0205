using System;
using System.Collections.Generic;
using Welririx.Core;
using Welririx.Core.Business;

namespace Welririx.AssetManagement
{
	#region IInspectionTypeTool
	/// <summary>Tools an inspection type needs.</summary>
	public interface IInspectionTypeTool : IComponent
	{
	}
	#endregion
}
