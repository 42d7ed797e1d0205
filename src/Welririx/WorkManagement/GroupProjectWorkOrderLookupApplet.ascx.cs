using System;
using System.Collections;
using Welririx.WorkManagement.DataAccess;
using Welririx.WorkManagement.DataContracts;
using Welririx.Core;
using Welririx.Core.Exceptions;
using Welririx.Core.Data;
using Welririx.Core.Logging;
using Welririx.Core.Utils;
using Welririx.Common.GIS;
using Welririx.Common.GIS.DataContracts;
using Welririx.Common.WorkManagement;
using Welririx.Common.WorkManagement.DataContracts;
using Welririx.Util.SystemParameters;
using Welririx.Util.SystemParameters.Service;
using Welririx.Util.SystemParameters.DataContracts;
using Welririx.AddressApplet;
using Welririx.Security.Authorization;
using Welririx.UI.Web;
using Welririx.UI.Web.Controls;
using Welririx.UI.Web.Controls.Data;
using Welririx.Localization;

namespace Welririx.WorkManagement
{
	using Welririx.Logic;
	using Welririx.Logic.Pools;

	public class GroupProjectWorkOrderLookupApplet : WorkOrderLookupApplet
	{
		
		/// <summary>
		/// Returns the first ControlValues key that ends with sName, or an empty string if none
		/// does; keys carry a container prefix, so only the suffix is matched.
		/// </summary>
		private string GetControlName(string sName)
		{
			string p = "";

			IDictionaryEnumerator IDict_Enum = VContext.ControlValues.GetEnumerator();
			if (IDict_Enum != null)
			{
				while ((IDict_Enum.MoveNext()))
				{
					if (IDict_Enum.Key.ToString().EndsWith(sName))
					{
						p = IDict_Enum.Key.ToString();
						break;
					}
				}
			}     
			return p;
		}
		#region Overrided Members

		/// <summary>
		/// InitView
		/// Function initializes the Group Project Work Order Lookup form
		/// </summary>
		/// <returns></returns>
		public override Result InitView()
		{
			// InitView records the current page in state; CleanUpStateSettings clears it again.
			SaveStateValue("CurrentPage", "GroupProjectWorkOrderLookup.ascx");

			// Passes the lookup markup path, so the base view loads this form instead of its own.
			return base.InitView(true, false, PagePath + @"/GroupProject/GroupProjectWorkOrderLookup.ascx");
		}

		/// <summary>
		/// Overwritten to cleanup the extra state settings.
		/// </summary>
		protected override void CleanUpStateSettings()
		{
			// Base cleanup runs first, then the keys this applet adds are cleared.
			base.CleanUpStateSettings();
			ClearStateValue("CurrentPage");
			ClearStateValue(ASSETMON);
			ClearStateValue(ASSETTYPECODE);
			ClearStateValue("NumberOfWorkOrders");
			ClearStateValue("PopupSession");
		}

		/// <summary>
		/// OnSelectWorkOrders
		/// Function returns a listing of the work orders that have been selected on this form.
		/// </summary>
		/// <returns></returns>
		public Result OnSelectWorkOrders()
		{
			Result res = Result.Success;
			string workOrderList = "";

			// The grid state key holds a prefix, so it is found by containing "gdSearch" rather
			// than by exact name.
			GridState GState = (GridState)GetControlValueContaining("gdSearch");

			if(GState.SelectedRows.Count > 0)
			{
				foreach (GridState.GridRow row in GState.SelectedRows)
				{
					// Numbers are joined with ':' separators; e.g. rows 101 and 205 give
					// "101:205:" before the trailing colon is cut.
					workOrderList += row.Cells["WorkOrder.WorkOrderNumber"].Value.ToString() + ":";
				}

				// Safe only because at least one row was appended, so the string is never empty
				// here.
				workOrderList = workOrderList.Substring(0, workOrderList.Length - 1);
				return CloseModalView(true, workOrderList);
			}

			// With no selection the modal stays open and a message box is shown instead of
			// returning an empty list.
			return OpenMessageBox("Select a row from the grid.");

		}

		/// <summary>
		/// Restricts the search to work orders that belong to no group project (key 1).
		/// </summary>
		/// <param name="wheres"></param>
		/// <param name="substitute"></param>
		/// <returns></returns>
		protected override Result PerformSearch(DBOperativeCollection wheres, bool substitute)
		{
			if(wheres == null)
			{
				wheres = new DBOperativeCollection();
			}

			// The extra condition is appended to any caller conditions, so user filters and this
			// filter of work orders in no group project both apply.
			wheres.Add(new IDOperativeByCommonID("WorkManagement", "WorkOrder.GroupProject.GroupProjectKey", ComparisonOperator.EQ, 1));
			return base.PerformSearch(wheres, substitute);
		}


		/// <summary>
		/// ClearForm
		/// Function clears any search fields, and resets the numbers shown in the IndicatingRange search fields.
		/// </summary>
		/// <returns></returns>
		public override Result ClearForm()
		{
			return base.ClearForm();
			
		}

		/// <summary>
		/// QuitSearch
		/// Function just overrided the base function.
		/// </summary>
		/// <returns></returns>
		public override Result QuitSearch()
		{
			Result res = Result.Success;
			res = base.QuitSearch();
			return res;
		}
#endregion Overrided Members
	}
}
