using System;
using System.Collections.Generic;
using Welririx.Core;
using Welririx.Core.Business;

namespace Welririx.AssetManagement
{
	#region IInspectionType
	/// <summary>An inspection type of an asset type.</summary>
	public interface IInspectionType : IComponent
	{
	}
	#endregion
}
