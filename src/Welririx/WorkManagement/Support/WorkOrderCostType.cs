namespace Welririx.WorkManagement
{
	/// <summary>
	/// The kinds of cost lines of a work order whose totals the costs screens recalculate; the
	/// name of each (ToString) is the kind the total calculation takes.
	/// </summary>
	public enum WorkOrderCostType
	{
		/// <summary>Labor costs.</summary>
		Labor,
		/// <summary>Material costs.</summary>
		Material,
		/// <summary>Tool costs.</summary>
		Tool,
		/// <summary>Vehicle costs.</summary>
		Vehicle,
		/// <summary>Fleet equipment costs.</summary>
		FleetEquipment,
		/// <summary>Plant equipment costs.</summary>
		PlantEquipment,
		/// <summary>Contractor costs.</summary>
		Contractor,
		/// <summary>Extra item costs.</summary>
		ExtraItem
	}
}
