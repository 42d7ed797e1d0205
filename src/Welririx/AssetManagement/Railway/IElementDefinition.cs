using System;
using System.Collections.Generic;
using Welririx.Core;
using Welririx.Core.Business;

namespace Welririx.AssetManagement.Railway
{
	#region IElementDefinition
	/// <summary>A kind of railway element.</summary>
	public interface IElementDefinition : IComponent
	{
	}
	#endregion
}
