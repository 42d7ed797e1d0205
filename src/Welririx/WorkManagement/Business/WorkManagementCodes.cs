using System;
using Welririx.Core.Business;

namespace Welririx.WorkManagement
{
	// The code tables that work orders, logs, activities and spot inspections name. Each is a
	// code and a description; the components that use one store its code (not a key), so that
	// setting wo.Priority.Code is enough to save the choice.

	/// <summary>Work order priority codes (table WORKMANAGEMENT.WOPRIORITY).</summary>
	[Serializable]
	public class WOPriority : ComponentCode
	{
		/// <summary>The key.</summary>
		[Key] public int WOPriorityKey { get; set; }
	}

	/// <summary>Work order problem codes (table WORKMANAGEMENT.WOPROBLEM).</summary>
	[Serializable]
	public class WOProblem : ComponentCode
	{
		/// <summary>The key.</summary>
		[Key] public int WOProblemKey { get; set; }
	}

	/// <summary>Maintenance type codes (table WORKMANAGEMENT.WOMAINTENANCETYPE).</summary>
	[Serializable]
	public class WOMaintenanceType : ComponentCode
	{
		/// <summary>The key.</summary>
		[Key] public int WOMaintenanceTypeKey { get; set; }
	}

	/// <summary>Responsibility codes (table WORKMANAGEMENT.WORESPONSIBILITY).</summary>
	[Serializable]
	public class WOResponsibility : ComponentCode
	{
		/// <summary>The key.</summary>
		[Key] public int WOResponsibilityKey { get; set; }
	}

	/// <summary>Project codes (table WORKMANAGEMENT.WOPROJECT).</summary>
	[Serializable]
	public class WOProject : ComponentCode
	{
		/// <summary>The key.</summary>
		[Key] public int WOProjectKey { get; set; }
	}

	/// <summary>Authorization source codes (table WORKMANAGEMENT.WOAUTHORIZATIONSOURCE).</summary>
	[Serializable]
	public class WOAuthorizationSource : ComponentCode
	{
		/// <summary>The key.</summary>
		[Key] public int WOAuthorizationSourceKey { get; set; }
	}

	/// <summary>Condition codes recorded at completion (table WORKMANAGEMENT.WOCONDITION).</summary>
	[Serializable]
	public class WOCondition : ComponentCode
	{
		/// <summary>The key.</summary>
		[Key] public int WOConditionKey { get; set; }
	}

	/// <summary>Result codes recorded at completion (table WORKMANAGEMENT.WORESULT).</summary>
	[Serializable]
	public class WOResult : ComponentCode
	{
		/// <summary>The key.</summary>
		[Key] public int WOResultKey { get; set; }
	}

	/// <summary>Units of measure (table WORKMANAGEMENT.UNITOFMEASURE).</summary>
	[Serializable]
	public class UnitOfMeasure : ComponentCode
	{
		/// <summary>The key.</summary>
		[Key] public int UnitOfMeasureKey { get; set; }
	}

	/// <summary>Work order log entry types (table WORKMANAGEMENT.WOLOGTYPE).</summary>
	[Serializable]
	public class WOLogType : ComponentCode
	{
		/// <summary>The key.</summary>
		[Key] public int WOLogTypeKey { get; set; }
	}

	/// <summary>Contract type codes of estimated contractors (table WORKMANAGEMENT.CONTRACTTYPE).</summary>
	[Serializable]
	public class ContractType : ComponentCode
	{
		/// <summary>The key.</summary>
		[Key] public int ContractTypeKey { get; set; }
	}

	/// <summary>Safety message codes (table WORKMANAGEMENT.SAFETYMESSAGE).</summary>
	[Serializable]
	public class SafetyMessage : ComponentCode
	{
		/// <summary>The key.</summary>
		[Key] public int SafetyMessageKey { get; set; }
		/// <summary>The date from which the message is no longer shown (empty: never).</summary>
		public DateTime ExpireDate { get; set; }
	}

	/// <summary>The kinds of application an activity detail type belongs to (table WORKMANAGEMENT.DETAILAPPLICATIONTYPE).</summary>
	[Serializable]
	public class DetailApplicationType : ComponentCode
	{
		/// <summary>The key.</summary>
		[Key] public int DetailApplicationTypeKey { get; set; }
	}
}
