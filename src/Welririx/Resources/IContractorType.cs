using System;
using System.Collections.Generic;
using Welririx.Core;
using Welririx.Core.Business;

namespace Welririx.Resources
{
	#region IContractorType
	/// <summary>A kind of contracted service.</summary>
	public interface IContractorType : IComponent
	{
	}
	#endregion
}
