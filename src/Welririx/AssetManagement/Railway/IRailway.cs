using System;
using System.Collections.Generic;
using Welririx.Core;
using Welririx.Core.Business;
using Welririx.AssetManagement;
using Welririx.Property;

namespace Welririx.AssetManagement.Railway
{
	#region IRailway
	/// <summary>A railway line.</summary>
	public interface IRailway : IComponent, IBaseAsset
	{
	}
	#endregion
}
