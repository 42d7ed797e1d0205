using System;
using System.Collections.Generic;
using Welririx.Core;
using Welririx.Core.Business;

namespace Welririx.Resources
{
	#region UnitOfWork
	/// <summary>A unit work or usage is counted in (hours, miles, each, ...).</summary>
	[Serializable]
	[Table("RESOURCES.UNITOFWORK")]
	public class UnitOfWork : ComponentCode, IUnitOfWork
	{
		#region Properties
		/// <summary>Key of the unit.</summary>
		[Key]
		public int UnitOfWorkKey { get; set; }
		#endregion
	}
	#endregion
}
