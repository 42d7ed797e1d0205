/*
 * Shows a modal window with tabs that list global detail page definitions, one tab for work orders
 * and one for work order logs. SetDefaultValues registers the two collections in CompList, and
 * InitialLoad loads them. Each tab's render handler fills the tab with its user control, and its
 * load handler refreshes that tab's grid. The add and edit handlers open
 * GlobalDetailPagesEditApplet as a child; when it closes, both collections are reloaded and both
 * grids refreshed.
 */
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using Welririx.Core;
using Welririx.Core.Attribute;
using Welririx.Core.Business;
using Welririx.Core.ViewState;
using Welririx.Core.Security;
using Welririx.Core.Utility;
using Welririx.UI;
using Welririx.UI.Web;
using Welririx.UI.Web.Events;
using Welririx.UI.Web.Controls;
using Welririx.UI.CodeModules;

namespace Welririx.WorkManagement
{
	public class GlobalSettingsApplet : VisualApplet
	{
		private const string GlobalWODetailPageUserControl = "/GlobalWorkOrderDetailPages.ascx";
		private const string GlobalWOLogDetailPageUserControl = "/GlobalWorkOrderLogDetailPages.ascx";

		private const string GlobalWODetailPageCollectionMoniker = "Welririx.WorkManagement.GlobalWODetailPageCollection";
		private const string GlobalWOLogDetailPageCollectionMoniker = "Welririx.WorkManagement.GlobalWOLogDetailPageCollection";
		private const string GlobalWODetailPageId = "GlobalWODetailPages";
		private const string GlobalWOLogDetailPageId = "GlobalWOLogDetailPages";
		
		private const string GlobalWorkOrderDetailPagesGridId = "GlobalWorkOrderDetailPagesGrid";
		private const string GlobalWorkOrderLogDetailPagesGridId = "GlobalWorkOrderLogDetailPagesGrid";

		private const string GlobalDetailPageEditApplet = "Welririx.WorkManagement.GlobalDetailPagesEditApplet";

		/// <summary>
		/// Get's the url to the applet's page.
		/// </summary>
		protected override string PageUrl
		{
			get { return PagePath + "/GlobalSettings.aspx"; }
		}

		/// <summary>
		/// The collections are added under the IDs that LoadDetailPageGrids later fetches, and only
		/// if the base defaults succeed.
		/// </summary>
		protected override Result SetDefaultValues()
		{
			
			Result result = base.SetDefaultValues();
			if (result.IsSuccess)
			{
				// Add global detail page definition (i.e. Work Order)
				CompList.Add(GlobalWODetailPageCollectionMoniker, GlobalWODetailPageId);
			
				// Add global detail page definition (specific to work order logs)
				CompList.Add(GlobalWOLogDetailPageCollectionMoniker, GlobalWOLogDetailPageId);
			}
			return result;
		}

		public override Result InitView()
		{
			string title = LoadLocalString("Title");
			return OpenModalWindow(PageUrl, 900, 636, title);
		}

		protected override Result InitialLoad()
		{
			Result result = base.InitialLoad();
			if (result.IsSuccess)
			{
				result = LoadDetailPageGrids();
			}
			return result;
		}

		public Result workOrdersTab_Render(params object[] vals)
		{
			FillTab(VContext.SourceID, "workOrdersTab", PagePath + GlobalWODetailPageUserControl);
			return Result.Success;
		}

		public Result workOrderLogsTab_Render(params object[] vals)
		{
			FillTab(VContext.SourceID, "workOrderLogsTab", PagePath + GlobalWOLogDetailPageUserControl);
			return Result.Success;
		}

		public Result workOrdersTab_Load()
		{
			Result result = Result.Success;
			GridState gs;
			gs = GetControlValue(GlobalWorkOrderDetailPagesGridId) as GridState;
			if (gs != null)
			{
				result = gs.Refresh(true);
			}
			return result;
		}

		public Result workOrderLogsTab_Load()
		{
			Result result = Result.Success;
			GridState gs;
			gs = GetControlValue(GlobalWorkOrderLogDetailPagesGridId) as GridState;
			if (gs != null)
			{
				result = gs.Refresh(true);
			}
			return result;
		}

		public Result OnEditGlobalDetailPages(object moniker, object linkToMoniker, object eventName, object key)
		{
			// The arguments match the edit applet's four-argument InitView. A failed call is
			// thrown as a ResultException instead of being returned.
			Result result = CallChildApplet(
											GlobalDetailPageEditApplet, 
											new EventDelegate(GlobalDetailPages_Closed), 
											moniker, 
											linkToMoniker, 
											eventName, 
											key);
			if(!result.IsSuccess)
				throw new ResultException(result);

			return result;
		}

		/// <summary>
		/// Three arguments reach the edit applet's overload that uses key 0, meaning a new
		/// definition; the result of the call is not returned.
		/// </summary>
		public void OnAddGlobalDetailPages(object moniker, object linkToMoniker, object eventName)
		{
			CallChildApplet(GlobalDetailPageEditApplet, new EventDelegate(GlobalDetailPages_Closed), moniker, linkToMoniker, eventName);
		}

		/// <summary>
		/// Reloads both collections and then refreshes each grid it finds. After the first failure,
		/// no further grid is refreshed and that failure is returned.
		/// </summary>
		public Result GlobalDetailPages_Closed(params object[] values)
		{
			Result result = LoadDetailPageGrids();
			GridState gs = GetControlValContaining(GlobalWorkOrderDetailPagesGridId) as GridState;
			if (gs != null && result.IsSuccess)
			{
				result = gs.Refresh(true);
			}
			gs = GetControlValContaining(GlobalWorkOrderLogDetailPagesGridId) as GridState;
			if (gs != null && result.IsSuccess)
			{
				result = gs.Refresh(true);
			}
			return result;
		}

		public Result OnSave()
		{
			return CloseModalView();
		}

		/// <summary>
		/// Loads the work order collection first and the log collection only if the first load
		/// succeeds, returning the first failure.
		/// </summary>
		private Result LoadDetailPageGrids()
		{
			IComponentCollection wodp = CompList.GetByID(GlobalWODetailPageId) as IComponentCollection;
			Result result = wodp.Load();

			if (result.IsSuccess)
			{
				IComponentCollection wologdp = CompList.GetByID(GlobalWOLogDetailPageId) as IComponentCollection;
				result = wologdp.Load();
			}
			return result;
		}

		protected override void CleanUpStateSettings()
		{
			base.CleanUpStateSettings();
		}
	}
}
