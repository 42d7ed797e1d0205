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
		/// <summary>Key of the kind.</summary>
		int ElementKey { get; set; }
		/// <summary>Code.</summary>
		string Code { get; set; }
		/// <summary>Description.</summary>
		string Description { get; set; }
	}
	#endregion
}
