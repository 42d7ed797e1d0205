// STAND-INS for the CDR module's use application screens that the work order viewer opens by
// moniker: Welririx.CDR.Use.UseApplicationsPopupApplet (pick use applications to link) and
// UseApplet (create a use application for the work order). The real ones are the CDR module's
// own. The picker shows the shared lookup view (stubs/StandIns/LookupStandIn.cs) over the use
// applications in the database; the create screen is the shared form (stubs/StandIns/Form.ascx):
// its Save adds the use application and links it to the work order.
#region Using
using System;
using Welririx.Core;
using Welririx.StandIns;
using Welririx.WorkManagement;
#endregion

namespace Welririx.CDR.Use
{
	/// <summary>Use applications, several at once; each row's UseApplication.UseApplicationKey cell names one.</summary>
	public class UseApplicationsPopupApplet : LookupStandIn
	{
		protected override string Module { get { return "CDR.Use"; } }
		protected override string Component { get { return "UseApplication"; } }
		protected override string[] Columns { get { return new[] { "UseApplication.UseApplicationKey", "UseApplication.ApplicationNumber", "UseApplication.Description" }; } }
		protected override int FilterIndex { get { return 1; } }
		protected override bool MultiSelect { get { return true; } }

		/// <summary>Opens on every use application (the flags are the real screen's modes).</summary>
		public Result InitView(bool modal, bool single, bool multiSelect)
		{
			return OpenLookup(null, null);
		}
	}

	/// <summary>A new use application (number, description) linked to the work order; the caller reloads the work order.</summary>
	public class UseApplet : FormStandIn
	{
		/// <summary>The form's fields.</summary>
		protected override string[] Fields { get { return new[] { "Application Number", "Description" }; } }

		/// <summary>Opens the form for the work order (the flag is the real screen's mode).</summary>
		public Result InitView(bool modal, int workOrderNumber)
		{
			SaveStateValue("UseWorkOrder", workOrderNumber);
			return OpenForm("Create use application for work order " + workOrderNumber, "", "");
		}

		/// <summary>Adds the use application and its link to the work order.</summary>
		protected override Result Saved(string[] values)
		{
			if (values[0].Length == 0)
			{
				return OpenMessageBox("Enter the application number.");
			}
			IUseApplication use = (IUseApplication)NewComponent("Welririx.CDR.Use.UseApplication");
			use.ApplicationNumber = values[0];
			use.Description = values[1];
			Result result = use.Add();
			if (result.IsSuccess)
			{
				IWorkApplication link = (IWorkApplication)NewComponent("Welririx.WorkManagement.WorkApplication");
				link.UseApplication.UseApplicationKey = use.UseApplicationKey;
				link.WorkOrder.WorkOrderNumber = GetStateValue<int>("UseWorkOrder");
				result += link.Add();
			}
			return result.IsSuccess ? CloseModalView(use.UseApplicationKey) : OpenErrorBox(result);
		}
	}
}
