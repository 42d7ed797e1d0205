using System;
using System.Collections.Generic;
using Welririx.Core;
using Welririx.Core.Business;

namespace Welririx.AssetManagement
{
	#region IInspectionTypeExtraItem
	/// <summary>Extra items an inspection type needs.</summary>
	public interface IInspectionTypeExtraItem : IComponent
	{
	}
	#endregion
}
