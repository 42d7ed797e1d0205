using System;
using Welririx.Core;
using Welririx.Core.Business;

namespace Welririx.CRM
{
	#region ServiceRequestCost
	/// <summary>
	/// A cost charged to a service request (tables CRM.ICST*, read by the service request cost
	/// viewer's SQL: SERVNO, TOTCOST, CHRGDTTM, CHRGDTTMTO). One class for each cost table.
	/// </summary>
	[Serializable]
	public abstract class ServiceRequestCost : Component
	{
		#region Properties
		/// <summary>Key of the cost.</summary>
		[Key, Column("COSTKEY")]
		public int CostKey { get; set; }
		/// <summary>The service request charged.</summary>
		[Column("SERVNO")]
		public int ServiceRequestNumber { get; set; }
		/// <summary>The total cost.</summary>
		[Column("TOTCOST")]
		public decimal TotalCost { get; set; }
		/// <summary>When it was charged.</summary>
		[Column("CHRGDTTM")]
		public DateTime ChargeDateTime { get; set; } = NullDefault.DateTimeDefault;
		/// <summary>When the charge ended.</summary>
		[Column("CHRGDTTMTO")]
		public DateTime ChargeDateTimeEnd { get; set; } = NullDefault.DateTimeDefault;
		#endregion
	}

	/// <summary>A contractor cost of a service request.</summary>
	[Serializable]
	[Table("CRM.ICSTCONT")]
	public class ServiceRequestContractorCost : ServiceRequestCost { }

	/// <summary>A labor cost of a service request.</summary>
	[Serializable]
	[Table("CRM.ICSTLABR")]
	public class ServiceRequestLaborCost : ServiceRequestCost { }

	/// <summary>A material cost of a service request.</summary>
	[Serializable]
	[Table("CRM.ICSTPART")]
	public class ServiceRequestMaterialCost : ServiceRequestCost { }

	/// <summary>A tool cost of a service request.</summary>
	[Serializable]
	[Table("CRM.ICSTTOOL")]
	public class ServiceRequestToolCost : ServiceRequestCost { }

	/// <summary>A vehicle cost of a service request.</summary>
	[Serializable]
	[Table("CRM.ICSTVEH")]
	public class ServiceRequestVehicleCost : ServiceRequestCost { }

	/// <summary>An extra item cost of a service request.</summary>
	[Serializable]
	[Table("CRM.ICSTXTRA")]
	public class ServiceRequestExtraItemCost : ServiceRequestCost { }

	/// <summary>A plant equipment cost of a service request.</summary>
	[Serializable]
	[Table("CRM.ICSTPEQ")]
	public class ServiceRequestPlantEquipmentCost : ServiceRequestCost { }

	/// <summary>A fleet equipment cost of a service request.</summary>
	[Serializable]
	[Table("CRM.ICSTFEQ")]
	public class ServiceRequestFleetEquipmentCost : ServiceRequestCost { }
	#endregion
}
