/*
 * Shows a modal list of the formulas, held as event handlers, attached to a named event of an
 * owner component, and returns the user's selection to the opener. The InitView overloads open the
 * window and save the owner, event and selected key in state; two of them also save grid access
 * IDs. InitialLoad reads these values to fill the page's selection grid with display names keyed
 * by handler key. Editing and coding formulas go to a code-event child applet, whose close calls
 * RefreshGrid to rebuild the rows. Deletion is refused while a milestone still uses the formula as
 * its progression formula.
 */
using System;

using Welririx.Core;
using Welririx.Core.Business;
using Welririx.Core.Data;
using Welririx.UI.Web;
using Welririx.UI.Web.Controls;
using Welririx.UI.Web.Events;

namespace Welririx.WorkManagement
{
	public class ConditionFormulaPopupApplet : ChildVisualApplet
	{
		public ConditionFormulaPopupApplet() : base()
		{
		}

		protected override string PageUrl
		{
			get { return PagePath + "/ConditionFormulaPopup.aspx";}
		}

		protected override Result RetrieveStateSettings()
		{
			Result result = base.RetrieveStateSettings();

			return result;
		}

		protected override void SaveStateSettings(bool final)
		{
			base.SaveStateSettings(final);
		}

		protected override void CleanUpStateSettings()
		{
			base.CleanUpStateSettings();
			// Clears every key that the InitView overloads and InitialLoad use, including the
			// optional access IDs.
			ClearStateValue("owner");
			ClearStateValue("event");
			ClearStateValue("selIdent");
			ClearStateValue("AddAccess");
			ClearStateValue("UpdAccess");
			ClearStateValue("DelAccess");
		}

		protected override Result SetDefaultValues()
		{
			Result result = Result.Success;
			result = base.SetDefaultValues();
			return result;
		}

		public Result InitView(string owner, string evtName)
		{
			// Passes -1 as the selected key because no formula is preselected. The access values
			// are not saved on this path, so the grid keeps its own access settings.
			return InitView(false, owner, evtName, -1, "");
		}

		/// <summary>
		/// Opens with the caller's title instead of the localized one; access IDs are left unsaved.
		/// </summary>
		public Result InitView(string owner, string evtName, string sPopupTitle)
		{
			return InitView(true, owner, evtName, -1, sPopupTitle);
		}

		public Result InitView(string owner, string evtName, string sPopupTitle, int nAddAccess, int nUpdAccess, int nDelAccess)
		{
			Result result = Result.Success;
			// Access IDs are saved before delegating, because the five-parameter overload does not
			// save them.
			SaveStateValue("AddAccess", nAddAccess);
			SaveStateValue("UpdAccess", nUpdAccess);
			SaveStateValue("DelAccess", nDelAccess);
			result = InitView(true, owner, evtName, -1, sPopupTitle);
			return result;
		}

		/// <summary>
		/// Initializes the dialog view with the parameters.
		/// </summary>
		/// <param name="owner">For bo.GetCalculation</param>
		/// <param name="evtName">For bo.GetCalculation</param>
		/// <param name="selectedIdent">Currently selected formula key</param>
		/// <param name="sPopupTitle">The title string to use on the popup</param>
		/// <returns>Success or NotSuccess</returns>
		public Result InitView(bool bUseTitle, string owner, string evtName, Int32 selectedIdent, string sPopupTitle)
		{
			Result result = Result.Success;

			if (bUseTitle)
			{
				result = OpenModalWindow(PageUrl, 600, 286, sPopupTitle);
			}
			else
			{
				string sViewTitle = "Formula Popup";
				result = LoadLocalString(ref sViewTitle, "FormulaPopup");
				// If the localized title lookup fails or finds nothing, a StringNotFound message
				// naming the fallback title is shown. The window still opens with whatever title
				// text remains.
				if ((!result.IsSuccess) || (result.IsNoDataFound))
				{
					string sErrorMsg = "International String Not Found (52)";
					result = LoadLocalString(ref sErrorMsg, "StringNotFound", sViewTitle);
					OpenMessageBox(sErrorMsg);
				}
				result = OpenModalWindow(PageUrl, 600, 286, sViewTitle);
			}

			// Owner, event and selected key are saved after the window is opened. They are read
			// back by InitialLoad, RefreshGrid and the edit and delete handlers.
			SaveStateValue("owner", owner);
			SaveStateValue("event", evtName);
			SaveStateValue("selIdent", selectedIdent);

			return result;
		}

		/// <summary>
		/// Same as the five-parameter overload but also saves the three access IDs. OnFormularPopup
		/// in AddAffectedIndexesApplet passes eight values matching this signature.
		/// </summary>
		public Result InitView(bool bUseTitle, string owner, string evtName, Int32 selectedIdent, string sPopupTitle, Int32 nAddAccess, Int32 nUpdAccess, Int32 nDelAccess)
		{
			Result result = Result.Success;

			if (bUseTitle)
			{
				result = OpenModalWindow(PageUrl, 600, 286, sPopupTitle);
			}
			else
			{
				string sViewTitle = "Formula Popup";
				result = LoadLocalString(ref sViewTitle, "FormulaPopup");
				if ((!result.IsSuccess) || (result.IsNoDataFound))
				{
					string sErrorMsg = "International String Not Found (53)";
					result = LoadLocalString(ref sErrorMsg, "StringNotFound", sViewTitle);
					OpenMessageBox(sErrorMsg);
				}
				result = OpenModalWindow(PageUrl, 600, 286, sViewTitle);
			}

			SaveStateValue("owner", owner);
			SaveStateValue("event", evtName);
			SaveStateValue("selIdent", selectedIdent);
			SaveStateValue("AddAccess", nAddAccess);
			SaveStateValue("UpdAccess", nUpdAccess);
			SaveStateValue("DelAccess", nDelAccess);

			return result;
		}

		protected override Result InitialLoad()
		{
			Result result = Result.Success;

			string sOwner = (string)GetStateValue("owner");
			string sEvent = (string)GetStateValue("event");
			// The unboxing cast needs "selIdent" to hold an int. The access keys are applied only
			// when the InitView overload that opened the popup saved them.
			Int32 nKey    = (int)GetStateValue("selIdent");

			object oAddAccess = GetStateValue("AddAccess");
			object oUpdAccess = GetStateValue("UpdAccess");
			object oDelAccess = GetStateValue("DelAccess");

			ConditionFormulaPopup popup = Page as ConditionFormulaPopup;
			System.Data.DataTable table = new System.Data.DataTable();
			// dispName is the visible name and intName the handler key. Setting the grid's
			// KeyColumn to intName below makes the handler key the value a selection carries back
			// to the opener.
			table.Columns.Add("dispName");
			table.Columns.Add("intName");

			// The event is identified by the family and component names that Moniker derives from
			// the owner, plus the event name.
			IWelririxEvent evt = (IWelririxEvent) ServerApplication.NewComponent(
				"Welririx.Core.WelririxEvent", CurrentUser);

			evt.ProductFamilyName	= Moniker.GetFamilyName(sOwner);
			evt.BusinessObjectName	= Moniker.GetCompName(sOwner);
			evt.Name				= sEvent;
			result = evt.Load();

			if ( result.IsSuccess )
			{
				// The result of loading the associated handlers replaces the event load result,
				// and it is this result that is returned.
				result = evt.AssociatedEvents.Load();
				
				foreach ( IEventHandler handler in
					evt.AssociatedEvents )
				{
					System.Data.DataRow row = table.NewRow();
					row["intName"]			= handler.HandlerKey;
					row["dispName"]			= handler.HandlerDisplayName;
					table.Rows.Add( row );
				}

				popup.SelectionGrid.AddData(table);
				popup.SelectionGrid.KeyColumn = "intName";

				// The is-int checks skip any access ID that was not saved, leaving the grid's own
				// setting. A saved 0 is still applied.
				if (oAddAccess is int) popup.SelectionGrid.AddAccessID = (int)oAddAccess;
				if (oUpdAccess is int) popup.SelectionGrid.EditAccessID = (int)oUpdAccess;
				if (oDelAccess is int) popup.SelectionGrid.DeleteAccessID = (int)oDelAccess;
			}

			return result;
		}

		public Result EditCalculation(string methodName)
		{
			string sOwner = (string)GetStateValue("owner");
			string sEvent = (string)GetStateValue("event");

			GridState state = (GridState) GetControlValue("CalcGrid");

			// RefreshGrid is the callback, so the list is rebuilt after the code-event applet
			// closes; the method name is passed as the fifth value.
			CallChildApplet("Welririx.EventMaintenance.CodeEventApplet",
				new EventDelegate(RefreshGrid), new object[] {sOwner,sEvent,"component","",methodName} );

			return Result.Success;
		}

		public Result CodeNewCalculation()
		{
			string sOwner = (string)GetStateValue("owner");
			string sEvent = (string)GetStateValue("event");

			// Same call, but it passes only owner, event and "component", without the empty string
			// and method name.
			CallChildApplet("Welririx.EventMaintenance.CodeEventApplet",
				new EventDelegate(RefreshGrid), new object[] {sOwner,sEvent,"component"} );

			return Result.Success;
		}

		/// <returns>Success if closed successfully</returns>
		public Result OnNavSelect()
		{
			 // The grid state goes to CloseModalView. The opener's close handler, such as
			 // OnFormularPopupClosed, looks for a GridState as its first value.
			 GridState state = (GridState) GetControlValue("CalcGrid");
			return CloseModalView(state);
		}


		/// <summary>
		/// Event handler for the Delete button.
		/// </summary>
		public Result OnDeleteCalculation()
		{
			Result result = Result.Success;
			
			string owner			= (string) GetStateValue("owner");
			string evt				= (string) GetStateValue("event");
			GridState state			= (GridState) GetControlValue("CalcGrid");
			
			// Only the first deleted key is handled; for example, "12" loads handler 12.
			int afterIndex			= int.Parse(state.DeletedKeys[0].ToString());
			
			IEventHandler evtHand = (IEventHandler) ServerApplication.NewComponent(
				"Welririx.Core.EventHandler", CurrentUser);

			// load event handler object
			evtHand.HandlerKey			= afterIndex;
			result						= evtHand.Load();

			if ( result.IsSuccess && !result.IsNoDataFound )
			{
				bool isValidToDelete;
				// A failed milestone lookup also fails result, so the code falls to the refusal
				// branch below just as it does for a linked milestone.
				result+=this.CheckLinkedMilestones(evtHand.HandlerKey, out isValidToDelete);

				if (result.IsSuccess && isValidToDelete!=false)
				{
					// The delete runs in a transaction that is committed on success and rolled
					// back otherwise.
					result						+= evtHand.BeginTransaction();
					result						+= evtHand.Delete();
					if ( result.IsSuccess )
					{
						result					+= evtHand.CommitTransaction();
					}
					else
					{
						result					+= evtHand.RollBackTransaction();
					}
				}
				else
				{
					// Deletion is refused with a localized message, after which the grid states
					// are updated.
					string messageId = "CannotDeleteProgressionFormula";
					LoadLocalString(ref messageId, messageId); 
					result = OpenMessageBox(messageId);
					UpdateGridStates();
				}
			}
			return result;
		}


		/// <summary>
		/// Determines if a calculation can be deleted: Will check it is linked to a milestone
		/// </summary>
		/// <param name="intFormulaKey">key of the progression formula that we want to check</param>
		/// <param name="bValid">True if the calculation can be deleted</param>
		private Result CheckLinkedMilestones(Int32 intFormulaKey, out bool bValid)
		{
			Result result = Result.Success;
			// Defaults to deletable. It turns false only when the lookup succeeds and finds at
			// least one milestone, so a missing collection component leaves it true.
			bValid        = true;
			
			DBOperativeCollection coll   = new DBOperativeCollection();
			IMilestoneCollection colMiles = (IMilestoneCollection) NewComponent("Welririx.WorkManagement.MilestoneCollection");
			if (colMiles != null)
			{
				// Filters for milestones whose ProgressionFormula equals the handler key.
				coll.Add(new IDOperativeByCommonID("WorkManagement","Milestone.ProgressionFormula",ComparisonOperator.Equals,intFormulaKey));
				result=colMiles.Load(coll);
				
				if (result.IsSuccess && !result.IsNoDataFound){
					bValid = false;
				}
			}
			
			return result;
		}
       
		/// <summary>
		/// Refreshes the grid.
		/// </summary>
		/// <param name="parms">None required.</param>
		/// <returns>Result of loading the event</returns>
		public Result RefreshGrid(params object[] parms)
		{
			Result result				 = Result.Success;
			string owner				 = (string) GetStateValue("owner");
			string evt					 = (string) GetStateValue("event");
			Int32 selIdent				 = (int) GetStateValue("selIdent");
			GridState state				 = (GridState) GetControlValue("CalcGrid");

			// Builds the same two columns as InitialLoad, so the grid's dispName and intName keep
			// their meaning after a refresh.
			System.Data.DataTable table  = new System.Data.DataTable();
			table.Columns.Add("dispName");
			table.Columns.Add("intName");

			IWelririxEvent evtSave		 = (IWelririxEvent) ServerApplication.NewComponent(
				"Welririx.Core.WelririxEvent", CurrentUser);

			evtSave.ProductFamilyName	 = Moniker.GetFamilyName(owner);
			evtSave.BusinessObjectName	 = Moniker.GetCompName(owner);
			evtSave.Name				 = evt;
			result						 = evtSave.Load();

			if ( result.IsSuccess )
			{
				// When the event load fails, the table stays empty and is still handed to the grid
				// state below.
				evtSave.AssociatedEvents.Load();
				foreach ( IEventHandler handler in
					evtSave.AssociatedEvents )
				{
					System.Data.DataRow row = table.NewRow();
					row["intName"]		 = handler.HandlerKey;
					row["dispName"]		 = handler.HandlerDisplayName;
					table.Rows.Add( row );
				}

			}

			state.AddData(table,false);

			return result;
		}
	}
}
