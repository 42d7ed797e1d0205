// STAND-INS for the Resources module's pickers that the cost screens open by moniker:
// Welririx.Resources.BudgetNumberPopupApplet, ContractorLookupApplet, EmployeeByJobClassPopupApplet
// and JobClassForEmployeePopupApplet. The real ones are the Resources module's search screens;
// these show the shared lookup view (stubs/StandIns/LookupStandIn.cs) over the budget numbers,
// contractors, employees and job classes in the database, and return what their callers read.
#region Using
using System;
using Welririx.Core;
using Welririx.Core.Data;
using Welririx.StandIns;
using Welririx.UI.Web.Controls;
#endregion

namespace Welririx.Resources
{
	/// <summary>
	/// Budget numbers starting with the caller's text; the GridState's cell 1 is the budget number
	/// (BudgetPopup of the cost screens).
	/// </summary>
	public class BudgetNumberPopupApplet : LookupStandIn
	{
		protected override string Module { get { return "Resources"; } }
		protected override string Component { get { return "BudgetNumber"; } }
		protected override string[] Columns { get { return new[] { "BudgetNumber.BudgetNumberKey", "BudgetNumber.Code", "BudgetNumber.Description" }; } }
		protected override int FilterIndex { get { return 1; } }
	}

	/// <summary>Contractors whose id starts with the caller's text; Select returns the contractor's identity key (int).</summary>
	public class ContractorLookupApplet : LookupStandIn
	{
		protected override string Module { get { return "Resources"; } }
		protected override string Component { get { return "ContactIdentity"; } }
		protected override string[] Columns { get { return new[] { "ContactIdentity.IdentityKey", "ContactIdentity.ContractorId", "ContactIdentity.Name" }; } }
		protected override int FilterIndex { get { return 1; } }

		/// <summary>The callers load the contractor by the key they get.</summary>
		protected override Result Picked(GridState state)
		{
			return CloseModalView(Converter.CastToInt(state.SelectedKey));
		}
	}

	/// <summary>The employees of the job class the caller names; cell 0 is the employee id (SystemPopupClosed).</summary>
	public class EmployeeByJobClassPopupApplet : LookupStandIn
	{
		protected override string Module { get { return "Resources"; } }
		protected override string Component { get { return "Employee"; } }
		protected override string[] Columns { get { return new[] { "Employee.EmployeeID", "Employee.Name", "Employee.JobClass.Code" }; } }

		/// <summary>Opens on the employees whose job class is the code.</summary>
		public override Result InitView(object jobClass)
		{
			DBOperativeCollection wheres = new DBOperativeCollection();
			wheres.Add(new IDOperativeByCommonID(Module, "Employee.JobClass.Code", ComparisonOperator.Equal, Convert.ToString(jobClass).Trim()));
			return OpenLookup(null, wheres);
		}
	}

	/// <summary>
	/// The job classes of the employee the caller names (by id, or by key from a usage grid's
	/// editor key); the SelectedKey and cell 0 are the job class code.
	/// </summary>
	public class JobClassForEmployeePopupApplet : LookupStandIn
	{
		protected override string Module { get { return "Resources"; } }
		protected override string Component { get { return "JobClass"; } }
		protected override string[] Columns { get { return new[] { "JobClass.Code", "JobClass.Description", "JobClass.HourlyRate" }; } }

		/// <summary>Opens on the job class of the employee.</summary>
		public override Result InitView(object employee)
		{
			string text = Convert.ToString(employee).Trim();
			IEmployee found = (IEmployee)NewComponent("Welririx.Resources.Employee");
			found.EmployeeID = text;
			Result result = found.LoadByID();
			int key;
			if (result.IsNoDataFound && Int32.TryParse(text, out key))
			{
				found.EmployeeKey = key;
				result = found.LoadByKey();
			}
			if (!result.IsSuccess)
			{
				return result;
			}
			DBOperativeCollection wheres = new DBOperativeCollection();
			wheres.Add(new IDOperativeByCommonID(Module, "JobClass.Code", ComparisonOperator.Equal, result.IsNoDataFound ? "" : found.JobClass.Code));
			return OpenLookup(null, wheres);
		}
	}
}
