using System;
using System.Collections.Generic;
using Welririx.Core;
using Welririx.Core.Business;

namespace Welririx.Resources
{
	#region IExtraItem
	/// <summary>An extra item charged by quantity.</summary>
	public interface IExtraItem : IComponent
	{
		/// <summary>Code of the item.</summary>
		string Code { get; set; }
		/// <summary>Description.</summary>
		string Description { get; set; }
		/// <summary>Rate per unit.</summary>
		decimal Rate { get; set; }
	}
	#endregion
}
