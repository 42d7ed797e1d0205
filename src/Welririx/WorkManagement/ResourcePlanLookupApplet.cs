/*
 * Lists resource plans in a search grid and acts on the selected rows. Zooming opens a plan viewer
 * and duplicating opens the duplicate applet, both as child applets whose close callback reruns
 * the search. Deleting first asks for confirmation, then removes a plan and all of its activity,
 * inspection and resource rows inside one named transaction. Result code 6012 from that delete is
 * shown to the user as a CannotDeletePlan message box.
 */
using System;
using System.Web.UI;

using Welririx.Core;
using Welririx.Core.Business;
using Welririx.Search;
using Welririx.UI.Web;
using Welririx.Planning;
using Welririx.UI.Web.Controls;
using Welririx.UI.Web.Events;

namespace Welririx.WorkManagement
{
	public class ResourcePlanLookupApplet : SearchApplet
	{
		public ResourcePlanLookupApplet()
		{
		}

		/// <summary>
		/// CompList ID of the plan collection registered in SetDefaultValues.
		/// </summary>
		const string m_BO_PlanCol = "ResourcePlans";

		/// <summary>
		/// The state overrides only delegate to the base; this applet keeps no state of its own.
		/// </summary>
		protected override Result RetrieveStateSettings()
		{
			Result result = base.RetrieveStateSettings();
			return result;
		}

		protected override void SaveStateSettings(bool final)
		{
			base.SaveStateSettings (final);
		}	
		
		protected override void CleanUpStateSettings()
		{
			base.CleanUpStateSettings();			
		}

		protected override Result SetDefaultValues()
		{
			Result result = Result.Success;
			result = base.SetDefaultValues ();
			
			CompList.Add("Welririx.Planning.PlanCollection", m_BO_PlanCol);

			return result;	
		}
		
		public override Result InitView()
		{
			Result returnValue = Result.Success;

			// Loads the ResourcePlanLookup control found under the applet's PagePath.
			returnValue += base.InitView(false, base.PagePath + "/ResourcePlanner/ResourcePlanLookup.ascx");

			return returnValue;
		}

		protected override Result InitialLoad()
		{
			Result returnValue = Result.Success;

			returnValue += base.InitialLoad();

			return returnValue;
		}

		public Result ZoomRule_GridPlanCode()
		{
			Result returnValue = Result.Success;
	
			GridState aState = (GridState)GetControlValueContaining("gdSearch");
	
			// Only the first selected row is used, and its first cell is read as the plan key.
			if (aState != null && aState.SelectedRows.Count > 0)
			{
				int planKey = Converter.CastToInt(aState.SelectedRows[0].Cells[0].Value);
	
				returnValue += CallChildApplet(
					"Welririx.WorkManagement.ResourcePlanViewerApplet",
					new EventDelegate(GridPopupClosed),
					planKey);
			}
	
			return returnValue;
		}

		/// <summary>
		/// Close callback for both child applets; rerunning the search makes the grid reflect
		/// whatever the child applet did.
		/// </summary>
		public Result GridPopupClosed(params object[] parameters)
		{
			return PerformSearch();
		}

		public Result DeleteSelectedPlan()
		{
			Result returnValue = Result.Success;

			GridState aState = (GridState)GetControlValueContaining("gdSearch");
	
			// Acts only when exactly one row is selected. The second cell's text fills the
			// confirmation message, and the answer arrives in OnDeletePlan.
			if (aState != null && aState.SelectedRows.Count == 1)
			{ 
				string warning = "";
				returnValue += LoadLocalString(ref warning, "DeletePlanConfirm", aState.SelectedRows[0].Cells[1].Value.ToString());				
                returnValue += OpenMessageBox(warning,new EventDelegate(OnDeletePlan), CmdShowMessageBox.MessageBoxButton.YesNoCancel );
			}

			return returnValue;
        }
		
		public Result OnDeletePlan(params Object[] parameters) 
		{
			Result returnValue = Result.Success;

            // Only a Yes answer deletes, compared case-insensitively; No, Cancel or an empty
            // parameter list do nothing.
            if (parameters != null && parameters.Length > 0 && parameters[0].ToString().ToUpper().Equals("YES"))
			{
				GridState aState = (GridState)GetControlValueContaining("gdSearch");
                 
				// The selection is read again at callback time, so the key comes from the grid's
				// state when the answer arrives.
				if (aState != null && aState.SelectedRows.Count == 1)
				{			
					returnValue += DeletePlanInfo(Converter.CastToInt(aState.SelectedRows[0].Cells[0].Value));
					if (returnValue.IsSuccess)
					{
						returnValue += PerformSearch();				
					}
					else if (returnValue.Code == 6012L)
					{
                        // Code 6012 is replaced by a success result, so that failure reaches the
                        // user only as the CannotDeletePlan box; other failures are returned
                        // unchanged.
                        returnValue = Result.Success;  //this error message is sent to user .... 
                        string message = "CannotDeletePlan";
						returnValue += LoadLocalString(ref message, "CannotDeletePlan");
						returnValue += OpenMessageBox(message, CmdShowMessageBox.MessageBoxType.Error);
					}
				}
			}

			return returnValue;
		}
		
		/// <summary>
		/// Ignores its argument and deletes the plan given by the first entry in the grid's
		/// DeletedKeys. Unlike OnDeletePlan, it keeps the failing 6012 result after showing the
		/// message and does not rerun the search.
		/// </summary>
		public Result DeletePlan(object iPlanKey)
		{
			Result returnValue = Result.Success;

			GridState aState = (GridState)GetControlValueContaining("gdSearch");
             
			if (aState != null && aState.DeletedKeys.Count > 0)
			{
				int planKey = Converter.CastToInt(aState.DeletedKeys[0].ToString());			
				returnValue += DeletePlanInfo(planKey);
                if (returnValue.Code == 6012L)
                {
                    string message = "CannotDeletePlan";
                    returnValue += LoadLocalString(ref message, "CannotDeletePlan");
                    returnValue += OpenMessageBox(message, CmdShowMessageBox.MessageBoxType.Error);
                }
			}

			return returnValue;
		}

		/// <summary>
		/// Method to delete the plan that has been selected  
		/// along with the supporting data
		/// </summary>
        public Result DeletePlanInfo(int iPlanKey)
        {
			Result returnValue = Result.Success;
			/*	DEV NOTE: to delete a plan, must	
			 * 1. delete all resources under resource types
			 * 2. delete all resource type under the plan
			 * 3. delete the plan.
			 */

			IPlan aPlan = (IPlan)NewComponent("Welririx.Planning.Plan");
			if (aPlan != null)
			{
				aPlan.PlanKey = iPlanKey;
				// If the load fails, nothing is deleted and the load's result is returned.
				returnValue += aPlan.Load();

				if(returnValue.IsSuccess)
				{
					returnValue += aPlan.BeginTransaction("SP_DEL_PLAN");

					if(returnValue.IsSuccess)
					{
						// Each child row is deleted before its type, and all types before the plan
						// itself; the loops keep going after a failure, and the combined result
						// chooses commit or rollback.
						foreach(IPlanActivityType pat in aPlan.PlanActivityTypes)
						{
							foreach(IPlanActivity pa in pat.PlanActivities)
							{
								returnValue += pa.Delete();
							}
							returnValue += pat.Delete();
						}

						foreach(IPlanInspectionType pit in aPlan.PlanInspectionTypes)
						{
							foreach(IPlanInspection pi in pit.PlanInspections)
							{
								returnValue += pi.Delete();
							}
							returnValue += pit.Delete();
						}


						foreach(IPlanResourceType prt in aPlan.PlanResourceTypes)
						{
							foreach(IPlanResource pr in prt.PlanResources)
							{
								returnValue += pr.Delete();
							}
							returnValue += prt.Delete();
						}
						returnValue += aPlan.Delete();

						if(returnValue.IsSuccess)
						{
							returnValue += aPlan.CommitTransaction("SP_DEL_PLAN");
						}
						else
						{
							returnValue += aPlan.RollBackTransaction("SP_DEL_PLAN");
						}
					}
				}
			}

			return returnValue;
        }
  
        public Result DuplicatePlan()
        {
            Result returnValue = Result.Success;

			GridState gsPlans = (GridState)GetControlValueContaining("gdSearch");
			// A null grid state returns success without showing any message.
			if (gsPlans!=null)
			{
				if (gsPlans.SelectedRows.Count>0)
				{
					if (gsPlans.SelectedRows.Count == 1)
					{
						// Reads the key by its PlanKey column ID rather than by cell position and
						// passes it to the duplicate applet; GridPopupClosed reruns the search
						// when that applet closes.
						returnValue += this.CallChildApplet(
							"Welririx.WorkManagement.DuplicateResourcePlanApplet",
							new EventDelegate(GridPopupClosed),
							gsPlans.SelectedRows[0].Cells.GetByInternalColumnID("PlanKey").Value);
					}	
					else
					{
						string message = "SelectSingleRecord";						
						returnValue += LoadLocalString(ref message, "SelectSingleRecord");
						returnValue += OpenMessageBox(message, CmdShowMessageBox.MessageBoxType.Error);
					}						
				}	
				else
				{
					string message = "SelectRecord";						
					returnValue += LoadLocalString(ref message, "SelectRecord");
					returnValue += OpenMessageBox(message, CmdShowMessageBox.MessageBoxType.Error);		
				}
			}	
            return returnValue;
        }
	}
}
