namespace Welririx.UI.Web.Applets.SecurityElements
{
	/// <summary>
	/// The rights (access item ids, CORE_ACCESSCONTROL.ACCESSITEM) that the group project screens
	/// check before the user adds a kind of resource usage; they are the rights of the resource
	/// usage menu items of group projects (App_Data/seed.sql, ResourceUsage configuration).
	/// </summary>
	public enum SecurityElement
	{
		/// <summary>Add labor to a group project.</summary>
		WorkGroupProjectLaborEntryAdd = 51101,
		/// <summary>Add job classes to a group project.</summary>
		WorkGroupProjectAllLaborClassAdd = 51102,
		/// <summary>Add materials to a group project.</summary>
		WorkGroupProjectAllMaterialsAdd = 51103,
		/// <summary>Add tools to a group project.</summary>
		WorkGroupProjectAllToolsAdd = 51104,
		/// <summary>Add vehicles to a group project.</summary>
		WorkGroupProjectAllVehicleAdd = 51105,
		/// <summary>Add vehicle types to a group project.</summary>
		WorkGroupProjectAllVehicleTypeAdd = 51106,
		/// <summary>Add fleet equipment to a group project.</summary>
		WorkGroupProjectAllFleetEQPieceAdd = 51107,
		/// <summary>Add fleet equipment types to a group project.</summary>
		WorkGroupProjectAllFleetEQTypeAdd = 51108,
		/// <summary>Add plant equipment to a group project.</summary>
		WorkGroupProjectAllPlantEqPieceAdd = 51109,
		/// <summary>Add plant equipment types to a group project.</summary>
		WorkGroupProjectAllPlantEQTypeAdd = 51110,
		/// <summary>Add contracted services to a group project.</summary>
		WorkGroupProjectAllContractedServicesAdd = 51111,
		/// <summary>Add professional services to a group project.</summary>
		WorkGroupProjectAllProfessionalsAdd = 51112,
		/// <summary>Add extra items to a group project.</summary>
		WorkGroupProjectAllExtraItemsAdd = 51113,
		/// <summary>Add usage groups to a group project.</summary>
		WorkGroupProjectAllUsageGroupAdd = 51115,
		/// <summary>Add schedules to a group project.</summary>
		WorkGroupProjectAllSchedulesAdd = 51116
	}
}
