using System;
using System.Collections.Generic;
using Welririx.Core;
using Welririx.Core.Business;

namespace Welririx.Inventory
{
	#region UnitOfMeasure
	/// <summary>A unit parts are stocked or issued in.</summary>
	[Serializable]
	[Table("INVENTORY.UNITOFMEASURE")]
	public class UnitOfMeasure : ComponentCode, IUnitOfMeasure
	{
		#region Properties
		/// <summary>Key of the unit.</summary>
		[Key]
		public int UnitOfMeasureKey { get; set; }
		#endregion
	}
	#endregion
}
