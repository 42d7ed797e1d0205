/*
 * Creates a new work order approval type, rejects a name already in use, and then builds an access
 * group for the type. SetDefaultValues registers an empty type in CompList for the page to fill.
 * OnSaveApproval adds that type, calls AddApprovalTypeAccessGroup with the fixed parent and source
 * group keys, and on success shows the created page. OpenInfoviewer then opens the viewer applet
 * with the new key.
 */
using System;
using Welririx.Core;
using Welririx.Core.AccessControl;
using Welririx.Core.Business;
using Welririx.UI.Web;
using Welririx.UI.Web.Controls;

namespace Welririx.WorkManagement
{
	/// <summary>
	/// Summary description for CreateApprovalTypeApplet.
	/// </summary>
	public class CreateApprovalTypeApplet : Welririx.UI.Web.VisualApplet
	{
		private const string m_APPROVALTYPE = "WOApprovalType";

		/// <summary>
		/// Fixed access group keys, passed as the parent and the source group for each new type's
		/// access group.
		/// </summary>
		private const int m_WorkOrderAccessGroup = 12946;
		private const int m_ApprTypeSourceGroupKey = 13219;

		#region "Properties"
		protected override string PageUrl
		{
			get
			{
				return PagePath + "/ApprovalType/CreateApprovalType.aspx";
			}
		}
		#endregion

		#region "Methods"
		#region "Initialization"
		public override Result InitView()
		{
			return SetViewPage(PageUrl);
		}
		protected override void CleanUpStateSettings()
		{
			base.CleanUpStateSettings ();
		}
		protected override Result SetDefaultValues()
		{
			Result result = Result.Success;

			//Set up default state variables
			result += base.SetDefaultValues ();
			IWOApprovalType NewApprovalType = (IWOApprovalType)NewComponent("Welririx.WorkManagement.WOApprovalType");
			if(NewApprovalType != null)
			{
				CompList.Add(NewApprovalType, m_APPROVALTYPE);
			}

			return result;
		}
		#endregion

		public Result OnSaveApproval()
		{
			Result result = Result.Success;
			//if data checks out ok
			//Retrieve updated info
			IWOApprovalType apprType = (IWOApprovalType)CompList.GetByID(m_APPROVALTYPE);
			if(apprType != null)
			{
				IWOApprovalType copyapprType = (IWOApprovalType)NewComponent("Welririx.WorkManagement.WOApprovalType");
				{
					if(copyapprType != null)
					{
						copyapprType.Name = apprType.Name;
						result = copyapprType.LoadByID();
				
						// Any record found under the name counts as a duplicate, since the new
						// type has no key yet; the type is added only when the lookup reports no
						// data and succeeds.
						if(! result.IsNoDataFound )
						{
							string duplicate = "DuplicateName";
							LoadLocalString(ref duplicate, duplicate);
							SetValidationMessage("ebName", duplicate);
						}
						else if (result.IsSuccess)
						{
							result = apprType.AddWOApprovalType();
							if(result.IsSuccess)
							{
								// The access group is built only after the type is stored; a
								// failure here leaves the type added and the created page not
								// shown.
								result = AddApprovalTypeAccessGroup(m_WorkOrderAccessGroup, m_ApprTypeSourceGroupKey, ref apprType);
								if(result.IsSuccess)
								{
									SetViewPage(PagePath + "/ApprovalType/ApprovalTypeCreated.aspx");
								}
							}
						}
					}
				}
			}

			return result;

		}
		/// <summary>
		/// Creates a group named after the type under nParentGroupKey, copies nSourceGroupKey's
		/// groups into it, and then loads the new group's children. The parent must load, or
		/// nothing is created, and exceptions go to OpenErrorBox.
		/// </summary>
		private Result AddApprovalTypeAccessGroup(int nParentGroupKey, int nSourceGroupKey, ref IWOApprovalType apprType)
		{
			Result result = Result.Success;
			try
			{
				IAccessGroup accessGroup = (IAccessGroup) NewComponent("Welririx.Core.AccessControl.AccessGroup");
				if ( accessGroup != null)
				{
					int iNewAccessGroupKey = 0;
					accessGroup.AccessGroupParent.AccessGroupKey = nParentGroupKey;
					result += accessGroup.AccessGroupParent.LoadByKey();
					if (result.IsSuccess && !result.IsNoDataFound)
					{
						accessGroup.AccessGroupName = apprType.Name;
						accessGroup.SourceGroupKey = nSourceGroupKey;
						accessGroup.Display = true;
						result += accessGroup.addAccessGrp(out iNewAccessGroupKey);

						if (result.IsSuccess)
						{
							//Copy Groups from the source group to the new Group 
							IAccessGroupCollection agCollection = (IAccessGroupCollection)NewComponent("Welririx.Core.AccessControl.AccessGroupCollection");
							if (agCollection != null)
							{
								int nNumRowsCopied = 0;
								result += agCollection.CopyGroups(nSourceGroupKey, accessGroup.AccessGroupKey, out nNumRowsCopied);
							}
						}

						IAccessGroupCollection theWorkOrdersCol = (IAccessGroupCollection)NewComponent("Welririx.Core.AccessControl.AccessGroupCollection");
						if( theWorkOrdersCol != null)
						{
							theWorkOrdersCol.AccessGroupParent = accessGroup.AccessGroupKey;
							// This is added to the accumulated result, so an earlier copy failure is
							// kept even if this load succeeds.
							result += theWorkOrdersCol.Load();
							int iApprovalPermKey = 0;
							if(result.IsSuccess && !result.IsNoDataFound)
							{
								// Level items are added only when the new group has exactly one
								// child group; with zero or several, none are added.
								if(theWorkOrdersCol.Count == 1)
								{
									iApprovalPermKey = Converter.CastToInt(((IAccessGroup)theWorkOrdersCol[0]).GetProperty("AccessGroupKey"));
									foreach( IWOApprovalLevel level in apprType.WOApprovalLevels)
									{
										IAccessItem item = (IAccessItem)NewComponent("Welririx.Core.AccessControl.AccessItem");
										item.AccessGroup.AccessGroupKey = iApprovalPermKey;
										item.AccessName = level.Name;
										result += item.Add();
									}
								}
							}

						}
					}
				}
			}
			catch(Exception ex)
			{
				OpenErrorBox(ex);
			}	
			return result;
		}
		public Result OpenInfoviewer()
		{
			Result result = Result.Success;
			IWOApprovalType apprType = (IWOApprovalType)CompList.GetByID(m_APPROVALTYPE);
			if(apprType != null)
			{
				// Opens the viewer applet with the new type's key as its only argument.
				result = OpenApplet("Welririx.WorkManagement.ApprovalTypeViewerApplet", new Object[]{apprType.WOApprovalTypeKey});
			}
			return result;
		}
		#endregion

	}
}
