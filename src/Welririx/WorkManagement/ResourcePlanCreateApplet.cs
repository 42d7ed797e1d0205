using System;

using Welririx.UI.Web;
using Welririx.UI.Web.Controls;

using Welririx.Core;
using Welririx.Core.Business;
using Welririx.Planning;

namespace Welririx.WorkManagement
{
	/// <summary>
	/// Summary description for ResourcePlanCreateApplet.
	/// </summary>
	public class ResourcePlanCreateApplet : ChildVisualApplet
	{
		/// <summary>
		/// Key of the plan component that the create page fills and SavePlan adds.
		/// </summary>
		private const string m_BO_Plan = "ResourcePlan";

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
			Result result = base.RetrieveStateSettings();
			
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
		}

		//--------------------------------------------------------------------------------------------
		/// <summary>
		/// clean up anything that is not required for persisting
		/// </summary>
		protected override void CleanUpStateSettings()
		{
			// cleans all resources
			base.CleanUpStateSettings ();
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

			// Added even when the base call failed; that result is still returned.
			CompList.Add ("Welririx.Planning.Plan", m_BO_Plan);

			return result;
		}

		public override Result InitView ( )
		{
			Result result = Result.Success;
			result = SetViewPage(PagePath + "/ResourcePlanner/ResourcePlanCreate.aspx");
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

			return result;
		}
		#endregion
		#region Event Handlers 
		public Result SavePlan()
		{
			Result result = Result.Success;

			IPlan oPlan = (IPlan) CompList.GetByID(m_BO_Plan);

			if (oPlan != null)
			{
				if (ValidatePlanDates ( ref oPlan) )
				{
					// A free code comes back as NoDataFound, and only that outcome saves the plan.
					Result resultPlanCode = ValidPlanCode ( oPlan.Code );

					if (resultPlanCode.IsNoDataFound)
					{
						result += oPlan.BeginTransaction("SP_PLAN");
						if (result.IsSuccess)
						{
							result += oPlan.Add();
							if (result.IsSuccess)
							{
								result += oPlan.CommitTransaction("SP_PLAN");
								// The finish page is only shown after a committed add.
								result += SetViewPage(PagePath + "/ResourcePlanner/ResourcePlanCreateFinish.aspx");
							}
							else
							{
								result += oPlan.RollBackTransaction("SP_PLAN");
							}
						}
					}
					else
					{
						// A code already in use, or an empty one, comes back as Success with its
						// validation message set, so the page stays open.
						result += resultPlanCode;
					}
				}
			}
			return result;
		}


		public bool ValidatePlanDates( ref IPlan oPlan)
		{
			bool retVal = true;

			// The range control holds two text boxes: item 0 is the start date and item 1 the end
			// date.
			SearchRange  srPlan = (SearchRange) GetControlValueContaining("srPlanDate");
			if (srPlan != null)
			{

				string sFrmDt = ((System.Web.UI.WebControls.TextBox)srPlan.Items[0]).Text;
				if (sFrmDt != null && sFrmDt.Length > 0)
				{
					// DateTime.Parse throws on text that is not a date.
					try
					{
						oPlan.FromDate = DateTime.Parse ( sFrmDt );
					}
					catch (FormatException)
					{
						retVal = false;
						string sBadDateMsg = "EmptyDate";
						LoadLocalString( ref sBadDateMsg, sBadDateMsg );

						SetValidationMessage ("srFromDate", sBadDateMsg);
					}
				}
				else
				{
					retVal = false;
					string sMissingDateMsg = "EmptyDate";
					LoadLocalString( ref sMissingDateMsg, sMissingDateMsg );

					SetValidationMessage ("srFromDate", sMissingDateMsg);
				}

				string sToDate = ((System.Web.UI.WebControls.TextBox)srPlan.Items[1]).Text;
				if (sToDate != null && sToDate.Length > 0)
				{
					try
					{
						oPlan.ToDate = DateTime.Parse ( sToDate );
					}
					catch (FormatException)
					{
						retVal = false;
						string sBadDateMsg = "EmptyDate";
						LoadLocalString( ref sBadDateMsg, sBadDateMsg );

						SetValidationMessage ("srToDate", sBadDateMsg);
					}
				}
				else
				{
					retVal = false;
					string sMissingDateMsg = "EmptyDate";
					LoadLocalString( ref sMissingDateMsg, sMissingDateMsg );

					SetValidationMessage ("srToDate", sMissingDateMsg);
				}
			}
			else
			{
				retVal = false;
			}

			// Compares whatever dates the plan holds, including defaults when a box was empty.
			if (oPlan.ToDate < oPlan.FromDate)
			{
				retVal = false;
				string sEndDateLessMsg = "BadDates";
				LoadLocalString( ref sEndDateLessMsg, sEndDateLessMsg );

				SetValidationMessage ("srFromDate", sEndDateLessMsg);
			}




			return retVal;
		}

		public Result ValidPlanCode( string sPlanCode )
		{
			Result result = Result.Success;

			// Throws if the code is null.
			if (sPlanCode.Length == 0)
			{
				string sMsgPlanCode = "PlanCodeRequired";
				LoadLocalString ( ref sMsgPlanCode, sMsgPlanCode );
				SetValidationMessage("ebPlanCode", sMsgPlanCode);
			}
			else
			{
				IPlan iPlan = (IPlan) NewComponent("Welririx.Planning.Plan");
				if (iPlan != null)
				{
					iPlan.Code = sPlanCode;

					// LoadByID looks the plan up by the code set just above; a hit means the code
					// is taken.
					result += iPlan.LoadByID();
					if (result.IsSuccess && !result.IsNoDataFound)
					{
						string sMsgPlanCodeUsed = "PlanCodeUsed";
						LoadLocalString ( ref sMsgPlanCodeUsed, sMsgPlanCodeUsed );
						SetValidationMessage("ebPlanCode", sMsgPlanCodeUsed);
					}
				}
			}

			return result;
		}

		public Result OpenInfoViewer()
		{
			Result result = Result.Success;

			IPlan oPlan = (IPlan) CompList.GetByID(m_BO_Plan);
			if (oPlan != null)
			{
				// No return handler is passed, so nothing runs when the viewer closes.
				result += CallChildApplet( "Welririx.WorkManagement.ResourcePlanViewerApplet", null, new object[]{oPlan.PlanKey} );
			}
			return result;
		}

		#endregion
	}
}
