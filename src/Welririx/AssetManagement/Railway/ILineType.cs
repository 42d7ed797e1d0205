using System;
using System.Collections.Generic;
using Welririx.Core;
using Welririx.Core.Business;

namespace Welririx.AssetManagement.Railway
{
	#region ILineType
	/// <summary>A kind of railway line.</summary>
	public interface ILineType : IComponent
	{
	}
	#endregion
}
