using System;
using System.Collections.Generic;
using Welririx.Core;
using Welririx.Core.Business;
using Welririx.Resources;

namespace Welririx.AssetManagement.Fleet
{
	#region VehicleType
	/// <summary>A vehicle type: the rate a unit of it is charged at.</summary>
	[Serializable]
	[Table("ASSETMANAGEMENT_FLEET.FLEETVEHICLETYPE")]
	public class VehicleType : Component, IVehicleType
	{
		#region Properties
		/// <summary>Key of the type.</summary>
		[Key]
		public int VehicleTypeKey { get; set; }
		/// <summary>Code of the type.</summary>
		[ID]
		public string Code { get; set; } = string.Empty;
		/// <summary>Description.</summary>
		public string Description { get; set; } = string.Empty;
		/// <summary>Rate per unit of usage.</summary>
		public decimal Rate { get; set; }
		/// <summary>Unit the usage is counted in.</summary>
		[Column("UNITOFWORK", RefProperty = "Code")]
		public IUnitOfWork UnitOfWork
		{
			get { return GetReference<IUnitOfWork>("UnitOfWork"); }
			set { SetReference("UnitOfWork", value); }
		}
		#endregion

		#region Conversion
		/// <summary>The type's code, where callers use the unit type as a string.</summary>
		public static implicit operator string(VehicleType type)
		{
			return type == null ? null : type.Code;
		}

		/// <summary>The type's code.</summary>
		public override string ToString()
		{
			return Code;
		}
		#endregion
	}
	#endregion
}
