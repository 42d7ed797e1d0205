using System;
using System.Collections.Generic;
using Welririx.Core;
using Welririx.Core.Business;

namespace Welririx.AssetManagement.Roadway
{
	#region IMarkingType
	/// <summary>A kind of roadway marking.</summary>
	public interface IMarkingType : IComponent
	{
		/// <summary>Key of the kind.</summary>
		int MarkingKey { get; set; }
		/// <summary>Code.</summary>
		string Code { get; set; }
	}
	#endregion
}
