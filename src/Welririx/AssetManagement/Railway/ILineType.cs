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
		/// <summary>Key of the kind.</summary>
		int LineTypeKey { get; set; }
		/// <summary>Code.</summary>
		string Code { get; set; }
		/// <summary>Description.</summary>
		string Description { get; set; }
	}
	#endregion
}
