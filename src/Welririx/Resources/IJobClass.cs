using System;
using System.Collections.Generic;
using Welririx.Core;
using Welririx.Core.Business;

namespace Welririx.Resources
{
	#region IJobClass
	/// <summary>A job class: the kind of labor an hour is charged as.</summary>
	public interface IJobClass : IComponent
	{
		/// <summary>Code of the job class.</summary>
		string Code { get; set; }
		/// <summary>Hourly rate.</summary>
		decimal HourlyRate { get; set; }
		/// <summary>Benefit rate added per hour (times the pay type's benefit multiplier).</summary>
		decimal BenefitRate { get; set; }
	}
	#endregion
}
