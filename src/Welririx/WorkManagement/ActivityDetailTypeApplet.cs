/*
 * Runs the modal dialog for adding or editing an activity detail type. InitView records in state
 * whether the record is new, its activity key and its class name, then loads the component and
 * opens the page. OnSaveDetailType later reads that state to choose between a transactional add to
 * the collection and a transactional update. The condition-formula popup and the milestone detail
 * wizard return their choices through callbacks that set the component and state, and the
 * always-show handlers park and restore the formula text in state. CleanUpStateSettings clears
 * every key the dialog stores.
 */
namespace Welririx.WorkManagement
{
	using System;
	using System.Data.SqlClient;
	using System.Web;
	using System.Web.UI.WebControls;
	using System.Web.UI.HtmlControls;
	
	using Welririx.Core;
	using Welririx.Core.Business;
	using Welririx.Security.Authentication;
	using Welririx.UI.Web;
	using Welririx.UI.Web.Controls;
	using Welririx.UI.Web.Events;
	using Welririx.Common;
	using Welririx.Common.P2KManagement;
	using Welririx.Common.Exceptions;
	using Welririx.Common.Utility;

/// Summary description for ActivityDetailTypeApplet.
	public class ActivityDetailTypeApplet : WorkManagementBaseApplet
	{
		private const string m_csDefaultPage = "/MilestoneEditDetails.aspx";
		private const int m_SourceAccessGroupKey = 5816;

		protected override string PageUrl { get { return PagePath + m_csDefaultPage; } }

		protected override Result SetDefaultValues()
		{
			Result res = Result.Success;
			res = base.SetDefaultValues();

			if (res.IsSuccess)
			{
				// CompList is emptied before the two components are added, so only the detail type
				// and its collection are registered here.
				res = CompList.Clear();
				if (res.IsSuccess)
				{
					IActivityDetailType comp = (IActivityDetailType)NewComponent("Welririx.WorkManagement.ActivityDetailType");
					CompList.Add(comp, bo_MSDetailType); 
				
					IActivityDetailTypeCollection compMSDetailTypeCollection = (IActivityDetailTypeCollection)NewComponent("Welririx.WorkManagement.ActivityDetailTypeCollection");
					CompList.Add(compMSDetailTypeCollection, bo_MSDetailTypeCol);
				}
			}
			return res;
		}
	 
		public override Result InitView()
		{
			// Opens the dialog without loading a record or setting the add/update state that
			// OnSaveDetailType reads.
			return OpenModalWindow(PageUrl, 670, 336);
		}
		
		public override Result InitView(object objKeys)
		{
			Result result = null;
		
			this.SaveStateValue("IsPageDeleted", false);
			IActivityDetailType comp = (IActivityDetailType)CompList.GetByID(bo_MSDetailType);

			// Two key forms are handled. A detail type object with key 0 means a new record (Add
			// mode, empty class name), and any other key means Update with its current class name.
			// A bare int key sets Update mode only and leaves the new flag and activity key unset.
			if (objKeys is IActivityDetailType)
			{	
				IActivityDetailType as_detail = (IActivityDetailType)objKeys;
				if(as_detail.ActivityDetailTypeKey == 0)
				{
					SaveStateValue("CurrentStatusCheckMode" , "Add");
					SaveStateValue(m_CLASSNAME,"");
					SaveStateValue(m_IsNew, true);
				}
				else
				{
					SaveStateValue("CurrentStatusCheckMode" , "Update");
					SaveStateValue(m_CLASSNAME,as_detail.ClassName);
					SaveStateValue(m_IsNew, false);
				}
				comp.ActivityDetailTypeKey = as_detail.ActivityDetailTypeKey;
				// The activity key is kept so that a new record can be tied to its activity on
				// save.
				SaveStateValue("ActivityKey", as_detail.Activity.ActivityDefinitionKey);
					
				result = comp.LoadByKey();
			}
			else if (objKeys is int)
			{
				SaveStateValue("CurrentStatusCheckMode" , "Update");
				comp.ActivityDetailTypeKey = (int)objKeys;
				result = comp.LoadByKey();
			}
			
			if (result.IsSuccess)
			{
				SaveStateValue("CurrentPage","ActivityViewer.aspx");
				result = OpenModalWindow(PageUrl, 700, 356, "Activity Details");
			}
			
			return result;
		}

		protected override void CleanUpStateSettings()
		{
			base.CleanUpStateSettings();

			ClearStateValue("ActivityKey");
			ClearStateValue("CurrentStatusCheckMode");
			ClearStateValue("CurrentPage");
			ClearStateValue("IsPageDeleted");
			ClearStateValue(m_CLASSNAME);
			ClearStateValue(m_IsNew);
			this.ClearStateValue("PopupSession");
			this.ClearStateValue("ActCondition");
		}

		protected override Result InitialLoad()
		{
			Result result = Result.Success;
			
			if (result.IsSuccess)
			{
				// The comments control is made editable only when the viewed page's name contains
				// MilestoneEditDetails.
				if (VContext.Page.ViewPage.ToString().IndexOf("MilestoneEditDetails") >= 0)
				{
					HTMLComments htmlComments = (HTMLComments)FindControl("HTMLComments1");
					if (htmlComments != null)
					{
						htmlComments.DisabledCanEdit = false;
						htmlComments.ReadOnly = false;
						htmlComments.Enabled = true;
					}
				}
			}
			return result;
		}
		protected override Result InitialLoad(string sType)
		{
			Result result = Result.Success;
			IActivityDetailType comp = (IActivityDetailType)CompList.GetByID(bo_MSDetailType);
			
			// With a null type, the comments control is made editable whatever page is shown.
			if (sType == null)
			{
				HTMLComments htmlComments = (HTMLComments)FindControl("HTMLComments1");
				if (htmlComments != null)
				{
					htmlComments.DisabledCanEdit = false;
					htmlComments.ReadOnly = false;
					htmlComments.Enabled = true;
				}		
			}
			return result;
		}

		/// To always show selection fields
		public Result OnSelectAlwaysShow()
		{
			Result result = Result.Success;
			IActivityDetailType comp = (IActivityDetailType)CompList.GetByID(bo_MSDetailType);
			// The current formula text is parked in ActCondition before the field is blanked and
			// disabled, so OnDeSelectAlwaysShow can put it back; that method needs this one to
			// have run first.
			string Formula = comp.AddOnConditionFormula.HandlerDisplayName;
			SaveStateValue("ActCondition", Formula);
			comp.AddOnConditionFormula.HandlerDisplayName   = string.Empty;
			result = base.EnableControl(GetDecoratedName("ebConditionFormula"), false);
			return result;
		}
		/// To always show selection fields
		public Result OnDeSelectAlwaysShow()
		{
			Result result = Result.Success;
			IActivityDetailType comp = (IActivityDetailType)CompList.GetByID(bo_MSDetailType);
			string Formula = GetStateValue("ActCondition").ToString();
			comp.AddOnConditionFormula.HandlerDisplayName = Formula;
			result = base.EnableControl(GetDecoratedName("ebConditionFormula"), true);
			return result;
		}
		public override Result OnSaveDetailType()
		{
			Result result = Result.Success;
			// Nothing is saved if page validation fails.
			if (ValidatePageControls() )
			{				
				if ((bool)this.GetStateValue(m_IsNew))
				{
				
					IActivityDetailType comp = (IActivityDetailType)CompList.GetByID(bo_MSDetailType);
					if (comp != null)
					{
						comp.Activity.ActivityDefinitionKey = (int)GetStateValue("ActivityKey");
						// The add and the collection insert share the AddType transaction. It is
						// committed, and the dialog closed, only when both succeed; any other
						// outcome rolls it back.
						comp.BeginTransaction("AddType");
						result = comp.Add();
						if (result.IsSuccess)
						{
							IActivityDetailTypeCollection compMSDetailTypeCol = (IActivityDetailTypeCollection)CompList.GetByID(bo_MSDetailTypeCol);
							if (compMSDetailTypeCol != null)
							{
								result = compMSDetailTypeCol.Add(comp);
								if (result.IsSuccess)
								{
									comp.CommitTransaction("AddType");
									CloseModalView();
								}
								else
								{
									comp.RollBackTransaction("AddType");
								}
							}
							else
							{
								comp.RollBackTransaction("AddType");
							}
						}
						else
						{
							comp.RollBackTransaction("AddType");
						}
					}
				}
				else
				{
					IActivityDetailType comp = (IActivityDetailType)CompList.GetByID(bo_MSDetailType);
					if (comp != null)
					{			
					
						string formdisname = GetDecoratedName("ebConditionFormula");
						string FormulaDisplay = (string)GetControlValue(formdisname);
						comp.AddOnConditionFormula.HandlerDisplayName = FormulaDisplay;
						// An empty formula field loads handler key 1; otherwise the handler is
						// loaded by ID, and that load's result is then replaced by the update's
						// result.
						if(FormulaDisplay.Length == 0)
						{
							comp.AddOnConditionFormula.HandlerKey = 1;
							comp.AddOnConditionFormula.LoadByKey();
						}
						else
						{
							result = comp.AddOnConditionFormula.LoadByID();
						}
						comp.BeginTransaction("UpdateMSType");
						result = comp.Update();
						if (result.IsSuccess)
						{
							comp.CommitTransaction("UpdateMSType");
								
							//--------------------------------------------
							// Remove the file if the file class returned is empty.
							// In the rule, if pages have been deleted, the files will
							// be removed also.
							//--------------------------------------------
							string fileName = (string)GetControlValue(m_CLASSNAME);
							// A page extension is removed only when the class name field came back
							// empty and the wizard reported page deletion. The name removed is the
							// one held in state, set by InitView or by the wizard callback.
							if (fileName.Length == 0)
							{
								if ((bool)this.GetStateValue("IsPageDeleted"))
								{
									this.RemoveAgencyPageExtension( (string)this.GetStateValue(m_CLASSNAME));
								}
							}							
						}
						else
						{
							comp.RollBackTransaction("UpdateMSType");
						}
						
						if (result.IsSuccess)
						{
							result += CloseModalView();
						}
					}
				}
			}
			return result;
		}
		public Result OnDetailConditionFormulaPopup()
		{
			Result result = Result.Success;
			SaveStateValue("PopupSession", VContext.SourceID);
			// DetailConditionFormulaPopupClosed is the callback that receives the popup's grid
			// state.
			result = CallChildApplet("Welririx.WorkManagement.ConditionFormulaPopupApplet",
								new EventDelegate(this.DetailConditionFormulaPopupClosed),
								true,"Welririx.WorkManagement.ActivityDetailType","IncludeAssociatedDetail",-1,"Formula Popup",0,0,0);
			return result;
		}
		public Result OnConditionFormulaChange()
		{
			Result result = Result.Success;
			IActivityDetailType comp = (IActivityDetailType)CompList.GetByID(bo_MSDetailType);
			if(comp != null )
			{
				// A blank or whitespace-only display name clears the whole attached formula.
				if(comp.AddOnConditionFormula.HandlerDisplayName.Trim().Length == 0)
				{
					result += comp.AddOnConditionFormula.Clear();
				}
			}
			return result;
		}	
		
		public Result DetailConditionFormulaPopupClosed(params object[] val)
		{
			string formDispName = GetDecoratedName("ebConditionFormula");
			
			IActivityDetailType comp = (IActivityDetailType)CompList.GetByID(bo_MSDetailType);

			// Only a GridState first argument is used. For a selected key of "7", the handler key
			// becomes 7; keys of 1 or less are not assigned, though the dispName cell of the first
			// selected row is still copied to the field.
			if (val != null && val.Length > 0 && val[0] is GridState )
			{
				GridState state = val[0] as GridState;
				if (state != null && state.SelectedKey != null)
				{
					int formKey = int.Parse(state.SelectedKey.ToString());
					if (formKey > 1 && comp != null)
					{
						comp.AddOnConditionFormula.HandlerKey = formKey; 
					}
					// AddOnConditionFormulaDispName
					if( formDispName != null)
					{
						return SetControlValue(formDispName, state.SelectedRows[0].Cells["dispName"].Value.ToString()); 
					}
				}
			}
			return Result.Success;
		}	
		public void OnPage()
		{
			IActivityDetailType comp = (IActivityDetailType)CompList.GetByID(bo_MSDetailType);
	
			// MilestoneDetailWizardClosed receives the wizard's result.
			CallChildApplet("Welririx.WorkManagement.MilestoneDetailWiz", new EventDelegate(this.MilestoneDetailWizardClosed), comp);
		}

		public Result MilestoneDetailWizardClosed(params object[] val)
		{
			Result result = Result.Success;
			// Needs at least two values, and val[0], the new class name, is always applied. When
			// val[1] equals 4, a third value must be present: the deletion flag is set and val[2]
			// is stored as the class name that OnSaveDetailType may remove.
			if (val.Length > 1)
			{
				IActivityDetailType comp = (IActivityDetailType)CompList.GetByID(bo_MSDetailType);
				if (comp != null)
				{
					if ((int) val[1] == 4)
					{
						SaveStateValue("IsPageDeleted", true);
						SaveStateValue(m_CLASSNAME, (string)val[2]);
					}
					
					comp.ClassName = (string)val[0];
				}
			}
			return result;
		}
	}
}
