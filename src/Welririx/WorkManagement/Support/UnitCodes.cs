namespace Welririx.WorkManagement
{
	/// <summary>
	/// The kinds of units (fleet and plant assets) that a unit popup searches
	/// (Welririx.AssetManagement.PopupByUnitTypeApplet, opened from the usage standards grid).
	/// </summary>
	public enum UnitCodes
	{
		/// <summary>Vehicles.</summary>
		Vehicle,
		/// <summary>Fleet equipment.</summary>
		FleetEquipment,
		/// <summary>Plant equipment.</summary>
		Equipment
	}
}
