namespace Welririx.Planning
{
	#region ResourceCategory
	/// <summary>
	/// The kind of resource a plan resource type plans. The plan tables store the single
	/// character of the category ('L', 'V', 'F', 'P'; see <see cref="ResourceCategories"/> and
	/// Welririx.WorkManagement.ResourcePlannerUtils.SingleCharResourceCategory, which works from
	/// the name that ToString gives); the other names are aliases the screens use for the same
	/// category. The order of the members is chosen so that ToString gives the main name
	/// (Labor, Vehicle, FleetEquipment, PlantEquipment) for every alias.
	/// </summary>
	public enum ResourceCategory
	{
		/// <summary>No category.</summary>
		None = 0,
		/// <summary>Alias of <see cref="None"/>.</summary>
		Unknown = 0,
		/// <summary>Labor, planned by job class ('L').</summary>
		Labor = 1,
		/// <summary>Alias of <see cref="Labor"/>.</summary>
		Labour = 1,
		/// <summary>Alias of <see cref="Labor"/>.</summary>
		JobClass = 1,
		/// <summary>Alias of <see cref="Vehicle"/>.</summary>
		VehicleType = 2,
		/// <summary>Vehicles, planned by vehicle type ('V').</summary>
		Vehicle = 2,
		/// <summary>Fleet equipment, planned by fleet equipment type ('F').</summary>
		FleetEquipment = 3,
		/// <summary>Alias of <see cref="FleetEquipment"/>.</summary>
		Fleet = 3,
		/// <summary>Plant equipment, planned by plant equipment type ('P').</summary>
		PlantEquipment = 4,
		/// <summary>Alias of <see cref="PlantEquipment"/>.</summary>
		Plant = 4,
		/// <summary>Alias of <see cref="PlantEquipment"/>.</summary>
		PlantEquipmentType = 4,
		/// <summary>Alias of <see cref="PlantEquipment"/>.</summary>
		Equipment = 4
	}
	#endregion

	#region AssetInspectionSource
	/// <summary>Where the units of a planned inspection come from.</summary>
	public enum AssetInspectionSource
	{
		/// <summary>Entered by the planner.</summary>
		Planned = 0,
		/// <summary>Taken from the inspections of the assets.</summary>
		Inspection = 1
	}
	#endregion
}
