using System;
using System.Collections.Generic;
using Welririx.Core;
using Welririx.Core.Business;

namespace Welririx.Resources
{
	#region ITool
	/// <summary>A tool charged by use.</summary>
	public interface ITool : IComponent
	{
		/// <summary>Code of the tool.</summary>
		string Code { get; set; }
		/// <summary>Rate per unit of use.</summary>
		decimal Rate { get; set; }
	}
	#endregion
}
