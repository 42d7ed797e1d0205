using System;
using System.Collections.Generic;
using Welririx.Core;
using Welririx.Core.Business;

namespace Welririx.AssetManagement
{
	#region IInspectionTypeContractor
	/// <summary>Contracted work an inspection type needs.</summary>
	public interface IInspectionTypeContractor : IComponent
	{
	}
	#endregion
}
