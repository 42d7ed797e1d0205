/*
 * Drives a popup that duplicates an existing resource plan under a new code. InitView records the
 * source plan's key and opens the page, InitialLoad loads that plan into the component registered
 * by SetDefaultValues, and the state methods carry the key across requests. SavePlan creates the
 * new plan inside a named transaction, then copies its resource, activity and inspection types and
 * each type's child rows through the Copy methods, passing the new parent key down one level at a
 * time. A validation message is shown on the code field when no usable code is given or when the
 * lookup of the new code does not come back empty.
 */
using System;

using Welririx.Core;
using Welririx.Core.Business;
using Welririx.UI.Web;
using Welririx.UI.Web.Controls;
using Welririx.Planning;

namespace Welririx.WorkManagement
{
    /// <summary>
    /// Business logic for DuplicateResourcePlanApplet.cs.
    /// </summary>
    public class DuplicateResourcePlanApplet : ChildVisualApplet
    {
        protected override string PageUrl
        {
            get
            {
                return PagePath +  "/ResourcePlanner/DuplicatePlan.aspx";
            }
        }
        //BO
        private const string m_BO_Plan = "ResourcePlan";

        /// <summary>
        /// Key of the plan being duplicated; SavePlan goes ahead only when it is greater than 1, so
        /// the default of 0 leads to the NoPlanCode message.
        /// </summary>
        protected int        m_OriginalPlanKey		  = 0;

        protected override Result RetrieveStateSettings()
        {
            Result result = base.RetrieveStateSettings();

			// Reads back the value SaveStateSettings stored under the same name; the unboxing cast
			// requires it to be present as an int.
			m_OriginalPlanKey = (int)GetStateValue("m_OriginalPlanKey");

            return result;
        }

        protected override void SaveStateSettings(bool final)
        {
            base.SaveStateSettings(final);
			
			SaveStateValue("m_OriginalPlanKey", m_OriginalPlanKey);
        }

        protected override void CleanUpStateSettings()
        {
            base.CleanUpStateSettings ();
			
			ClearStateValue("m_OriginalPlanKey");
        }
        protected override Result SetDefaultValues()
        {
            Result returnValue = Result.Success;

            returnValue = base.SetDefaultValues();
            if (returnValue.IsSuccess)
            {
                // Empties the component list first, so the plan below is the only component this
                // method registers.
                returnValue += CompList.Clear();
				                
				CompList.Add("Welririx.Planning.Plan", m_BO_Plan);

            }
            return returnValue;
        }

        public override Result InitView(object key)
        {
            Result returnValue = Result.Success;			

			// With a null key no plan key is set, but the window is still opened.
			if (key != null)
			{
				IPlan aPlan = (IPlan)CompList.GetByID(m_BO_Plan);  
                if (aPlan != null)
                {
                    // The key is kept in the field as well as on the component so that SavePlan
                    // can check it on a later request.
                    m_OriginalPlanKey = Converter.CastToInt(key);
					aPlan.PlanKey = Converter.CastToInt(key);
				}
			}
            returnValue += this.OpenWindow(PageUrl, 400, 286);
            return returnValue;
        }

        protected override Result InitialLoad()
        {
            Result returnValue = Result.Success;
			
			returnValue += base.InitialLoad();
			
			IPlan aPlan
				= (IPlan)CompList.GetByID(m_BO_Plan);
            if (aPlan != null)
            {
                // Loads the plan by the key InitView set, so the page shows the source plan's
                // values.
                returnValue += aPlan.Load();
            }
            return returnValue;
        }

		public Result SavePlan()
		{
			Result returnValue = Result.Success;
	
			bool bSuccessful = false;
	
			string strNewPlanCode = "";
	
			IPlan oldPlan
				= (IPlan)CompList.GetByID(m_BO_Plan);
	
			if (oldPlan != null)
			{
				// The code currently held by the registered plan component becomes the new plan's
				// code; if the component is missing, the code stays empty and the NoPlanCode
				// branch runs.
				strNewPlanCode = oldPlan.Code;
			}
	
			if (m_OriginalPlanKey > 1 && strNewPlanCode.Length > 0)
			{

				IPlan newPlan
					= (IPlan)NewComponent("Welririx.Planning.Plan");

				if (newPlan != null)
				{
						newPlan.Code = strNewPlanCode;
						// Looks the new code up first: only a successful load that finds no data
						// counts as a free code, and any other outcome, including a failed load,
						// shows DuplicatePlanCode.
						returnValue += newPlan.Load();
						if (returnValue.IsSuccess && returnValue.IsNoDataFound)
						{
							
							newPlan.ToDate = oldPlan.ToDate;
							newPlan.FromDate = oldPlan.FromDate;
							newPlan.Description = oldPlan.Description;
	
							returnValue += newPlan.BeginTransaction("SP_ADD_PLANDEFN");
			
							if(returnValue.IsSuccess)
							{
								returnValue += newPlan.CopyFrom(oldPlan);										
								// Set after CopyFrom so they take precedence over anything it
								// copied: PlanKey becomes 1 and the committed date is reset to the
								// library's null default before Add.
								newPlan.PlanKey = 1;
								newPlan.CommittedDate = NullDefault.DateTimeDefault;

								if (returnValue.IsSuccess)
								{
									returnValue += newPlan.Add();
								}
				
								if (returnValue.IsSuccess)
								{
									// The children use newPlan.PlanKey as it stands after Add. All
									// three copies run even if one fails, and their combined
									// result decides between commit and rollback.
									returnValue += CopyPlanResourceTypes(oldPlan,newPlan.PlanKey);
									returnValue += CopyPlanActivityTypes(oldPlan,newPlan.PlanKey);
									returnValue += CopyPlanInspectionTypes(oldPlan,newPlan.PlanKey);
								}

								if(returnValue.IsSuccess)
								{
									returnValue += newPlan.CommitTransaction("SP_ADD_PLANDEFN");
									bSuccessful = true;
								}
								else
								{
									returnValue += newPlan.RollBackTransaction("SP_ADD_PLANDEFN");
								}
							}
						}
						else
						{
						    string message = "DuplicatePlanCode";
						    returnValue += LoadLocalString(ref message, "DuplicatePlanCode");
						    returnValue += SetValidationMessage("ebPlanCode",message); 
						}
				}
			}
			else
			{
				string message = "NoPlanCode";
				returnValue += LoadLocalString(ref message,"NoPlanCode");
				returnValue += SetValidationMessage("ebPlanCode",message);
			}
	
			if (bSuccessful)
			{
				// The popup closes only on the commit path; validation messages leave it open.
				returnValue += DefaultCloseRule();
			}
	
			return returnValue;
		}
		/// <summary>
		/// Copies each resource type onto the new plan key, then copies its resources onto the key
		/// the new type holds after Add. The nested copy is gated on the accumulated result, so
		/// after any earlier failure later types are still added, but without their resources.
		/// </summary>
		public Result CopyPlanResourceTypes(IPlan oldPlan, int newPlanKey)
		{
			Result returnValue = Result.Success;
			IPlanResourceType newPRT;
			foreach (IPlanResourceType oPRT in oldPlan.PlanResourceTypes)
			{
				newPRT = (IPlanResourceType)NewComponent("Welririx.Planning.PlanResourceType");
				if (newPRT !=null)
				{
					returnValue += newPRT.CopyFrom(oPRT);			
					newPRT.PlanKey.PlanKey = newPlanKey;
					
					returnValue += newPRT.Add();
		
					if (returnValue.IsSuccess)
					{
						returnValue += CopyPlanResources(oPRT,newPRT.PlanResourceTypeKey);
					}
				}
		
			}
			return returnValue;
		}
		/// <summary>
		/// Adds a copy of each resource under the given type key; every row is attempted and the
		/// results are summed.
		/// </summary>
		public Result CopyPlanResources(IPlanResourceType oPRT, int newPlanRsrcTypeKey )
		{
			Result returnValue = Result.Success;
			IPlanResource newPR;
		
			foreach (IPlanResource oPR in oPRT.PlanResources)
			{
				newPR = (IPlanResource)NewComponent("Welririx.Planning.PlanResource");
				if (newPR != null)
				{
					returnValue += newPR.CopyFrom(oPR);
					newPR.PlanResourceTypeKey.PlanResourceTypeKey = newPlanRsrcTypeKey;
					returnValue += newPR.Add();
				}
			}
		
			return returnValue;
		}
		public Result CopyPlanActivities(IPlanActivityType oPAT, int newPlanActTypeKey)
		{
			Result returnValue = Result.Success;
			IPlanActivity newPA;
			foreach (IPlanActivity oPA in oPAT.PlanActivities)
			{

				newPA = (IPlanActivity)NewComponent("Welririx.Planning.PlanActivity");
				if (newPA != null)
				{
					returnValue += newPA.CopyFrom(oPA);
					newPA.PlanActivityTypeKey.PlanActivityTypeKey = newPlanActTypeKey; 
					returnValue += newPA.Add();
				}
			}

			return returnValue;
		}
		/// <summary>
		/// Works like CopyPlanResourceTypes but for activity types, passing each new type's key
		/// down to CopyPlanActivities.
		/// </summary>
		public Result CopyPlanActivityTypes(IPlan oPlan, int newPlanKey)
		{
			Result returnValue = Result.Success;
			IPlanActivityType newPAT;

			foreach (IPlanActivityType oPAT in oPlan.PlanActivityTypes)
			{
				newPAT = (IPlanActivityType)NewComponent("Welririx.Planning.PlanActivityType");
				if (newPAT != null)
				{
					returnValue += newPAT.CopyFrom(oPAT);
					newPAT.PlanKey.PlanKey = newPlanKey;

					returnValue += newPAT.Add();

					if (returnValue.IsSuccess)
					{
						returnValue += CopyPlanActivities(oPAT,newPAT.PlanActivityTypeKey);
					}
				}
			}
			return returnValue;
		}
		public Result CopyPlanInspection(IPlanInspectionType oPIT, int newPlanInspTypeKey)
		{
			Result returnValue = Result.Success;
			IPlanInspection newPI;
			foreach (IPlanInspection oPI in oPIT.PlanInspections)
			{
				newPI = (IPlanInspection)NewComponent("Welririx.Planning.PlanInspection");
				if (newPI !=null)
				{
					returnValue += newPI.CopyFrom(oPI);
					newPI.PlanInspectionTypeKey.PlanInspectionTypeKey = newPlanInspTypeKey;
					returnValue += newPI.Add();
				}
			}
			return returnValue;
		}		
		/// <summary>
		/// Works like CopyPlanResourceTypes but for inspection types, passing each new type's key
		/// down to CopyPlanInspection.
		/// </summary>
		public Result CopyPlanInspectionTypes(IPlan oPlan, int newPlanKey)
		{
			Result returnValue = Result.Success;
			IPlanInspectionType newPIT;

			foreach (IPlanInspectionType oPIT in oPlan.PlanInspectionTypes)
			{
				newPIT = (IPlanInspectionType)NewComponent("Welririx.Planning.PlanInspectionType");
				if (newPIT != null)
				{
					returnValue += newPIT.CopyFrom(oPIT);
					newPIT.PlanKey.PlanKey = newPlanKey;
					returnValue += newPIT.Add();
					if (returnValue.IsSuccess)
					{
						returnValue += CopyPlanInspection(oPIT,newPIT.PlanInspectionTypeKey);
					}
				}
			}
			return returnValue;
		}
    }
}
