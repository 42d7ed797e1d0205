using System;
using System.Web;
using System.Security.Principal;
using System.Resources;
using System.Collections.Generic;
using System.Threading.Tasks;
using Welririx.Core;
using Welririx.Core.Data;
using Welririx.Core.Business;
using Welririx.Core.Security;
using Welririx.Core.Metadata;
using Welririx.UI.Facade;
using Welririx.UI.Web;
using Welririx.UI.Web.Events;
using Welririx.UI.Web.Controls;
using Welririx.UI.Web.Viewers;
using Welririx.UI.Web.Applets;
using Welririx.WorkManagement;

namespace Welririx.WorkManagement
{
	// ********************************************************************
	/// <summary>
	/// Maintain WorkManagement Activity Task schedules
	/// </summary>
	public class ActivityTaskApplet : Welririx.UI.Web.ChildVisualApplet
	{
		//Local variables
		private const string bo_TASKDEFN = "TaskDefinition";
		private const string bo_TASKDEFNCOL = "TaskDefinitionCollection";

		protected const string bo_Milestone = "Milestone";
		protected const string bo_MilestoneCol = "MilestoneCol";
		protected const string bo_MilestoneTask = "MilestoneTask";
		protected const string bo_MilestoneTaskCol = "MilestoneTaskCollection";

		private const string m_csDefaultPage = "/ActivityTask.aspx";
		private const string m_jobClassCodeGrdColumn = "gridJobClassification";
		private const string msg_DuplicateJobCode = "DuplicateJobClassification";

		/// <summary>
		/// Gets the Url of the page that will display the component record(s).
		/// This value is used to load the content in an iframe with ID="AppletViewId".
		/// </summary>
		protected override string PageUrl
		{
			get { return this.PagePath + m_csDefaultPage; }
		}


		/// <summary>
		/// Sets default values for applet
		/// </summary>
		/// <returns></returns>
		protected override Result SetDefaultValues()
		{
			Welririx.Core.Result result = Welririx.Core.Result.Success;
			result = base.SetDefaultValues();

			if(result.IsSuccess)
			{
				// The component list is emptied and refilled with one blank task, so earlier edits
				// are discarded.
				result = this.CompList.Clear();
				if(result.IsSuccess)
				{
					ITaskDefinition task = (ITaskDefinition)this.NewComponent(typeof(TaskDefinition).FullName);
					this.CompList.Add(task, bo_TASKDEFN);
				}
			} // if(result.IsSuccess)

			return result;
		}


		/// <summary>
		/// Gets called when InitLView is closed using Esc or X buttons, not in regular OK/Cancel operation
		/// </summary>
		public Welririx.Core.Result OnTaskClose()
		{
			return this.CloseView(null);
		}

		/// <summary>
		/// Initialize View using the current applet property values.
		/// This method is called after calling StartApplet / TransferControl
		/// </summary>
		public override Welririx.Core.Result InitView()
		{
			String nTabName = "ActivityTask";
			base.LoadLocalString(ref nTabName, nTabName);
			Result result = OpenModalWindow(this.PageUrl, 300, 3761, nTabName);

			return result;
		}

		/// <summary>
		/// Initialize View using the current applet and the specified object keys
		/// </summary>
		/// <remarks>
		/// The key is either the task definition to edit or the key of the
		/// task definition to load.</remarks>
		/// <param name="objKeys">Key values of the row containing the values</param>
		public override Welririx.Core.Result InitView(object objKeys)
		{
			//result contains the success of all KeyValuePair's
			Welririx.Core.Result result = null;

			ITaskDefinition taskDefinition = (ITaskDefinition)this.CompList.GetByID(bo_TASKDEFN);
			IMilestoneTask milestoneTask = (IMilestoneTask)this.CompList.GetByID(bo_MilestoneTask);

			if(objKeys is ITaskDefinition)
			{
				ITaskDefinition taskDef = (ITaskDefinition)objKeys;
				taskDefinition.TaskDefinitionKey = taskDef.TaskDefinitionKey;
				this.SaveStateValue("ActivityKey", taskDef.ParentActivity.ActivityDefinitionKey);
				result = taskDefinition.LoadByKey();
				// Keys below 2 are treated as unsaved tasks, including the key 1 set on a copy.
				// Such a task has no stored safety messages to load, so its list is cleared
				// instead.
				if(taskDefinition.TaskDefinitionKey < 2)
				{
					result += taskDefinition.SafetyMessagesTaskDef.Clear();
				}
				else
				{
					result += this.LoadSafetyMessageCollection();
				}
			}
			else if(objKeys is int)
			{
				taskDefinition.TaskDefinitionKey = (int)objKeys;
				result = taskDefinition.LoadByKey();
			}

			String nTabName = "ActivityTask";
			base.LoadLocalString(ref nTabName, nTabName);
			if (result.IsSuccess == true)
			{
				result = this.OpenModalWindow(this.PageUrl, 750, 511, nTabName);
			}
			return result;
		}

		/// <summary>
		/// Method call before starting a different activity.  This method is used
		/// to perform additional clean up operations required when switching 
		/// activities on a workspace.
		/// </summary>
		protected override void CleanUpStateSettings()
		{
			base.CleanUpStateSettings();
			// These state keys belong to this applet and must not leak into another activity.
			this.ClearStateValue("ActivityKey");
			this.ClearStateValue("PopupSession");
		}

		/// <summary>
		/// Allows additional processing after the Activity is loaded.
		/// This method is called after calling StartApplet.
		/// </summary>
		protected override Result InitialLoad()
		{
			Welririx.Core.Result result = Welririx.Core.Result.Success;
			if(result.IsSuccess)
			{
				// The current view page name decides which page is being set up: the summary page
				// or the task editor.
				if(this.VContext.Page.ViewPage.ToString().IndexOf("PostCreateTask") >= 0)
				{
					string sTemp = "";
					result = GetSummaryString(out sTemp);
					if(result.IsSuccess)
					{
						SubProcessBox NewSummarySubProcessBox = (SubProcessBox)this.FindControl("SummarySubProcessBox");
						NewSummarySubProcessBox.Inner = sTemp;
					}
				}
				else if(this.VContext.Page.ViewPage.ToString().IndexOf("ActivityTask") >= 0)
				{
					TabPane tbpTaskInfo = (TabPane)this.FindControl("tpnTaskInfo");
					EditBox POF = (EditBox)this.FindControl("ebProbabilityOfUse");

					ITaskDefinition m_TaskDef = (ITaskDefinition)this.CompList.GetByID(bo_TASKDEFN);
					// The stored fraction is shown as a percentage, so 0.25 is displayed as "25".
					// CreateTaskSaveRule divides it by 100 again.
					POF.Text = Convert.ToString(m_TaskDef.ProbabilityOfUse * 100);

					foreach(TabPage tp in tbpTaskInfo.Pages)
					{
						tp.AppletId = this.Context.InstanceId;
						switch(tp.ID)
						{
							case "tpgComments":
								result = tp.LoadContent(this.PagePath + "/Comments.ascx");
								HTMLComments Comments = (HTMLComments)this.FindControl("HTMLComments1");
								if(Comments != null)
								{
									// The comments control binds to the task's Comments property.
									Comments.Bind = "TaskDefinition.Comments";
								}
								result = tp.LoadContent(this.PagePath + "/Comments.ascx");
								break;
							default:
								break;
						} // switch

					} //foreach

					HTMLComments comm_WO = (HTMLComments)this.FindControl("HTMLComments1");
					if(comm_WO != null)
					{
						comm_WO.DisabledCanEdit = false;
						comm_WO.ReadOnly = false;
						comm_WO.Enabled = true;
					}

				}
			}



			return result;
		}

		/// <summary>
		/// Initialize Tabpane.
		/// This method is called after calling InitView.
		/// </summary>
		protected override Result InitialLoad(string sType)
		{
			Welririx.Core.Result result = Welririx.Core.Result.Success;
			ITaskDefinition m_ParentTaskDef = (ITaskDefinition)this.CompList.GetByID(bo_TASKDEFN);
			if(sType == null)
			{
				TabPane tpnTaskInfo = (TabPane)this.FindControl("tpnTaskInfo");
				if(tpnTaskInfo != null)
				{
					tpnTaskInfo.ReferenceValue = sType;
				}
				foreach(TabPage tp in tpnTaskInfo.Pages)
				{
					tp.AppletId = this.Context.InstanceId;
					switch(tp.ID)
					{
						case "tpgComments":
							result = tp.LoadContent(this.PagePath + "/Comments.ascx");
							HTMLComments Comments = (HTMLComments)this.FindControl("HTMLComments1");
							if(Comments != null)
							{
								Comments.Bind = "TaskDefinition.Comments";
							}
							result = tp.LoadContent(this.PagePath + "/Comments.ascx");
							break;
						default:
							break;
					} // switch
				} //foreach
				HTMLComments comm_Milestone = (HTMLComments)this.FindControl("HTMLComments1");
				if(comm_Milestone != null)
				{
					comm_Milestone.DisabledCanEdit = false;
					comm_Milestone.ReadOnly = false;
					comm_Milestone.Enabled = true;
				}
			}
			return result;
		}

		/// <summary>
		/// Occurs when the user switches tab pane pages.
		/// </summary>
		/// <param name="keys">Array containing Tab ID and Tab Page ID</param>
		public Result SwapTabPaneRule(params object[] keys)
		{
			Welririx.Core.Result result = Welririx.Core.Result.NoDataFound;
			String fileName = "";
			String strKeys = (String)keys[0];

			switch(strKeys)
			{
				case "tpgComments":
					fileName = "/Comments.ascx";
					break; // case

				case "tpgContractors":
					fileName = "/TaskContractors.ascx";
					break; // case

				case "tpgLabors":
					fileName = "/TaskLabors.ascx";
					break; // case

				case "tpgMaterial":
					fileName = "/TaskMaterial.ascx";
					break; // case

				case "tpgTools":
					fileName = "/TaskTools.ascx";
					break; // case

				case "tpgVehicles":
					fileName = "/TaskVehicles.ascx";
					break; // case

				case "tpgExtraItems":
					fileName = "/TaskExtraItems.ascx";
					break; // case

				case "tpgPlantEquipments":
					fileName = "/TaskPlantEquipments.ascx";
					break; // case

				case "tpgFleetEquipments":
					fileName = "/TaskFleetEquipments.ascx";
					break; // case

				case "tpgSafetyMessages":
					fileName = "/TaskSafetyMessage.ascx";
					break; // case

				default:
					break; // default
			} // switch

			if(fileName.Length > 0 && fileName != null)
			{
				result = this.FillTab(this.VContext.SourceID, strKeys, this.PagePath + fileName);
			} // if

			if(strKeys == "tpgComments")
			{
				HTMLComments comm_Milestone = (HTMLComments)this.FindControl("HTMLComments1");
				if(comm_Milestone != null)
				{
					comm_Milestone.DisabledCanEdit = false;
					comm_Milestone.Enabled = true;
				}
			}
			else if(strKeys == "tpgSafetyMessages")
			{
				ITaskDefinition taskDef = (ITaskDefinition)this.CompList.GetByID(bo_TASKDEFN);
				Grid gridSafetyMessage = (Grid)this.FindControl("gdSafetyMessage");

				if(gridSafetyMessage != null && taskDef != null)
				{
					// New safety message rows default to the task's activity.
					gridSafetyMessage.Columns["gcActivityKey"].DefaultValue = taskDef.ParentActivity.ActivityDefinitionKey.ToString();
				}
			}

			return result;
		} // SwapTabPaneRule


		/// <summary>
		/// Opens a popup window for Task Definition lookup, passing in an empty template component
		/// </summary>
		public Result TaskDefinitionPopupSearch()
		{
			Result result = Result.Success;
			Object[] aoKeys = new Object[1];

			aoKeys[0] = true;

			// save the name of the Popup Session Key in the state, so that after post back, it knows where to refresh the page.
			this.SaveStateValue("PopupSession", VContext.SourceID);
			result = CallChildApplet("Welririx.WorkManagement.TaskDefinitionPopupApplet",
			                         new EventDelegate(TaskDefinitionPopupClosed),
			                         aoKeys);
			return result;
		}

		/// <summary>
		/// Copies the selected task definition and its resources into the current task
		/// </summary>
		public Result TaskDefinitionPopupClosed(params Object[] val)
		{
			Result result = Result.Success;

			// Check for no rows
			if(val == null || val.Length == 0)
			{
				return result;				// close dialog
			}

			ITaskDefinition selTask = (ITaskDefinition)this.NewComponent(typeof(TaskDefinition).FullName);
			ITaskDefinition newTaskDef = (ITaskDefinition)this.CompList.GetByID(bo_TASKDEFN);

			selTask.TaskDefinitionKey = (int)val[0];
			result = selTask.LoadByKey();
			
			// After the header is copied, each child row is rebuilt as a new component. This way,
			// saving adds new rows instead of reusing the source task's rows.
			newTaskDef.CopyFrom(selTask, false, false);
			// Key 1 marks the copy as unsaved, so CreateTaskSaveRule adds it as a new task and
			// does not overwrite the task it was copied from.
			newTaskDef.TaskDefinitionKey = 1;
			this.SetControlValue(this.GetDecoratedName("ebProbabilityOfUse"), (selTask.ProbabilityOfUse * 100).ToString());

			ITaskLabor labor;
			foreach(ITaskLabor oldLabor in selTask.LaborTasks)
			{
				labor = (ITaskLabor)this.NewComponent(typeof(TaskLabor).FullName);
				labor.CrewType = oldLabor.CrewType;
				labor.JobClassification = oldLabor.JobClassification;
				labor.RequiredQuantity = oldLabor.RequiredQuantity;
				labor.StandardCompletionHours = oldLabor.StandardCompletionHours;
				newTaskDef.LaborTasks.Add(labor);
			}
			ITaskMaterial material;
			foreach(ITaskMaterial oldMaterial in selTask.TaskMaterials)
			{
				material = (ITaskMaterial)this.NewComponent(typeof(TaskMaterial).FullName);
				material.RequiredMaterial = oldMaterial.RequiredMaterial;
				material.RequiredQuantity = oldMaterial.RequiredQuantity;
				newTaskDef.TaskMaterials.Add(material);
			}
			ITaskTool tool;
			foreach(ITaskTool oldTool in selTask.TaskTools)
			{
				tool = (ITaskTool)this.NewComponent(typeof(TaskTool).FullName);
				tool.QuantityRequired = oldTool.QuantityRequired;
				tool.StandardUsage = oldTool.StandardUsage;
				tool.Tool = oldTool.Tool;
				newTaskDef.TaskTools.Add(tool);
			}
			ITaskVehicle vehicle;
			foreach(ITaskVehicle oldVehicle in selTask.TaskVehicles)
			{
				vehicle = (ITaskVehicle)this.NewComponent(typeof(TaskVehicle).FullName);
				vehicle.QuantityRequired = oldVehicle.QuantityRequired;
				vehicle.RequiredVehicleType = oldVehicle.RequiredVehicleType;
				vehicle.StandardUsageTime = oldVehicle.StandardUsageTime;
				newTaskDef.TaskVehicles.Add(vehicle);
			}
			ITaskExtraItem item;
			foreach(ITaskExtraItem oldItem in selTask.TaskExtraItems)
			{
				item = (ITaskExtraItem)this.NewComponent(typeof(TaskExtraItem).FullName);
				item.ExtraItem = oldItem.ExtraItem;
				item.QuantityRequired = oldItem.QuantityRequired;
				item.StandardUsageTime = oldItem.StandardUsageTime;
				newTaskDef.TaskExtraItems.Add(item);
			}
			ITaskPlantEquipment plantEquipment;
			foreach(ITaskPlantEquipment oldPlantEqu in selTask.TaskPlantEquUnits)
			{
				plantEquipment = (ITaskPlantEquipment)this.NewComponent(typeof(TaskPlantEquipment).FullName);
				plantEquipment.EquipmentType = oldPlantEqu.EquipmentType;
				plantEquipment.QuantityRequired = oldPlantEqu.QuantityRequired;
				plantEquipment.StandardUsageTime = oldPlantEqu.StandardUsageTime;
				newTaskDef.TaskPlantEquUnits.Add(plantEquipment);
			}
			ITaskFleetEquipment fleetEquipment;
			foreach(ITaskFleetEquipment oldFleetEqu in selTask.TaskFleetEquUnits)
			{
				fleetEquipment = (ITaskFleetEquipment)this.NewComponent(typeof(TaskFleetEquipment).FullName);
				fleetEquipment.EquipmentType = oldFleetEqu.EquipmentType;
				fleetEquipment.QuantityRequired = oldFleetEqu.QuantityRequired;
				fleetEquipment.StandardUsageTime = oldFleetEqu.StandardUsageTime;
				newTaskDef.TaskFleetEquUnits.Add(fleetEquipment);
			}
			IActivitySafetyMessage safetyMessage;
			foreach(IActivitySafetyMessage oldSafetyMessage in selTask.SafetyMessagesTaskDef)
			{
				safetyMessage = (IActivitySafetyMessage)this.NewComponent(typeof(ActivitySafetyMessage).FullName);
				// Copied safety messages are attached to the activity being edited, not to the
				// source task's activity.
				safetyMessage.ActivityKey.ActivityDefinitionKey = (int)this.GetStateValue("ActivityKey");
				safetyMessage.SortOrder = oldSafetyMessage.SortOrder;
				safetyMessage.Code.Code = oldSafetyMessage.Code.Code;
				safetyMessage.Comments = oldSafetyMessage.Comments;
				safetyMessage.ExpireDate = oldSafetyMessage.ExpireDate;
				newTaskDef.SafetyMessagesTaskDef.Add(safetyMessage);
			}
			ITaskContractor contractor;
			foreach(ITaskContractor oldContractor in selTask.TaskContractors)
			{
				contractor = (ITaskContractor)this.NewComponent(typeof(TaskContractor).FullName);
				contractor.ContractorType = oldContractor.ContractorType;
				contractor.Rate = oldContractor.Rate;
				contractor.StandardUsageHours = oldContractor.StandardUsageHours;
				newTaskDef.TaskContractors.Add(contractor);
			}

			return result;
		} // TaskDefinitionPopupClosed

		/// <summary>
		/// Saves the task definition, updating an existing task or adding a new one
		/// </summary>
		public virtual Welririx.Core.Result CreateTaskSaveRule()
		{

			Welririx.Core.Result result = Welririx.Core.Result.Success;
			IMilestone milestone = (IMilestone)this.NewComponent("Welririx.WorkManagement.Milestone");

			ITaskDefinition taskDef = (ITaskDefinition)this.CompList.GetByID(bo_TASKDEFN);

			String strProbUse = this.GetControlValue(base.GetDecoratedName("ebProbabilityOfUse")) as string;
			if(strProbUse == "")
			{
				taskDef.ProbabilityOfUse = 0;
			}
			else
			{
				taskDef.ProbabilityOfUse =  Convert.ToDouble(strProbUse) / 100;
			}

			// This reads the activity key saved in InitView. If no key was saved, the key is 0.
			int key = Converter.CastToInt(this.GetStateValue("ActivityKey"));

			// Check for the case where we are already saved and we are editing
			if (taskDef.TaskDefinitionKey > 1 && key == taskDef.ParentActivity.ActivityDefinitionKey)
			{
				ITaskDefinition originalTaskDef  = (ITaskDefinition)this.NewComponent("Welririx.WorkManagement.TaskDefinition");
				bool bLoad = true;

				// The existing record is looked up by task code and parent activity, not by key.
				originalTaskDef.TaskCode = taskDef.TaskCode;
				
				//we need to load the activity definition too, of course.  We can either do it here,
				//or the consumer can load it (it would be best if it did, to avoid another DB hit).
				IActivityDefinition activity = (IActivityDefinition)this.NewComponent("Welririx.WorkManagement.ActivityDefinition");
				activity.ActivityDefinitionKey = key;
				activity.LoadByKey();
				originalTaskDef.ParentActivity = activity;

				result = originalTaskDef.Load();

				// If we loaded a record, but its not the one we have.
				// Then we have duplicate generic unit code
				if (result.IsSuccess && 
					!result.IsNoDataFound && 
					originalTaskDef.TaskDefinitionKey != taskDef.TaskDefinitionKey)
				{
					result = this.Page.AddCommand(new CmdSetValidationMsg("ebTaskCode",taskDef.TaskCode + " is already taken."));
					bLoad = false;
				}

				if(bLoad == true)
				{
					// update existing task
					result += taskDef.GetProvider().BeginTransaction("UpdateTask");

					if(result.IsSuccess)
					{
						result += taskDef.Update();
					}

					if(result.IsSuccess)
					{
						result += taskDef.GetProvider().Commit("UpdateTask");

						result += this.SetViewPage(this.PagePath + "/PostCreateTask.aspx?Msg=was successfully updated.");
					}
					else
					{
						taskDef.GetProvider().Rollback("UpdateTask");
						this.OpenMessageBox("Task ( " + taskDef.TaskCode + " ) update failed.");

					}
				}

			}
			else // Saving for a new record, so we are checking for editted or duplicated records
			{
				if(this.ValidatePageControls())
				{
					// check if unit id is already in DB
					if(DoesUnitIDExist(taskDef.TaskCode) == false)
					{
						// This makes Add also insert the child collections, such as labor,
						// materials and safety messages, including those filled by a copy.
						taskDef.ProcessCollectionsRecursively = true;
						// Without an activity key nothing is added and no message is shown.
						if(this.GetStateValue("ActivityKey") != null)
						{
							IActivityDefinition ActivityDef = (IActivityDefinition)this.NewComponent("Welririx.WorkManagement.ActivityDefinition");
							ActivityDef.ActivityDefinitionKey = key;
							ActivityDef.LoadByKey();
							if(result.IsSuccess)
							{
								taskDef.ParentActivity = ActivityDef;
								result += taskDef.GetProvider().BeginTransaction("AddTask");
								if (result.IsSuccess)
								{
									result += taskDef.Add();							
								}
							}				

							String strAction = "";
							if(result.IsSuccess)
							{
								result += taskDef.GetProvider().Commit("AddTask");
								strAction = "was successfully created.";
								result += this.SetViewPage(this.PagePath + "/PostCreateTask.aspx?Msg=" + strAction);
							}
							else
							{
								taskDef.GetProvider().Rollback("AddTask");
								this.OpenMessageBox("Task ( " + taskDef.TaskCode + " ) creation failed.");
							}
						}
					}
					else
					{
						result = this.Page.AddCommand(new CmdSetValidationMsg("ebTaskCode",taskDef.TaskCode + " is already taken."));
					} // else
				} // if(this.ValidatePageControls())
			}
			return result;
		}

		/// <summary>
		/// Gets Summary String for Post creation page
		/// </summary>
		private Result GetSummaryString(out string sTemp)
		{
			Welririx.Core.Result result = Welririx.Core.Result.Success;
			sTemp = "";
			String sPosMsgs = "Post Task Added";
			result = LoadLocalString(ref sPosMsgs, "PostTaskAdded");

			String strTaskName = "Task Time Limit";
			String strWOName = "";
			String sTime = "";
			String sComments = "";

			ITaskDefinition m_TaskDef = (ITaskDefinition)this.CompList.GetByID(bo_TASKDEFN);
			if(m_TaskDef != null)
			{
				strWOName = m_TaskDef.Description;  // Get the strWOName from applet instead of recalling db
				DateTime sTimeTemp = m_TaskDef.ExpireDate;
				// A year of 1 means the date was never set, so a blank is shown instead.
				if(sTimeTemp.Year > 1)
				{
					sTime = m_TaskDef.ExpireDate.ToString();
				}
				else
				{
					sTime = " ";
				}
				sComments = m_TaskDef.Comments;
				result = LoadLocalString(ref strTaskName, "TaskTimeLimit");

				
				// The localized text takes days, hours and minutes as {0}, {1} and {2}.
				strTaskName = String.Format(strTaskName, m_TaskDef.StandardCompletionDays, m_TaskDef.StandardCompletionHours,m_TaskDef.StandardCompletionMinutes);

				if(result.IsSuccess && result.IsSuccess)
				{
					// The summary text takes expire date, description, time limit and comments as
					// {0} to {3}.
					sTemp = String.Format(sPosMsgs, sTime, strWOName, strTaskName, sComments);
				}
			}//if
			return result;
		}
		///
		/// Restore to activity page in regular creation
		///
		public Result RestartProcess()
		{
			Result result = Result.Success;
			// This resets the components to a blank task before returning to the editor page.
			result = SetDefaultValues(); //this will reset all the components
			result = this.SetViewPage(this.PagePath + m_csDefaultPage);
			if(result.IsSuccess)
			{
				result = this.SetViewPage(this.PagePath + m_csDefaultPage);
			}
			return result;
		} // RestartProcess

		///
		/// check if Task ID is already used in the activity or not
		///
		protected bool DoesUnitIDExist(string UnitID)
		{
			ITaskDefinitionCollection taskDefCol = (ITaskDefinitionCollection) NewComponent("Welririx.WorkManagement.TaskDefinitionCollection");
			int key = Converter.CastToInt(this.GetStateValue("ActivityKey"));

			if(taskDefCol != null)
			{
				Result result = Result.Success;
				taskDefCol.ParentActivity = key;
				result = taskDefCol.Load(true);
				if (result.IsSuccess)
				{
					foreach (ITaskDefinition task in taskDefCol)
					{
						if (task.TaskCode == UnitID)
						{
							return true;
						}
					}
				}
			}
			return false;
		} // DoesUnitIDExist

		///
		/// Returns to the activity task page
		///
		public Result UpdateTaskofActivity(params Object[] Keys)
		{
			Result result = Result.Success;
			if(result.IsSuccess)
			{
				// SetViewPage returns a failed result only if an component parameter is needed.
				result = SetViewPage(this.PagePath + m_csDefaultPage);
			}
			return result;
		} // UpdateTaskofActivity

		public Result OpenPartNumberPopup()
		{
			string sValueInField = this.GetControlValueContaining(this.VContext.SourceID).ToString();
			return this.CallChildApplet("Welririx.Inventory.Setup.PartPopupApplet",
			                           new EventDelegate(PartNumberPopupClosed),
			                           new object[] { sValueInField });
		}

		public Result PartNumberPopupClosed(params Object[] info)
		{
			Result result = Result.Success;
			// A bool first value is not taken as a part key. Any other value is written into the
			// material grid.
			if(info != null && info.Length > 0 && (!(info[0] is bool)))
			{
				String PartKey = info[0].ToString();

				string sGridName = this.GetDecoratedName("GridTaskMaterial");
				GridState gridTool = (GridState)this.GetControlValue(sGridName);

				// The chosen part goes into the row currently being edited.
				gridTool.SetCellValue("_EDITOR_RECORD_", gridTool.Columns["gridRequiredMaterial"], PartKey);
			}
			return result;
		} //PartNumberPopupClosed

		/// <summary>
		/// Updates grid rows, rejecting duplicate job classifications on the labor grid
		/// </summary>
		/// <param name="grid"></param>
		/// <returns></returns>
		protected override Welririx.Core.Result UpdateGridRows(GridState grid)
		{
			Result result = Result.Success;
			if(grid != null && grid.ID.IndexOf("GridTaskLabor") > -1)
			{
				// Labor rows are saved only when their job classification is not already used.
				// Otherwise the validation message set by the check is shown.
				bool lb_DupcodeExist = CheckDuplicateJobClassificationCode(grid, m_jobClassCodeGrdColumn);
				if(result.IsSuccess && !lb_DupcodeExist)
				{
					result += base.UpdateGridRows(grid);
				}
			}
			else
			{
				result = base.UpdateGridRows(grid);
			}
			return result;
		} //UpdateGridRows

		/// <summary>
		/// Adds grid rows, validating safety messages and labor job classifications
		/// </summary>
		/// <param name="grid"></param>
		/// <returns></returns>
		protected override Welririx.Core.Result AddGridRows(GridState grid)
		{
			Result result = Result.Success;
			if(grid != null && grid.ID.IndexOf("gdSafetyMessage") > -1)
			{
				result = CheckExpireDate(grid, "gcExpireDate");
				// NoDataFound from CheckExpireDate blocks the add, both for a past expire date and
				// when there are no added rows.
				if(!result.IsNoDataFound)
				{
					result = base.AddGridRows(grid);
					//Set Sort order for safety messages
					IActivitySafetyMessageCollection safetyMessage = (IActivitySafetyMessageCollection)grid.DataSource;
					if(result.IsSuccess && safetyMessage != null)
					{
						foreach(IActivitySafetyMessage oSafetyMessage in safetyMessage)
						{
							if(oSafetyMessage.SortOrder == 0)
							{
								// A new message gets the current count as its sort order, which
								// puts it last. With three messages, the new one gets 3.
								oSafetyMessage.SortOrder = safetyMessage.Count;
								result = oSafetyMessage.BeginTransaction("SAVEPT_SAFETY");
								if(result.IsSuccess)
								{
									result += oSafetyMessage.Update();
									if (result.IsSuccess)
									{
										result += oSafetyMessage.CommitTransaction("SAVEPT_SAFETY");
									}
									else
									{
										result += oSafetyMessage.RollBackTransaction("SAVEPT_SAFETY");
									}
								}
							}
						}
					}
				}
			}
			else if(grid != null && grid.ID.IndexOf("GridTaskLabor") > -1)
			{
				bool lb_DupcodeExist = CheckDuplicateJobClassificationCode(grid, m_jobClassCodeGrdColumn);
				if(result.IsSuccess && !lb_DupcodeExist)
				{
					result += base.AddGridRows(grid);
				}
			}
			else
			{
				result = base.AddGridRows(grid);
			}
			return result;
		} //AddGridRows

		/// <summary>
		/// Binds added grid rows, validating safety messages and labor job classifications
		/// </summary>
		/// <param name="grid"></param>
		/// <param name="bContinue"></param>
		/// <returns></returns>
		protected override Welririx.Core.Result BindAddedGridRows(GridState grid, out bool bContinue)
		{
			Result result = Result.Success;
			bContinue = false;
			if(grid.ID.IndexOf("gdSafetyMessage") > -1)
			{
				result = CheckExpireDate(grid, "gcExpireDate");
				if(!result.IsNoDataFound)
				{
					result += base.BindAddedGridRows(grid, out bContinue);
					//Set Sort order for safety messages
					IActivitySafetyMessageCollection safetyMessages = (IActivitySafetyMessageCollection)grid.DataSource;
					foreach(IActivitySafetyMessage safetyMessage in safetyMessages)
					{
						// Every bound message is tied to the activity held in state.
						safetyMessage.ActivityKey.ActivityDefinitionKey = (int)this.GetStateValue("ActivityKey");
						if(safetyMessage.SortOrder == 0)
						{
							// New rows with no sort order are placed last, using the collection
							// count, as in AddGridRows.
							safetyMessage.SortOrder = safetyMessages.Count;
						}
					}
				} // if(!result.IsNoDataFound)
			}
			else if(grid != null && grid.ID.IndexOf("GridTaskLabor") > -1)
			{
				bool lb_DupcodeExist = CheckDuplicateJobClassificationCode(grid, m_jobClassCodeGrdColumn);
				if(result.IsSuccess && !lb_DupcodeExist)
				{
					result += base.BindAddedGridRows(grid, out bContinue);
				}
			}
			else if(grid != null && grid.ID.IndexOf("GridTaskMaterial") > -1)
			{
				result += base.BindAddedGridRows(grid, out bContinue);
			}
			else
			{
				result += base.BindAddedGridRows(grid, out bContinue);
			}
			return result;
		} //BindAddedGridRows

		/// <summary>
		/// Performs update of grid after rows are rearranged and closed
		/// </summary>
		/// <param name="args"></param>
		/// <returns></returns>
		public override Welririx.Core.Result GridRearrangeClosed(params object[] args)
		{
			Result result = Result.Success;
			ITaskDefinition taskDef = (ITaskDefinition)CompList.GetByID(bo_TASKDEFN);
			// Only a task already saved persists the new message order. An unsaved task keeps it
			// in memory until it is added.
			if(taskDef != null && taskDef.TaskDefinitionKey > 1)
			{
				result = taskDef.SafetyMessagesTaskDef.BeginTransaction("SafetyMessage");
				result = taskDef.SafetyMessagesTaskDef.UpdateAll();
				if (result.IsSuccess)
				{
					result += taskDef.SafetyMessagesTaskDef.CommitTransaction("SafetyMessage");
				}
				else
				{
					result += taskDef.SafetyMessagesTaskDef.RollBackTransaction("SafetyMessage");
				}
			}
			result += base.GridRearrangeClosed(args);
			return result;
		} //GridRearrangeClosed


		/// <summary>
		/// Checks that the expire date of an added row is not in the past
		/// </summary>
		/// <param name="grid"></param>
		/// <param name="expireColumn"></param>
		/// <returns></returns>
		public Result CheckExpireDate(GridState grid, string expireColumn)
		{
			Result result = Result.Success;
			if(grid != null && grid.AddedRows.Count > 0)
			{
				string sX = Converter.CastToString(grid.AddedRows[0].Cells[expireColumn].Value);
				DateTime dt = NullDefault.DateTimeDefault;
				// A value of one character or less is treated as no date, and the default date is
				// kept.
				if(sX.Length > 1)
				{
					if(!DateTime.TryParse(sX, out dt))
					{
						result = Result.NoDataFound;
						string invalidID = "SafetyMessage_InvalidExpireDate";
						result += this.LoadLocalString(ref invalidID, invalidID);
						result += this.SetValidationMessage(grid.ID + "!" + expireColumn, invalidID);
						return result;
					}
				}

				// Only dates before today are rejected. An empty date, held as the default value,
				// is allowed.
				if(dt < ServerApplication.GetDateToday() && dt != NullDefault.DateTimeDefault)
				{
					result = Result.NoDataFound;
					//save the key for the database search.
					string controlID = "SafetyMessage_InvalidExpireDate";
					result += this.LoadLocalString(ref controlID, controlID);
					result += this.SetValidationMessage(grid.ID + "!" + expireColumn, controlID);
				}
			}
			else
			{
				result = Result.NoDataFound;
			}
			return result;
		} //CheckExpireDate


		/// <summary>
		/// Checks whether the job classification of the added or updated row is already used
		/// </summary>
		/// <param name="grid"></param>
		/// <param name="codeGrdColumn"></param>
		/// <returns></returns>
		private bool CheckDuplicateJobClassificationCode(GridState grid, string codeGrdColumn)
		{
			bool bDup = NullDefault.BoolDefault;
			string strCode = NullDefault.StringDefault;
			int iTaskLaborKey = 0;

			if(grid != null)
			{
				if(grid.AddedRows.Count > 0 || grid.UpdatedRows.Count > 0)
				{
					// Only the first added row is checked, or the first updated row if nothing was
					// added.
					if (grid.AddedRows.Count > 0)
					{
						strCode = Converter.CastToString(grid.AddedRows[0].Cells[codeGrdColumn].Value);
					}
					else if (grid.UpdatedRows.Count > 0)
					{
						strCode = Converter.CastToString(grid.UpdatedRows[0].Cells[codeGrdColumn].Value);
					}

					ITaskLaborCollection taskLaborCol = (ITaskLaborCollection)grid.DataSource;
					if(taskLaborCol != null)
					{
						foreach(ITaskLabor taskLabor in taskLaborCol)
						{
							// The comparison ignores case. The stored code is trimmed but the
							// entered code is not.
							if(strCode.ToUpper().Equals(taskLabor.JobClassification.Code.Trim().ToUpper()))
							{
								// An updated row that matches its own record, found by key column,
								// is not a duplicate.
								if (grid.UpdatedRows.Count > 0)
								{
									iTaskLaborKey = Converter.CastToInt(grid.UpdatedRows[0].Cells["gcKeyColumn"].Value);
									if(iTaskLaborKey == taskLabor.TaskLaborKey)
									{
										break;
									}
								}
								bDup = true;
								string sMsg = this.LoadLocalString(msg_DuplicateJobCode);
								this.SetValidationMessage(grid.ID + "!" + codeGrdColumn, sMsg);
								break;
							}
						} //foreach
					}//if
				} //if
			}
			return bDup;
		} //CheckDuplicateCode

		public Result LoadSafetyMessageCollection()
		{
			Result result = Result.Success;
			string m_strModuleNumber = "WorkManagement";

			ITaskDefinition taskDef = (ITaskDefinition)CompList.GetByID(bo_TASKDEFN);
			if(taskDef != null)
			{
				DBOperativeCollection opColl0 = new DBOperativeCollection();
				DBOperativeCollection opColl1 = new DBOperativeCollection();
				DBOperativeCollection opCollInner = new DBOperativeCollection();

				DateTime dtToday = ServerApplication.GetDateToday();

				// Messages are limited to this task and activity. Both the message and its code
				// must not have expired; a null expire date counts as no expiry.
				opColl0.Add(new Welririx.Core.Data.IDOperativeByCommonID(m_strModuleNumber, "ActivitySafetyMessage.Task", ComparisonOperator.Equal, taskDef.TaskDefinitionKey));
				opColl0.Add(new Welririx.Core.Data.IDOperativeByCommonID(m_strModuleNumber, "ActivitySafetyMessage.ActivityKey", ComparisonOperator.Equal, taskDef.ParentActivity.ActivityDefinitionKey));

				opColl1.Clear();
				opColl1.Add(new Welririx.Core.Data.IDOperativeByCommonID(m_strModuleNumber, "ActivitySafetyMessage.ExpireDate", ComparisonOperator.Greater, dtToday));
				opColl1.Add(new Welririx.Core.Data.IDOperativeByCommonID(m_strModuleNumber, "ActivitySafetyMessage.ExpireDate", ComparisonOperator.Null, null));
				// Each nested pair is joined with Or internally and with And to the outer
				// conditions.
				opColl0.Add(new Welririx.Core.Data.IDOpNestCollection(opColl1, Concatinator.Or, Concatinator.And));


				opCollInner.Clear();
				opCollInner.Add(new Welririx.Core.Data.IDOperativeByCommonID(m_strModuleNumber, "ActivitySafetyMessage.Code.ExpireDate", ComparisonOperator.Greater, dtToday));
				opCollInner.Add(new Welririx.Core.Data.IDOperativeByCommonID(m_strModuleNumber, "ActivitySafetyMessage.Code.ExpireDate", ComparisonOperator.Null, null));
				opColl0.Add(new Welririx.Core.Data.IDOpNestCollection(opCollInner, Concatinator.Or, Concatinator.And));

				result += taskDef.SafetyMessagesTaskDef.Load(opColl0);
			}
			return result;
		} // LoadSafetyMessageCollection
	}
}
