using System;
using System.Collections.Generic;
using Welririx.Core;
using Welririx.Core.Business;

namespace Welririx.Resources
{
	#region ICrewType
	/// <summary>A kind of crew charged at one rate.</summary>
	public interface ICrewType : IComponent
	{
		/// <summary>Key of the crew type.</summary>
		int CrewTypeKey { get; set; }
		/// <summary>Code of the crew type.</summary>
		string Code { get; set; }
		/// <summary>Description.</summary>
		string Description { get; set; }
		/// <summary>Hourly rate.</summary>
		decimal Rate { get; set; }
	}
	#endregion
}
