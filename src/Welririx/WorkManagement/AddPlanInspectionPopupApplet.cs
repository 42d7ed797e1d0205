/*
 * Runs a popup that adds an inspection type to a resource plan and schedules it month by month.
 * InitView records the plan key and opens the page, and InitialLoad fills the asset type list. The
 * user picks an inspection type through a child applet, whose return writes into the shared
 * PlanInspectionType component held in CompList. SavePlanInspectionType validates the choice and
 * rejects duplicates for the plan. It then adds the plan inspection type in a transaction, adds
 * one plan inspection per month of the plan's date range, and closes with the new key. The plan
 * key lives in m_PlanKey and is carried across postbacks by the state methods.
 */
using System;
using System.Collections.Generic;

using Welririx.UI.Web;
using Welririx.UI.Web.Controls;
using Welririx.UI.Web.Events;

using Welririx.Core;
using Welririx.Core.Data;
using Welririx.Core.Business;

using Welririx.AssetManagement;
using Welririx.Planning;

namespace Welririx.WorkManagement
{
	/// <summary>
	/// Summary description for AddPlanInspectionPopupApplet.
	/// </summary>
	public class AddPlanInspectionPopupApplet : ChildVisualApplet
	{
		#region Member Variables
		/// <summary>
		/// ID under which SetDefaultValues registers the PlanInspectionType component; the popup
		/// handlers and SavePlanInspectionType fetch the same instance from CompList with it.
		/// </summary>
		private const string m_BO_PlanInspType = "PlanInspectionType";

		/// <summary>
		/// Plan being extended; FindDuplicate and GetPlanStartEndMonths both filter or load by it,
		/// so it must survive postbacks through the state methods.
		/// </summary>
		private int m_PlanKey = 0;
		#endregion
		#region Properties
		protected override string PageUrl
		{
			get
			{
				return PagePath + "/ResourcePlanner/AddInspectionPopup.aspx";
			}
		}
		#endregion
		#region State methods
		//--------------------------------------------------------------------------------------------
		/// <summary>
		/// Each person needs to implent this accord to their own design
		/// this functions serves as the function for the applets to
		/// retrieve any saved states from previous postbacks and to 
		/// repopulate and restore any state persisting values
		/// </summary>
		protected override Result RetrieveStateSettings() 
		{
			// Base state is restored first; the plan key is then read back from the "M_PLANKEY"
			// entry written by SaveStateSettings.
			Result result = base.RetrieveStateSettings();
			
			//retrieve any custom state from persisting
			m_PlanKey = (int)GetStateValue("M_PLANKEY");
			
			return result;
		}
		
		//--------------------------------------------------------------------------------------------
		/// <summary>
		/// Each person needs to implent this accord to their own design
		/// this functions serves as the function for the applets to
		/// save any custom state and control state values
		/// </summary>
		protected override void SaveStateSettings( bool final )
		{
			// save all custom state information here
			base.SaveStateSettings( final );
			
			// The key must match the one read in RetrieveStateSettings and cleared in
			// CleanUpStateSettings.
			SaveStateValue ("M_PLANKEY", m_PlanKey);
		}

		//--------------------------------------------------------------------------------------------
		/// <summary>
		/// clean up anything that is not required for persisting
		/// </summary>
		protected override void CleanUpStateSettings()
		{
			// cleans all resources
			base.CleanUpStateSettings ();
			ClearStateValue ("M_PLANKEY");
		}
		#endregion
		#region Capability Overrides
		/// <summary>
		/// Registers the business components used by this applet.
		/// </summary>
		/// <returns></returns>
		protected override Result SetDefaultValues() 
		{
			Result result = Result.Success;

			result = base.SetDefaultValues();
			if(result.IsSuccess)
			{
				// After the clear and the add, CompList holds just the PlanInspectionType
				// component, whatever the base class registered.
				result += CompList.Clear();

				CompList.Add("Welririx.Planning.PlanInspectionType", m_BO_PlanInspType);
			}
			return result;
		}

		public override Result InitView (object key)
		{
			Result result = Result.Success;
			// A non-int key is ignored and m_PlanKey keeps its previous value.
			if (key is int)
			{
				m_PlanKey = Converter.CastToInt(key);
			}

			result += OpenWindow ( PageUrl, 350, 350 );
			return result;
		}

		/// <summary>
		/// Called when the applet is first loaded
		/// </summary>
		/// <returns></returns>
		protected override Result InitialLoad() 
		{
			Result result = Result.Success;

			result += base.InitialLoad ();

			DropDownBox ddbAssetType = (DropDownBox) FindControl("ddbAssetType");
			if (ddbAssetType != null)
			{
				IAssetTypeCollection iatcPurchased = ServerApplication.NewComponent<IAssetTypeCollection>();

				result += iatcPurchased.Load();

				if (result.IsSuccess)
				{
					// The blank first entry carries the value "1", and every handler treats an
					// asset type of 1 or less as none chosen.
					DropDownItem item = new DropDownItem("", "1", "");
					ddbAssetType.AddItem(item);

					// Only purchased asset types are offered, each keyed by its numeric asset
					// type.
					IEnumerable<IAssetType> enumIAT =iatcPurchased.PurchasedAssetTypes;
					foreach (IAssetType iAT in enumIAT)
					{
						item = new DropDownItem(iAT.FullDisplayName, iAT.AssetType.ToString(), "");
						ddbAssetType.AddItem(item);
					}
				}

			}
			return result;
		}
		#endregion
		#region Event Handlers 
		public Result InspectionTypePopup()
		{
			Result result = Result.Success;

			IPlanInspectionType piType = (IPlanInspectionType) CompList.GetByID(m_BO_PlanInspType);

			int iAssetType = Converter.CastToInt(GetControlValue ("ddbAssetType"));
			if (iAssetType > 1)
			{
				if (piType != null)
				{
					// Records the selected asset type on the shared component before the
					// inspection type is picked.
					piType.AssetType.AssetType = iAssetType;
				}
				string sSourceId =  (string) GetControlValue (VContext.SourceID);

				// Passes the asset type and source ID to the child; its return values are routed
				// to ReturnFromInspectionTypePopup.
				result += CallChildApplet( "Welririx.AssetManagement.InspectionTypePopupApplet", new EventDelegate(ReturnFromInspectionTypePopup), new object[]{iAssetType, sSourceId} );
			}
			return result;
		}

		public Result ReturnFromInspectionTypePopup( params object[] val )
		{
			Result result = Result.Success;
			string sInspTypeCode = "";
			int iPrimaryKey = 0;

			// Expects val[0] as the inspection type key and val[1] as its code; with fewer than
			// two values the form and component are left unchanged.
			if (val != null && val.Length > 1)
			{
				sInspTypeCode = val[1].ToString();
				iPrimaryKey = Converter.CastToInt(val[0]);

				result += SetControlValueContaining("ebInspectionType", sInspTypeCode);

				IPlanInspectionType piType = (IPlanInspectionType) CompList.GetByID(m_BO_PlanInspType);

				piType.InspectionTypeKey = iPrimaryKey;
			}

			return result;
		}

		public Result OnAssetTypeSelect()
		{
			Result result = Result.Success;
			// Any previously chosen inspection type belonged to the old asset type, so it is
			// cleared, and the box is enabled only for a real asset type.
			result += SetControlValue ("ebInspectionType", "");

			int iAssetType = Converter.CastToInt(GetControlValue ("ddbAssetType"));

			if (iAssetType > 1)
			{
				result += EnableControl ("ebInspectionType", true);
			}
			else
			{
				result += EnableControl ("ebInspectionType", false);
			}
			return result;
		}


		public Result GetPlanStartEndMonths(out DateTime startMonth, out DateTime endMonth )
		{
			Result result = Result.Success;
			// Defaults to today for both, so if the plan cannot be loaded the start equals the end
			// and the save loop adds nothing.
			startMonth = DateTime.Today;
			endMonth = DateTime.Today;

			IPlan iPlan = (IPlan) NewComponent("Welririx.Planning.Plan");
			if (iPlan != null)
			{
				iPlan.PlanKey = m_PlanKey;
				result += iPlan.Load();
				if (result.IsSuccess)
				{
					endMonth = iPlan.ToDate;
					startMonth = iPlan.FromDate;
				}
			}
			else
			{
				result += Result.NoDataFound;
			}
			return result;
		}

		public Result GetAssetTypeIntegerFromCode( string sAssetTypeCode, out int iAssetType )
		{
			Result result = Result.Success;
			// Defaults to 1, the same value as the blank dropdown entry, so an unknown code reads
			// as no asset type.
			iAssetType = 1;

			IAssetType aType = (IAssetType) NewComponent("Welririx.AssetManagement.AssetType");
			if (aType != null)
			{
				DBOperativeCollection dopCollection = new DBOperativeCollection();

				dopCollection.Add( new IDOperativeByCommonID ("AssetManagement", "AssetType.ComponentTypeCode", ComparisonOperator.Equal, sAssetTypeCode) );

				result += aType.Load ( dopCollection );
				// A load can succeed yet find no row, so both flags are checked before the value
				// is used.
				if(result.IsSuccess && !result.IsNoDataFound)
				{
					iAssetType = aType.AssetType;
				}
			}

			return result;
		}

		public Result ValidateNewInspectionType( int iAssetType, string sInspType, out int iInspectionTypeKey, out bool isValid )
		{
			Result result = Result.Success;
			isValid = false;

			iInspectionTypeKey = 0;

			string sInspectionTypeComponent = BaseClassUtil.GetAssetInspectionTypeTableMoniker( iAssetType, "S" );
			if (sInspectionTypeComponent != null)
			{
				IComponent iInspectionURBase = NewComponent ( sInspectionTypeComponent );
				if (iInspectionURBase != null)
				{
					result += iInspectionURBase.SetProperty ( "InspectionType", sInspType  );

					result += iInspectionURBase.Load();
					if (result.IsSuccess && !result.IsNoDataFound)
					{
						// The key of the matching record is handed back for the duplicate check
						// and the save.
						iInspectionTypeKey = Converter.CastToInt(iInspectionURBase.GetProperty("InspectionTypeKey"));
						isValid = true;
					}
				}
			}
			else
			{
				string sMsg = "NoInspectionType";
				result += LoadLocalString(ref sMsg, sMsg);
				result += SetValidationMessage("ebInspectionType", sMsg);
			}

			if (!isValid)
			{
				string sMsg = "InvalidInspectionType";
				result += LoadLocalString(ref sMsg, sMsg);
				result += SetValidationMessage("ebInspectionType", sMsg);
			}
			return result;
		}

		public Result FindDuplicate( int iAssetType, int iInspTypeKey )
		{
			Result result = Result.Success;

			string _TABLENAME_ = "Planning";
			string _COLID_ = "";

			// Loads any PlanInspectionType matching this plan, asset type and inspection type;
			// callers read NoDataFound as no duplicate.
			IPlanInspectionType iCheckPIT = (IPlanInspectionType) NewComponent("Welririx.Planning.PlanInspectionType");
			if (iCheckPIT != null)
			{
				DBOperativeCollection dopCollection = new DBOperativeCollection();

				_COLID_ = "PlanInspectionType.PlanKey.PlanKey";
				dopCollection.Add( new IDOperativeByCommonID ( _TABLENAME_, _COLID_, ComparisonOperator.Equal, m_PlanKey) );

				_COLID_ = "PlanInspectionType.AssetType.AssetType";
				dopCollection.Add( new IDOperativeByCommonID ( _TABLENAME_, _COLID_, ComparisonOperator.Equal, iAssetType) );
							
				_COLID_ = "PlanInspectionType.InspectionTypeKey";
				dopCollection.Add( new IDOperativeByCommonID ( _TABLENAME_, _COLID_, ComparisonOperator.Equal, iInspTypeKey)  );

				result += iCheckPIT.Load ( dopCollection );
			}
			return result;
		}

		public Result SavePlanInspectionType()
		{
			Result result = Result.Success;

			if (ValidatePageControls())
			{

				string sInspType = "";
				int iAssetType = 0;
				bool isValid = false;
				int iInspTypeKey = 0;
				int iPlanInspTypeKey = 0;

				object objValue = GetControlValueContaining("ebAssetType");
				string sAssetText; 
				if (objValue != null)
					sAssetText = Converter.CastToString(objValue);

				objValue = GetControlValueContaining("ebInspectionType");
				if (objValue != null)
					sInspType = Converter.CastToString(objValue);

				// Only an asset type above 1 counts as chosen; otherwise the asset type field gets
				// the NeedAssetType message.
				iAssetType = Converter.CastToInt((string) GetControlValue ("ddbAssetType"));
				if (iAssetType > 1)
				{
					result += ValidateNewInspectionType( iAssetType, sInspType, out iInspTypeKey, out isValid);
				}
				else
				{
					string sMsg = "NeedAssetType";
					result += LoadLocalString(ref sMsg, sMsg);
					result += SetValidationMessage("ebAssetType", sMsg);
				}

				if (isValid)
				{
					if ( result.IsSuccess )
					{
						// This assignment replaces the accumulated result, so the NoDataFound flag
						// tested next comes from the duplicate lookup alone.
						result = FindDuplicate ( iAssetType, iInspTypeKey );
						if (!result.IsNoDataFound)
						{
							isValid = false;
							string sMsg = "DuplicateRecord";
							result += LoadLocalString(ref sMsg, sMsg);
							result += SetValidationMessage("ebInspectionType", sMsg);
						}
					}
				}

				IPlanInspectionType oPIT = (IPlanInspectionType) CompList.GetByID(m_BO_PlanInspType);

				if (oPIT != null)
				{
					if (isValid)
					{
						// Planned cost and units start at zero; the unit of work is copied from
						// the inspection type record.
						oPIT.PlanKey.PlanKey = m_PlanKey;
						oPIT.InspectionTypeKey = iInspTypeKey;
						oPIT.AssetType.AssetType = iAssetType;
						oPIT.Source = AssetInspectionSource.Planned;
						oPIT.PlannedCost = 0;
						oPIT.PlannedUnits = 0;
						string sUOW = "";
						result += GetInspectionUOW ( iAssetType, iInspTypeKey, out sUOW);
                        oPIT.UnitOfWork = sUOW;

						// On a failed add the transaction is rolled back and iPlanInspTypeKey
						// stays 0, so the popup does not close.
						result += oPIT.BeginTransaction("SP_ADD_PLANINSPTYPE");
						if (result.IsSuccess)
						{
							result += oPIT.Add();
							if (result.IsSuccess)
							{
								result += oPIT.CommitTransaction("SP_ADD_PLANINSPTYPE");
								isValid = true;
								
								// The new key is captured here for CloseView.
								iPlanInspTypeKey = oPIT.PlanInspectionTypeKey;
							}
							else
							{
								result += oPIT.RollBackTransaction("SP_ADD_PLANINSPTYPE");
							}
						}
					}
				}

				if(isValid)
				{
					DateTime dtMonth;
					DateTime dtEndMonth;
					bool more = true;

					result += GetPlanStartEndMonths( out dtMonth, out dtEndMonth);

					// Example, plan 15 Jan to 10 Apr: Jan is added; 15 Feb and 15 Mar are before
					// the end; 15 Apr is not, but its month equals April's, so April is added; 15
					// May stops the loop, giving four months. The loop also stops on the first
					// failed add.
					if (dtMonth != dtEndMonth)
					{
						while (more && result.IsSuccess)
						{
							result += this.AddPlanInspection ( dtMonth, oPIT );
							dtMonth = dtMonth.AddMonths(1);
							more = false;
							if (dtMonth < dtEndMonth)
							{
								more = true;
							}
							else
							{
								if (dtMonth.Month == dtEndMonth.Month)
								{
									more = true;
								}
							}
						}
					}
				}

				// Closes only once a record was saved, returning the new key; otherwise the popup
				// stays open showing its validation messages.
				if (iPlanInspTypeKey > 1)
				{
					result += CloseView(iPlanInspTypeKey);
				}
			
			}

			return result;
		}

		public Result GetInspectionUOW(int iAssetType, int iInspTypeKey, out string sUOW )
		{
			Result result = Result.Success;
			sUOW = "";

			// Uses the same per-asset-type component as ValidateNewInspectionType, but looks the
			// record up by key instead of by code.
			string sInspectionTypeComponent = BaseClassUtil.GetAssetInspectionTypeTableMoniker( iAssetType, "S" );
			if (sInspectionTypeComponent != null)
			{
				IComponent iInspectionURBase = NewComponent ( sInspectionTypeComponent );
				if (iInspectionURBase != null)
				{
					result += iInspectionURBase.SetProperty ( "InspectionTypeKey", iInspTypeKey );
					if(result.IsSuccess)
					{
						result += iInspectionURBase.Load();
						if (result.IsSuccess && !result.IsNoDataFound)
						{
							// sUOW stays empty when no record is found.
							sUOW = iInspectionURBase.GetProperty("UnitOfWork").ToString();
						}
					}
				}
			}
			return result;
		}

		public Result AddPlanInspection( DateTime dtMonth, IPlanInspectionType oPIT)
		{
			Result result = Result.Success;

			// Each plan inspection is dated on the first of its month, whatever day the plan range
			// starts.
			ResourcePlannerUtils.SetDayOfMonthToOne ( ref dtMonth );

			IPlanInspection oPI = (IPlanInspection) NewComponent("Welririx.Planning.PlanInspection");
			// Links the month's record to its parent plan inspection type and copies its asset and
			// inspection type, with zero planned values.
			oPI.PlanInspectionTypeKey.PlanInspectionTypeKey = oPIT.PlanInspectionTypeKey;
			oPI.PlanInspectionDate = dtMonth;
			oPI.PlannedCost = 0;
			oPI.PlannedQuantity = 0;
			oPI.Source = AssetInspectionSource.Planned;
			oPI.AssetType.AssetType = oPIT.AssetType.AssetType;
			oPI.InspectionTypeKey = oPIT.InspectionTypeKey;

			// Each month uses its own transaction, so months already added remain if a later month
			// fails.
			result += oPI.BeginTransaction("SP_ADD_PLANINSP");
			if (result.IsSuccess)
			{
				result += oPI.Add();
				if (result.IsSuccess)
				{
					result += oPI.CommitTransaction("SP_ADD_PLANINSP");
				}
				else
				{
					result += oPI.RollBackTransaction("SP_ADD_PLANINSP");
				}
			}
		
			return result;
		}


		#endregion
	}
}
