using System;
using System.Collections.Generic;
using Welririx.Core;
using Welririx.Core.Business;

namespace Welririx.AssetManagement.Roadway
{
	#region IElementType
	/// <summary>A kind of roadway element (pavement, shoulder, ...).</summary>
	public interface IElementType : IComponent
	{
		/// <summary>Key of the kind.</summary>
		int ElementKey { get; set; }
		/// <summary>Code.</summary>
		string Code { get; set; }
	}
	#endregion
}
