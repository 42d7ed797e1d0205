/*
 * Holds the fixed names the group-project applets share: component-list bind IDs, the page folder
 * and page file names, wizard choice values, action strings, action codes and load return codes.
 * Every member is a get-only property returning a literal, and the struct has no fields, so any
 * instance, including default(GroupProjectAppletInfo), yields the same values. The creator applet,
 * for example, compares its action to Action_CreateFromSelectedAssetGroups and fetches the
 * selected assets by Bind_SelectedAssets.
 */
using System;

namespace Welririx.WorkManagement
{

	public struct GroupProjectAppletInfo
	{
		///Bind Params.
		public string Bind_GroupProject
		{
			get
			{
				// Bind values are component IDs; the creator applet checks the result of
				// CompList.GetByID(Bind_SelectedAssets) for null before using it.
				return "GroupProject";
			}
		}

		public string Bind_WorkOrder
		{
			get
			{
				return "WorkOrder";
			}
		}
		public string Bind_Activity
		{
			get
			{
				// Returns "ActivityDefinition", not "Activity"; the returned string is the ID that
				// has to match.
				return "ActivityDefinition";
			}
		}
		public string Bind_Asset
		{
			get
			{
				return "Asset";
			}
		}
		public string Bind_AssetGroup
		{
			get
			{
				return "AssetGroup";
			}
		}
		public string Bind_AssetGroupItems
		{
			get
			{
				return "AssetGroupItems";
			}
		}
		public string Bind_Status
		{
			get
			{
				return "Status";
			}
		}
		public string Bind_SelectedAssets
		{
			get
			{
				return "SelectedAssets";
			}
		}
		public string Bind_ValidAssets
		{
			get
			{
				return "ValidAssets";
			}
		}
		public string Bind_InvalidAssets
		{
			get
			{
				return "InvalidAssets";
			}
		}
		public string Bind_TaskDefinitions
		{
			get
			{
				return "TaskDefinitions";
			}
		}
		public string Bind_CheckTaskDefinitions
		{
			get
			{
				return "CheckTaskDefinitions";
			}
		}
		public string Bind_ExistingWorkOrders
		{
			get
			{
				return "ExistingWorkOrders";
			}
		}
		public string Bind_GroupWorkOrders
		{
			get
			{
				return "GroupWorkOrders";
			}
		}
		public string Page_GroupProjectPagePath
		{
			get
			{
				// Leading and trailing slashes let a page name follow directly, e.g.
				// "/GroupProject/" plus Page_CreateGroupProject gives
				// "/GroupProject/CreateGroupProject.aspx".
				return "/GroupProject/";
			}
		}

		public string Page_CreateGroupSelectActivity
		{
			get
			{
				return "CreateGroupSelectActivity.aspx";
			}
		}

		public string Page_CreateGroupActivityAssets
		{
			get
			{
				return "CreateGroupActivityAssets.aspx";
			}
		}

		public string Page_CreateGroupProjectSummary
		{
			get
			{
				return "CreateGroupProjectSummary.aspx";
			}
		}

		public string Page_CreateGroupProjectSaved
		{
			get
			{
				return "CreateGroupProjectSaved.aspx";
			}
		}

		public string Page_CreateGroupProject
		{
			get
			{
				return "CreateGroupProject.aspx";
			}
		}

		public string Page_CreateGroupExistingWO
		{
			get
			{
				return "CreateGroupExistingWO.aspx";
			}
		}

		public string Choice_CreateDuplicateWOs
		{
			get
			{
				// The duplicate-work-order choices are "1" to "3", and the invalid-asset choices
				// reuse "1" and "2", so "1" equals both this and Choice_IgnoreInvalidAssets; read
				// a choice only against its own set.
				return "1";
			}
		}

		public string Choice_AddExistingWOs
		{
			get
			{
				return "2";
			}
		}

		public string Choice_DoNotCreateDuplicateWOs
		{
			get
			{
				return "3";
			}
		}

		public string Page_CreateGroupInvalidAssets
		{
			get
			{
				return "CreateGroupInvalidAssets.aspx";
			}
		}

		public string Choice_IgnoreInvalidAssets
		{
			get
			{
				return "1";
			}
		}

		public string Choice_TryDifferentActivity
		{
			get
			{
				return "2";
			}
		}

		public string Page_GroupProjectViewer
		{
			get
			{
				return "GroupProjectViewer.aspx";
			}
		}

		public string Page_GroupProjectLookup
		{
			get
			{
				return "GroupProjectLookup.ascx";
			}
		}

		public string Page_DeleteConfirm
		{
			get
			{
				return "DeleteConfirm.aspx";
			}
		}

		public string Page_CreateGroupProjectActTask
		{
			get
			{
				return "CreateGroupProjectActTask.aspx";
			}
		}

		public string Action_CreateWorkOrder
		{
			get
			{
				return "CreateWorkOrder";
			}
		}

		public string Action_CreateGroupProject
		{
			get
			{
				// Returns "CreateWorkOrderGroupProject"; the creator applet's default InitView
				// stores this in CurrentAction, so compare against the property, not a literal.
				return "CreateWorkOrderGroupProject";
			}
		}

		public string Action_CreateFromSelectedAssetGroups
		{
			get
			{
				return "CreateWorkOrdersFromSelectedAssetGroups";
			}
		}
		
		
		/// <summary>
		/// Action Codes
		/// </summary>
		public int AC_AddGroupProject
		{
			get
			{
				// Action codes are int, 2990 to 2998, while the load return codes below are long,
				// 3993 to 3999, so the two sets never overlap.
				return 2990;
			}
		}
		public int AC_DeleteGroupProject
		{
			get
			{
				return 2991;
			}
		}
		public int AC_UpdateGroupProject
		{
			get
			{
				return 2992;
			}
		}
		public int AC_ViewGroupProject
		{
			get
			{
				return 2998;
			}
		}

		//Return codes from Load.
		public long Error_transaction_failed
		{
			get
			{
				// Return codes count down from 3999 to 3993, one distinct value per outcome,
				// including the non-error Result_info_saved_group_project.
				return 3999;
			}
		}

		public long UserError_no_activity_selected
		{
			get
			{
				return 3998;
			}
		}

		public long UserError_asset_not_match_activity
		{
			get
			{
				return 3997;
			}
		}

		public long UserError_all_assets_not_match_activity
		{
			get
			{
				return 3996;
			}
		}

		public long Error_in_asset_key
		{
			get
			{
				return 3995;
			}
		}

		public long Result_info_saved_group_project
		{
			get
			{
				return 3994;
			}
		}

		public long Error_null_object
		{
			get
			{
				return 3993;
			}
		}

	}//end of struct

}//end of Welririx.WorkManagement
