using System;
using Welririx.Core.Business;

namespace Welririx.Planning
{
	#region IPlanBase
	/// <summary>What every plan has: its key and its date range.</summary>
	public interface IPlanBase : IComponent
	{
		/// <summary>Key of the plan.</summary>
		int PlanKey { get; set; }
		/// <summary>First day of the plan.</summary>
		DateTime FromDate { get; set; }
		/// <summary>Last day of the plan.</summary>
		DateTime ToDate { get; set; }
	}
	#endregion

	#region IPlanInspectionTypeBase
	/// <summary>What a planned inspection type has besides its asset type: the inspection type.</summary>
	public interface IPlanInspectionTypeBase : IComponent
	{
		/// <summary>Key of the inspection type planned.</summary>
		int InspectionTypeKey { get; set; }
	}
	#endregion

	#region ResourceCategories
	/// <summary>
	/// Converts a <see cref="ResourceCategory"/> to and from the single character that the plan
	/// tables keep in their CATEGORY column (the characters that
	/// Welririx.WorkManagement.ResourcePlannerUtils.SingleCharResourceCategory gives).
	/// </summary>
	public static class ResourceCategories
	{
		/// <summary>Labor -> "L", Vehicle -> "V", FleetEquipment -> "F", PlantEquipment -> "P", None -> "".</summary>
		public static string ToCode(ResourceCategory category)
		{
			switch (category)
			{
				case ResourceCategory.Labor: return "L";
				case ResourceCategory.Vehicle: return "V";
				case ResourceCategory.FleetEquipment: return "F";
				case ResourceCategory.PlantEquipment: return "P";
				default: return string.Empty;
			}
		}

		/// <summary>"L" -> Labor, "V" -> Vehicle, "F" -> FleetEquipment, "P" -> PlantEquipment (any case); anything else -> None.</summary>
		public static ResourceCategory FromCode(string code)
		{
			switch ((code ?? string.Empty).Trim().ToUpperInvariant())
			{
				case "L": return ResourceCategory.Labor;
				case "V": return ResourceCategory.Vehicle;
				case "F": return ResourceCategory.FleetEquipment;
				case "P": return ResourceCategory.PlantEquipment;
				default: return ResourceCategory.None;
			}
		}
	}
	#endregion
}
