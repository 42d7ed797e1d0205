/*
 * Builds the summary boxes of the work order viewer: a status box, a safety messages box, a quick
 * links box and a scheduled employees box, plus a helper that lists unit types for the current
 * activity. Each Build method reads the current work order from CompList by bo_WorkOrder and fills
 * a tile with rows. A local labelPosition steps the rows down, mostly 20 pixels per row. The
 * method then advances the caller's ref top so the next box is laid out below it. Each step adds
 * its Result with +=, so later steps still run after an earlier load or lookup fails.
 */
using System;
using System.Collections;
using System.Diagnostics;
using System.Web;
using Welririx.Core;
using Welririx.Core.Business;
using Welririx.UI.Web;
using Welririx.UI.Web.Controls;
using Welririx.Security;
using System.Xml.Serialization;
using Welririx.FinancialsManager;
using Welririx.AssetManagement;
using Welririx.DocumentsManager;
using Welririx.ResourcesManager.UseApplications;
using Welririx.ResourcesManager;
using Welririx.ResourcesManager.Scheduling;
using Welririx.Core.AddressTableProxy;

namespace Welririx.WorkManagement
{   
	/// <summary>
	/// This applet is used to display Work Order information and contains the necessary subapplets
	/// to manage Work Order data.
	/// </summary>
	public partial class WorkOrderViewerApplet : InfoViewerApplet
	{	 
		#region These rules allow the Welririx Framework to describe the Applet during
		// development operations.

		#region GetActivityUnitTypes
		private string GetActivityUnitTypes(int assetType)
		{
			// The result only decides whether the loop runs; a failed load or an empty collection
			// gives an empty string.
			Result result = Result.Success;
			string strUnitTypes = "";
			string strComma = ",";
			IWorkOrder workOrder = (IWorkOrder)CompList.GetByID(bo_WorkOrder);
			
			// If the component comes back null, the method skips the lookup and returns an empty
			// string.
			IActivityAssetTypeCollection activityAssetTypes = 
				(IActivityAssetTypeCollection)NewComponent("Welririx.WorkManagement.ActivityAssetTypeCollection");
			if(activityAssetTypes != null)
			{
				// Limits the collection to entries for the work order's own activity definition
				// before it is loaded.
				activityAssetTypes.Activity = workOrder.Activity.ActivityDefinitionKey;
				result += activityAssetTypes.Load();
				if(result.IsSuccess && activityAssetTypes.Count > 0)
				{
					foreach(IActivityAssetType activityAssetType in activityAssetTypes)
					{
						// Entries with an empty unit type are skipped, so they add no stray comma.
						if(activityAssetType.UnitType.Length > 0)
						{
							// Passing AllAssets matches every entry whatever its asset type.
							if(activityAssetType.AssetType.AssetType == assetType || assetType == (int)AssetTypeEnum.AllAssets)
							{
								// Each unit type is followed by a comma, so the result keeps a
								// trailing one, for example "EA,FT,". Duplicate unit types from
								// different entries are not removed.
								strUnitTypes += string.Format(activityAssetType.UnitType + strComma);
							}
						}
					}
				}
			}
			
			return strUnitTypes;
		}
		#endregion


		#region BuildWOInfoLink
		/// <summary>
		/// Adds one bulleted row to the parent tile: a TextTemplate whose label {0} is LabelText,
		/// followed by one clickable label per (text, method) pair in LinkInfo. For example,
		/// LinkInfo {"Close now", "OnCloseNow"} gives the template "{img:BulletImage.gif}{0} {1}".
		/// A pair {"", ""} adds no link, so it renders the same as passing no pairs. Each call
		/// moves position down by 20.
		/// </summary>
		private Result BuildWOInfoLink(ref ColorGroupArea cgaParent, ref int position, string LabelText, params string[] LinkInfo)
		{
			Result result = Result.Success;
			TextTemplate lReason = new TextTemplate();

			Label lLabel = new Label();
			lLabel.Text = LabelText;
			lLabel.AllowInternalLineBreak = true;
			lReason.Labels.Add(lLabel);
			
			// The IDs combine the parent ID, the text and the current position, so two rows with
			// the same text still get distinct IDs.
			lLabel.ID = cgaParent.ID + LabelText + position.ToString() + "label";
			lReason.ID = cgaParent.ID + LabelText + position.ToString() + "template";

			if (LinkInfo != null && LinkInfo.Length > 0)
			{
				string sMethod, sLabel;
				int i = 0;
				int iLabelNo = 1;
				lReason.Template = "{img:BulletImage.gif}{0}";

				// LinkInfo is read two items at a time as text, then method name. An unpaired last
				// item is ignored.
				while (i + 1 < LinkInfo.Length)
				{
					sLabel = LinkInfo[i];
					i++;
					sMethod = LinkInfo[i];
					i++;
					// Pairs with an empty method are dropped without using up a placeholder
					// number, so the placeholders stay contiguous from {1}.
					if (sMethod.Length > 0)
					{
						Label linkLabel = new Label();
						linkLabel.Text = sLabel;
						linkLabel.InfoViewer = sMethod;
						linkLabel.InfoViewerEnabled = true;
						// Link labels are left out of printed output.
						linkLabel.IncludeInPrint = false;
						lReason.Labels.Add(linkLabel);
						lReason.Template = lReason.Template +  " {" + iLabelNo.ToString () + "}";
						iLabelNo++;
					}
				}
			}
			else
			{
				lReason.Template = "{img:BulletImage.gif}{0}";
			}
			
			lReason.Width = 440;
			lReason.Style.Add ("LEFT", "10px");
			lReason.AllowInternalLineBreak = true;

			// The row is placed at the current position, and position then moves to the next row's
			// slot.
			lReason.Style.Add ("TOP", position.ToString () + "px" );
			position = position+20;

			cgaParent.Controls.Add(lReason);

			return result;
		}
		#endregion

		#region BuildWorkOrderStatus

		// <summary>
		/// Builds the work order status box showing status details.
		/// </summary>
		private Result BuildWorkOrderStatus(ref GroupArea gaParent, ref int top)
		{
			// The status tile is laid out at the caller's top. Its rows start 10 pixels into the
			// tile.
			Result result = Result.Success;
			ColorGroupArea cgaStatus = new ipsTilePanelItem ();
			string sMessage = "";
			cgaStatus.Title = LoadLocalString("WorkOrderStatus");

			cgaStatus.Style.Add ("POSITION", "absolute");
			cgaStatus.Style.Add ("LEFT", "0px");
			cgaStatus.Style.Add ("TOP", top.ToString () + "px");
			
			// The tile ID comes from the localized title, so it changes with the display language.
			cgaStatus.ID = cgaStatus.Title + "_ID";
			cgaStatus.Width = 450;

			cgaStatus.IconUrl = "accounts";
			cgaStatus.FollowsRightEdge = false;

			int labelPosition = 10;

			// get current WO info
			bool useShortDescription;
			IWorkOrder woWorkOrder = (IWorkOrder)CompList.GetByID(bo_WorkOrder);
			// The status is read from a copy freshly loaded by work order number, not from the
			// cached component. Every check below uses this copy.
			IWorkOrder loadedWorkOrder = NewComponent<IWorkOrder>(CurrentUser);
			loadedWorkOrder.WorkOrderNumber = woWorkOrder.WorkOrderNumber;
			result += loadedWorkOrder.LoadByKey();
			
			// Retrieving Workflow values for multiple tab workorder summary
			string sAssignmentOption;
			// These workflow option strings decide below whether Close Now and assignment links
			// are offered.
			result += GetWorkFlowDefaultString("AssignmentInformation", out sAssignmentOption);
			string sUsageOption;
			result += GetWorkFlowDefaultString("Usage", out sUsageOption);
			string sCostsOption;
			result += GetWorkFlowDefaultString("EstimatedCosts", out sCostsOption);
			string sCompletionOption;
			result += GetWorkFlowDefaultString("CloseInformation", out sCompletionOption);

			// Without the update right, both options are forced to display-only. This removes the
			// Close Now link and blanks the assignment link text below.
			if (!HasRight(Rights.WMUpdateWorkOrder))
			{
				sCompletionOption = "CreateCloseInfoDisplayOnly";
				sAssignmentOption = "CreateAssignmentInfoDisplayOnly";
			}			

			// cancelled
			if (loadedWorkOrder.CancelWorkOrder)
			{
				// A cancelled work order shows only this row. No date, assignment or milestone
				// rows follow.
				sMessage = LoadLocalString("WorkOrderCancelled");
				result += BuildWOInfoLink (ref cgaStatus, ref labelPosition, sMessage, new string[]{"", ""} );
			}
			else
			{
				// Show completion data instead of status if complete
				if (loadedWorkOrder.CompletedDateTime != NullDefault.DateTimeDefault)
				{
					// complete
					string closeBy = "";
					// The employee's name is preferred, with the employee ID as fallback. If both
					// are blank, the plain Closed message with just the date is used.
					closeBy = loadedWorkOrder.CompletedBy.Name.Trim();
					if (closeBy.Length == 0)
						closeBy = loadedWorkOrder.CompletedBy.EmployeeID;
					closeBy = closeBy.Trim();

					if (closeBy.Length == 0)
					{
						// no closed by data, so table Employee is not set up
						sMessage = LoadLocalString("Closed", DateUtils.ToShortDateString(loadedWorkOrder.CompletedDateTime));
					}
					else
					{
						// The flag returned by GetDateString chooses between the two ClosedBy
						// message formats.
						string sDate = GetDateString(loadedWorkOrder.CompletedDateTime, out useShortDescription);
						if (useShortDescription)
							sMessage = LoadLocalString("ClosedBy", sDate, closeBy);
						else
							sMessage = LoadLocalString("ClosedByStringDate", sDate, closeBy);
					}
					result += BuildWOInfoLink (ref cgaStatus, ref labelPosition, sMessage);
				}
				else
				{
					// in progress
					if (loadedWorkOrder.StartDateTime != NullDefault.DateTimeDefault)
					{
						int iDaysOpen = 0;
						int iDaysOverDue = 0;
						// DateTime.Today is midnight and Days truncates. A start of yesterday at
						// 14:00 therefore gives 10 hours, which is 0 days open. A future start is
						// clamped to 0.
						TimeSpan diff = DateTime.Today - loadedWorkOrder.StartDateTime; 
						iDaysOpen = diff.Days > 0 ? diff.Days : 0;
						if (loadedWorkOrder.DueDateTime != NullDefault.DateTimeDefault)
						{
							diff = DateTime.Today - loadedWorkOrder.DueDateTime;
							// The overdue count is negative while the due date is still ahead;
							// only a positive value selects the overdue message. For example, a
							// start 3 days ago and a due date 1 day ago give "open 3, overdue 1".
							iDaysOverDue = diff.Days;
						}

						if (iDaysOverDue > 0)
						{
							sMessage = LoadLocalString("WorkOrderOpenAndOverdue", iDaysOpen.ToString(), iDaysOverDue.ToString());
							result += BuildWOInfoLink (ref cgaStatus, ref labelPosition, sMessage, new string[]{"", ""});
						}
						else
						{
							sMessage = LoadLocalString("WorkOrderOpen", iDaysOpen.ToString());
							result += BuildWOInfoLink (ref cgaStatus, ref labelPosition, sMessage, new string[]{"", ""});
						}
					}
            
					// sDueDate is formatted from StartDateTime and serves as the start date in the
					// Started messages.
					string sDueDate = GetDateString(loadedWorkOrder.StartDateTime, out useShortDescription);
					string sScheduled = GetDateString(loadedWorkOrder.ScheduledDateTime, out useShortDescription);
					string sScheduledEnd = GetDateString(loadedWorkOrder.ScheduledFinish, out useShortDescription);
					string sInitiated = GetDateString(loadedWorkOrder.InitiatedDateTime, out useShortDescription);

					string sStartNowLink = "";
					string sCloseNowLink = "";
					sStartNowLink = LoadLocalString("StartNow");
					sCloseNowLink = LoadLocalString("CloseNow");

					// The first matching case wins: started with both initiated and scheduled
					// finish set, then started only, then a scheduled range, then initiated only.
					// If none match, no date row is shown.
					if(loadedWorkOrder.InitiatedDateTime != NullDefault.DateTimeDefault && loadedWorkOrder.ScheduledFinish != NullDefault.DateTimeDefault && loadedWorkOrder.StartDateTime != NullDefault.DateTimeDefault)
					{
						sMessage = LoadLocalString("StartedScheduled", sDueDate, sScheduledEnd);
						// The Close Now link needs a workflow option other than display-only or
						// not-present, and also the close right.
						if(sCompletionOption!="CreateCloseInfoDisplayOnly" && (sCompletionOption!="CreateCloseInfoNotPresent"))
						{
							if(HasRight(Rights.WMCloseWorkOrder))
							{
								result += BuildWOInfoLink (ref cgaStatus, ref labelPosition, sMessage, new string[]{sCloseNowLink, "OnCloseNow"});
							}
						}
						else
							result += BuildWOInfoLink (ref cgaStatus, ref labelPosition, sMessage);
					}
					else if(loadedWorkOrder.StartDateTime != NullDefault.DateTimeDefault)
					{
						sMessage = LoadLocalString("Started", sDueDate);
						if(sCompletionOption!="CreateCloseInfoDisplayOnly" && (sCompletionOption!="CreateCloseInfoNotPresent"))
						{
							if(HasRight(Rights.WMCloseWorkOrder))
							{
								result += BuildWOInfoLink (ref cgaStatus, ref labelPosition, sMessage, new string[]{sCloseNowLink, "OnCloseNow"});
							}
						}
						else
							result += BuildWOInfoLink (ref cgaStatus, ref labelPosition, sMessage);
					}
					else if(loadedWorkOrder.ScheduledFinish != NullDefault.DateTimeDefault && loadedWorkOrder.ScheduledDateTime != NullDefault.DateTimeDefault)
					{
						// A work order that has not started is offered Start Now, but only to
						// users with the update right.
						sMessage = LoadLocalString("InitiatedScheduled", sScheduled, sScheduledEnd);
						if(HasRight(Rights.WMUpdateWorkOrder))
						{
							result += BuildWOInfoLink (ref cgaStatus, ref labelPosition, sMessage, new string[]{sStartNowLink, "OnStartNow"});
						}
						else
							result += BuildWOInfoLink (ref cgaStatus, ref labelPosition, sMessage); 
					}
					else if(loadedWorkOrder.InitiatedDateTime != NullDefault.DateTimeDefault)
					{
						sMessage = LoadLocalString("Initiated", sInitiated);
						if(HasRight(Rights.WMUpdateWorkOrder))
						{
							result += BuildWOInfoLink (ref cgaStatus, ref labelPosition, sMessage, new string[]{sStartNowLink, "OnStartNow"});					
						}
						else
							result += BuildWOInfoLink (ref cgaStatus, ref labelPosition, sMessage); 
					}

					// Assigned and/or responsible
					string sAssignedTo = "", sResponsibility = "";
					string sAssignLinkTextString = "", sReAssignLinkTextString = "";

					// The name is used only when an employee ID is set. Otherwise the fallback
					// below uses the ID, which is blank too.
					if(loadedWorkOrder.AssignedTo.EmployeeID.Trim().Length > 0)
					{
						sAssignedTo = loadedWorkOrder.AssignedTo.Name.Trim();
					}

					if (sAssignedTo.Length == 0)
						sAssignedTo = loadedWorkOrder.AssignedTo.EmployeeID;
					sAssignedTo = sAssignedTo.Trim();
          
					sResponsibility = loadedWorkOrder.Responsibility.Code.Trim();
					sAssignLinkTextString = LoadLocalString("AssignLink");
					sReAssignLinkTextString = LoadLocalString("ReAssignLink");

					// Only the link texts are blanked here. The method name stays, so
					// BuildWOInfoLink still adds a link label, now with empty text.
					if((sAssignmentOption == "CreateAssignmentInfoDisplayOnly" || sAssignmentOption == "CreateAssignmentInfoNotPresent") || !HasRight(Rights.WMUpdateWorkOrder))
					{
						sAssignLinkTextString = "";
						sReAssignLinkTextString = "";					
					}

					// Determine assignment text
					if (sAssignedTo.Length > 0 && sResponsibility.Length > 0)
					{
						// There are four cases: assigned and responsible, assigned only,
						// responsible only, or neither. Only the last one uses the Assign text
						// instead of Reassign.
						sMessage = LoadLocalString("AssignedResponsible", sResponsibility, sAssignedTo);
						result += BuildWOInfoLink (ref cgaStatus, ref labelPosition, sMessage, new string[]{sReAssignLinkTextString, "OpenAssignPopup"});
					}
					else if (sAssignedTo.Length > 0)
					{
						sMessage = LoadLocalString("Assigned", sAssignedTo);
						result += BuildWOInfoLink (ref cgaStatus, ref labelPosition, sMessage, new string[]{sReAssignLinkTextString, "OpenAssignPopup"});
					}
					else if (sResponsibility.Length > 0)
					{
						sMessage = LoadLocalString("ResponsibleTo", sResponsibility);
						result += BuildWOInfoLink (ref cgaStatus, ref labelPosition, sMessage, new string[]{sReAssignLinkTextString, "OpenAssignPopup"});
					}
					else
					{
						sMessage = LoadLocalString("NotAssignedNotResponsible");
						result += BuildWOInfoLink (ref cgaStatus, ref labelPosition, sMessage, new string[]{sAssignLinkTextString, "OpenAssignPopup"});
					}
				}

				// Display MIleStone Information if any
				if (loadedWorkOrder.Milestone.Code.Length > 0)
				{
					string sMEDesc = loadedWorkOrder.Milestone.Description;;
					// The milestone row is shown for both completed and open work orders whenever
					// a milestone code is set.
					sMessage = LoadLocalString("CurrentMileStone", loadedWorkOrder.Milestone.Code, sMEDesc);
					result += BuildWOInfoLink (ref cgaStatus, ref labelPosition, sMessage, new string[]{"", ""});
				}

			}

			// The tile height is estimated from its row count, since each BuildWOInfoLink call
			// adds one control: 28 pixels per row plus 57. For example, 3 rows give 141, and top
			// then advances by 146.
			labelPosition = cgaStatus.Controls.Count * 28 + 57;


			// A wrapper at the same top holds the tile inside the parent area.
			GroupArea gaTemp = new GroupArea ();

      	gaTemp.Style.Add ("POSITION", "absolute");
			gaTemp.Style.Add ("LEFT", "0px");
			gaTemp.Style.Add ("TOP", top.ToString () + "px");

      
			gaTemp.Width = cgaStatus.Width;
			gaTemp.FollowsRightEdge = false;

			top = top + labelPosition + 5;

			gaTemp.Controls.Add(cgaStatus);
			gaParent.Controls.Add (gaTemp);

			return result;
		}	
		#endregion

		#region BuildSafetyMessagesInfo

		// <summary>
		/// Builds the safety message information box showing asset and activity safety messages.
		/// </summary>
		private Result BuildSafetyMessagesInfo(ref GroupArea gaParent, ref int top, out bool BoxAdded)
		{
			Result result = Result.Success;
			ArrayList safetyMessages = new ArrayList();

			// The safety messages are loaded before the asset and activity lists below are read.
			result += LoadSafetyMessageCollection();

			IWorkOrder wo = (IWorkOrder)CompList.GetByID(bo_WorkOrder);

			// asset safety messages
			foreach(IAssetSafetyMessages assetMessage in wo.Asset.SafetyMessages)
			{
				// A message's description is preferred, with its code as the fallback. Asset
				// messages come first, then activity messages.
				if(!string.IsNullOrEmpty(assetMessage.Code.Description))
				{
					safetyMessages.Add(assetMessage.Code.Description);
				}
				else
				{
					safetyMessages.Add(assetMessage.Code.Code);
				}
			}

			// activity safety messages
			foreach(IActivitySafetyMessage activityMessage in wo.Activity.SafetyMessages)
			{
				if(!string.IsNullOrEmpty(activityMessage.Code.Description))
				{
					safetyMessages.Add(activityMessage.Code.Description);
				}
				else
				{
					safetyMessages.Add(activityMessage.Code.Code);
				}
			}

			// When there are no messages, no box is built, top is left unchanged and BoxAdded
			// stays false.
			BoxAdded = false;
			if (safetyMessages.Count > 0)
			{
				result += BuildSummaryGroupBox(ref gaParent,
					"SafetyMsg",
					ref top,
					safetyMessages);
				// The extra 5 pixels is the gap between this box and the next one.
				top = top + 5;
				BoxAdded = true;
			}
			return result;
		}
		#endregion		

		#region BuildSummaryQuickLinks

		/// <summary>
		/// Gathers candidate quick links into a Hashtable, keyed by QuickLinks value and mapped to
		/// the rule method name. It then renders them in ascending key order. Most links need a
		/// right and also need their m_TabLoaded flag to be false. Links that are always available
		/// skip the flag check: Change Activity, New Use Application, New Work Order and Duplicate.
		/// </summary>
		private Result BuildSummaryQuickLinks(ref GroupArea gaParent, ref int top)
		{
			Result result = Result.Success;
			ColorGroupArea cgaLinks = new ipsTilePanelItem();
			cgaLinks.ID = "gbQuickLinks";

			cgaLinks.IconUrl = "quicklinks";
			cgaLinks.Title = LoadLocalString("QuickLinks");
			cgaLinks.FollowsRightEdge = true;

			cgaLinks.Style.Add ("POSITION", "absolute");
			// The box sits to the right of the 450-pixel left column, at the same top as the box
			// built before it.
			cgaLinks.Style.Add ("LEFT", "465px");
			cgaLinks.Style.Add ("TOP", top.ToString () + "px" );

			int labelPosition = 10;

			Hashtable ht = new Hashtable();

			// Actions
			if (HasRight(Rights.WMUpdateWorkOrder))
			{
				// m_TabLoaded is indexed by the integer value of a QuickLinks member. A true flag
				// hides that link.
				if (!(bool)m_TabLoaded[(int)WorkOrderSummaryPreferences.QuickLinks.Attachments])
					AddHashRecordForQuickLinkPanel(WorkOrderSummaryPreferences.QuickLinks.Attachments, ref ht, "AddAttachments");


				if (!(bool)m_TabLoaded[(int)WorkOrderSummaryPreferences.QuickLinks.Comments])
					AddHashRecordForQuickLinkPanel(WorkOrderSummaryPreferences.QuickLinks.Comments, ref ht, "AddComments");


				if (!(bool)m_TabLoaded[(int)WorkOrderSummaryPreferences.QuickLinks.UseApplication])
					AddHashRecordForQuickLinkPanel(WorkOrderSummaryPreferences.QuickLinks.UseApplication, ref ht, "AddUseApplications");


				if (!(bool)m_TabLoaded[(int)WorkOrderSummaryPreferences.QuickLinks.Failure])
					AddHashRecordForQuickLinkPanel(WorkOrderSummaryPreferences.QuickLinks.Failure, ref ht, "AddFailures");


				if (!(bool)m_TabLoaded[(int)WorkOrderSummaryPreferences.QuickLinks.Linked])
					AddHashRecordForQuickLinkPanel(WorkOrderSummaryPreferences.QuickLinks.Linked, ref ht, "AddLinkedWorkOrder");


				if (!(bool)m_TabLoaded[(int)WorkOrderSummaryPreferences.QuickLinks.Location])
					AddHashRecordForQuickLinkPanel(WorkOrderSummaryPreferences.QuickLinks.Location, ref ht, "AddLocation");


			}

			//log.
			if (HasRight(Rights.WOLog) && !((bool)m_TabLoaded[(int)WorkOrderSummaryPreferences.QuickLinks.LogEntry]))
				AddHashRecordForQuickLinkPanel(WorkOrderSummaryPreferences.QuickLinks.LogEntry, ref ht, "AddLogEntry");



			//resources           
			if (CanAddResourceUsage() && !((bool)m_TabLoaded[(int)WorkOrderSummaryPreferences.QuickLinks.ResourceUsage]))
				AddHashRecordForQuickLinkPanel(WorkOrderSummaryPreferences.QuickLinks.ResourceUsage, ref ht, "AddResourceUsages");


			//Schedules
			if (HasRight(Rights.WMUpdateWorkOrder))
			{
				// Retrieving Workflow values for Multiple Tab Work Order Summary control
				string sSchedulingOption;
				// The scheduling link appears only for the CreateSchedulingAvailable option. Its
				// flag is looked up by the Tabs.Schedule index.
				result += GetWorkFlowDefaultString("Scheduling", out sSchedulingOption);
				
				if (sSchedulingOption == "CreateSchedulingAvailable" && !((bool)m_TabLoaded[(int)Tabs.Schedule]))
					AddHashRecordForQuickLinkPanel(WorkOrderSummaryPreferences.QuickLinks.EmployeeSchedule, ref ht, "AddSchedules");
				
			}

			//new estimated costs	
			if (!((bool)m_TabLoaded[(int)WorkOrderSummaryPreferences.QuickLinks.EstimatedTask]))
			{
				if(HasRight(Rights.EMAddCost))
					AddHashRecordForQuickLinkPanel(WorkOrderSummaryPreferences.QuickLinks.EstimatedTask, ref ht, "AddEstTaskToActivity");
			}

			if (HasRight(Rights.URCreateUseApplication))
				AddHashRecordForQuickLinkPanel(WorkOrderSummaryPreferences.QuickLinks.NewUA, ref ht, "CreateUseApplication");



			if (HasRight(Rights.WMCreateWorkOrderType))
				AddHashRecordForQuickLinkPanel(WorkOrderSummaryPreferences.QuickLinks.NewWorkOrder, ref ht, "CreateStandardWorkOrder");



			if (HasRight(Rights.WMDuplicateWorkOrder))
				AddHashRecordForQuickLinkPanel(WorkOrderSummaryPreferences.QuickLinks.DupeWorkOrder, ref ht, "DuplicateWorkOrder");



			IWorkOrder wo = (IWorkOrder)CompList.GetByID(bo_WorkOrder);
			// Install needs an address key equal to 1, while exchange and remove need a key
			// greater than 1. Install is therefore never offered alongside exchange or remove.
			if(wo.Asset.AssetKey > 1 && wo.Asset.AssetType.IsInstallable())
			{
				//install/exchange/remove assets
				//install
				if(wo.Asset.Address.AddressKey == 1 && wo.Activity.AllowAssetInstall && wo.Asset.AssetType.UserCanInstallAsset())
					AddHashRecordForQuickLinkPanel(WorkOrderSummaryPreferences.QuickLinks.InstallAsset, ref ht, "InstallAsset");


				//exchange
				if(wo.Asset.Address.AddressKey > 1 && wo.Activity.AllowAssetExchange && wo.Asset.AssetType.UserCanExchangeAsset())
					AddHashRecordForQuickLinkPanel(WorkOrderSummaryPreferences.QuickLinks.ExchangeAsset, ref ht, "ExchangeAsset");


				//remove
				if(wo.Asset.Address.AddressKey > 1 && wo.Activity.AllowAssetRemoval && wo.Asset.AssetType.UserCanRemoveAsset())
					AddHashRecordForQuickLinkPanel(WorkOrderSummaryPreferences.QuickLinks.RemoveAsset, ref ht, "RemoveAsset");

			}


			//spot inspections
			if (!((bool)m_TabLoaded[(int)Tabs.SpotInspections]) && wo.Activity.AllowSpotInspections)
			{
					AddHashRecordForQuickLinkPanel(WorkOrderSummaryPreferences.QuickLinks.SpotInspections, ref ht, "AddSpotInspections");
			}

			//usage readings
			if (!((bool)m_TabLoaded[(int)Tabs.UsageReadings]) && DisplayUsageReadingsQuickLink())
			{
					AddHashRecordForQuickLinkPanel(WorkOrderSummaryPreferences.QuickLinks.UsageReading, ref ht, "AddUsageReading");
			}

			// change activity
			if(HasRight(Rights.WMAssignActivity))
			{
				AddHashRecordForQuickLinkPanel(WorkOrderSummaryPreferences.QuickLinks.ChangeActivity, ref ht, "ChangeActivityCode");
			}

			string sLinkMethodName;
			string sLinkDescription = "";
			//Build the labels.
			for(int i = 1; i < 20; i++)
			{
				if (ht.ContainsKey(i))
				{
					sLinkMethodName = ht[i].ToString();

					//Specify the text for the links
					sLinkDescription = sLinkMethodName;
					// The description starts as the method name and is passed by ref to the
					// localized lookup keyed by that same name.
					result += LoadLocalString(ref sLinkDescription, sLinkMethodName);

					result += AddQuickLink(ref cgaLinks, ref labelPosition, sLinkDescription, sLinkMethodName);
				}
			}



			// Top is advanced only when at least one link was added. The advance matches this
			// box's height even though the box sits beside the left column.
			labelPosition = labelPosition + 15;
			if (cgaLinks.Controls.Count > 0)
			{

				top = top + labelPosition + 5;
				// add links

				gaParent.Controls.Add (cgaLinks);
			}
			return result;
		}	

		/// <summary>
		/// Adds one clickable, non-printing label and moves position down by 20. Its ID is "LBL_"
		/// plus the text with outer spaces trimmed.
		/// </summary>
		private Result AddQuickLink(ref ColorGroupArea cgaParent, ref int position, string LabelText, string LabelMethod)
		{
			Result result = Result.Success;
			Label lLabel = new Label();
			lLabel.ID = "LBL_" + LabelText.Trim(' ');
			lLabel.InfoViewerEnabled = true;
			lLabel.EnableTheming = true;
			lLabel.InfoViewer = LabelMethod;
			lLabel.Text = LabelText;
			lLabel.Style.Add("LEFT", "10px");
			lLabel.Style.Add("TOP", position.ToString() + "px" );
			lLabel.Width = 200;
			lLabel.IncludeInPrint = false;
			position = position+20;

			cgaParent.Controls.Add (lLabel);

			return result;
		}
		#endregion		


		#region BuildSummaryScheduledEmployees

		// <summary>
		/// Builds the summary work order scheduled employees.
		/// </summary>
		private Result BuildSummaryScheduledEmployees(ref GroupArea gaParent, ref int top, out bool BoxAdded)
		{
			// The tile is built before the schedules are loaded, but it is attached only if at
			// least one schedule exists.
			Result result = Result.Success;
      
			ColorGroupArea cgaEmployeeInfo = new ipsTilePanelItem ();
			cgaEmployeeInfo.ID = "gbScheduledEmployees";	
			cgaEmployeeInfo.Title = LoadLocalString("ScheduledEmployees");
			cgaEmployeeInfo.FollowsRightEdge = false;
			cgaEmployeeInfo.Width = 450;

			cgaEmployeeInfo.Style.Add ("POSITION", "absolute");
			cgaEmployeeInfo.Style.Add ("TOP", top.ToString () + "px" );
			cgaEmployeeInfo.Style.Add ("LEFT", "0px");

			cgaEmployeeInfo.IconUrl = "event";
			
			// The header Details button runs the AddSchedules rule, the same rule used by the
			// scheduling quick link.
			Button detailsbutton = new Button();
			detailsbutton.ID = "ScheduledEmployeeButton";
			detailsbutton.ClickRuleId = "AddSchedules";
			detailsbutton.ButtonText = "Details";
			cgaEmployeeInfo.HeaderButtonStrings = "ScheduledEmployeeButton";
			cgaEmployeeInfo.Controls.Add(detailsbutton);


			// A shared schedule collection from CompList is reused here, filtered to this work
			// order and reloaded on each build.
			IEmployeeScheduleCollection employeeSchedules = (IEmployeeScheduleCollection) CompList.GetByID (m_EmpSchedule);
			IWorkOrder wo = (IWorkOrder)CompList.GetByID (bo_WorkOrder);
			employeeSchedules.WorkOrder = wo.WorkOrderNumber;
			result += employeeSchedules.Load();

			string Name = LoadLocalString("Name");
			string Start = LoadLocalString("ScheduledStart");
			string End = LoadLocalString("ScheduledEnd");

			int labelPosition = 10;
			// The first row holds the localized column titles, followed by a 5-pixel gap before
			// the data rows.
			result += BuildEmployeeLabels(ref cgaEmployeeInfo, ref labelPosition, Name, Start, End);
			labelPosition = labelPosition + 5;

			foreach (IEmployeeSchedule eSchedule in employeeSchedules)
			{
				Name = eSchedule.Employee.Name;
				// The start and end columns join a short date and a short time, separated by a
				// space.
				Start = DateUtils.ToShortDateString(eSchedule.ScheduledStartDateTime) + " " + DateUtils.ToShortTimeString(eSchedule.ScheduledStartDateTime);
				End = DateUtils.ToShortDateString(eSchedule.ScheduledCompletionDateTime) + " " + DateUtils.ToShortTimeString(eSchedule.ScheduledCompletionDateTime);

				result += BuildEmployeeLabels(ref cgaEmployeeInfo, ref labelPosition, Name, Start, End);
			}

			// The height is derived from the schedule count: 28 pixels per row plus 57 plus 31 for
			// the header row. For example, 2 schedules give 144, and top then advances by 149.
			labelPosition = employeeSchedules.Count * 28 + 57 + 31;

			BoxAdded = false;
			// With no schedules, the tile is discarded, top is unchanged and BoxAdded stays false.
			if (employeeSchedules.Count > 0)
			{
				top = top + labelPosition + 5;
				GroupArea gaTemp = new GroupArea ();
				gaTemp.FollowsRightEdge = false;
				gaTemp.Width = cgaEmployeeInfo.Width;

				// Only the inner tile carries the TOP offset. This wrapper sets position and left
				// only.
				gaTemp.Style.Add ("POSITION", "absolute");
				gaTemp.Style.Add ("LEFT", "0px");
        
				gaTemp.Controls.Add(cgaEmployeeInfo);
				gaParent.Controls.Add (gaTemp);
				BoxAdded = true;
			}

			return result;
		}	
 
		/// <summary>
		/// Writes one row of three columns at left offsets 10, 150 and 270 pixels, all at the same
		/// top, then moves position down by 20.
		/// </summary>
		private Result BuildEmployeeLabels(
			ref ColorGroupArea cgaParent,
			ref int position,
			string Name,
			string Start,
			string End
			)
		{
			Result result = Result.Success;
			Label nameLabel = new Label();
			Label startLabel = new Label();
			Label endLabel = new Label();

			nameLabel.Style.Add ("LEFT", "10px");
			nameLabel.Style.Add ("TOP", position.ToString () + "px" );
			nameLabel.Width = 150;
			nameLabel.Text = Name;

			startLabel.Style.Add ("LEFT", "150px");
			startLabel.Style.Add ("TOP", position.ToString () + "px" );
			startLabel.Width = 120;
			startLabel.Text = Start;

			endLabel.Style.Add ("LEFT", "270px");
			endLabel.Style.Add ("TOP", position.ToString () + "px" );
			endLabel.Width = 120;
			endLabel.Text = End;

			cgaParent.Controls.Add (nameLabel);
			cgaParent.Controls.Add (startLabel);
			cgaParent.Controls.Add (endLabel);

			position = position+20;
			return result;
		}
		#endregion

		#endregion
	}
}
