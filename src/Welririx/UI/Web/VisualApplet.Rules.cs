#region Using
using System;
using System.Collections.Generic;
using Welririx.Core;
using Welririx.Core.Business;
#endregion

namespace Welririx.UI.Web
{
	public abstract partial class VisualApplet
	{
		#region Fields
		private string m_PrimaryComponentID;
		#endregion

		#region Primary component
		/// <summary>The CompList id of the component the screen edits (set by InitInfoViewer or PrimaryComponentID).</summary>
		protected string PrimaryComponentID
		{
			get { return m_PrimaryComponentID; }
			set { m_PrimaryComponentID = value; }
		}

		/// <summary>The CompList id a control binds to when it names no DataMember: the primary component, else the first.</summary>
		public string DefaultDataMember
		{
			get
			{
				if (m_PrimaryComponentID != null)
				{
					return m_PrimaryComponentID;
				}
				foreach (string id in CompList.IDs)
				{
					return id;
				}
				return null;
			}
		}

		/// <summary>The object bound under the DataMember: a CompList component, or a path "Id.Prop" through it.</summary>
		public object GetDataSourceOf(string dataMember)
		{
			return GetComponentProperty(dataMember);
		}
		#endregion

		#region Default rules
		/// <summary>
		/// Closes the screen: its parent's page shows again and the parent's callback runs (with no
		/// values), so that the parent shows what the screen changed. A window the applet opened over
		/// its own view goes back to that view.
		/// </summary>
		public virtual Result DefaultCloseRule()
		{
			return CloseModalView();
		}

		/// <summary>Leaves the screen without saving; its parent's page shows again.</summary>
		public virtual Result DefaultCancelRule()
		{
			return CloseView(false);
		}

		/// <summary>Ends a wizard: closes the view and hands the primary component to the parent's callback.</summary>
		public virtual Result DefaultFinishRule()
		{
			object primary = m_PrimaryComponentID == null ? null : CompList.GetByID(m_PrimaryComponentID);
			return primary == null ? CloseModalView() : CloseModalView(primary);
		}

		/// <summary>
		/// Saves the screen: when the page's controls are valid, the grids' edits go into their
		/// collections and the primary component is updated.
		/// </summary>
		public virtual Result DefaultUpdateRule()
		{
			if (!ValidatePageControls())
			{
				return Result.Failure("The page holds invalid values");
			}
			Result result = UpdateGridStates();
			IComponent primary = m_PrimaryComponentID == null ? null : CompList.GetByID(m_PrimaryComponentID);
			if (result.IsSuccess && primary != null)
			{
				result += primary.Update();
			}
			if (!result.IsSuccess)
			{
				OpenErrorBox(result);
			}
			return result;
		}
		#endregion

		#region Menus
		/// <summary>The file that configures the applet's menus (in the module's page folder).</summary>
		protected virtual string MenuConfigFile
		{
			get { return GetType().Name + ".config"; }
		}
		#endregion

		#region Agency pages
		/// <summary>
		/// The agency extension pages offered for this applet's screen and the page that shows them.
		/// Agencies register extension pages in web.config appSettings under
		/// "AgencyPageExtension:&lt;applet moniker&gt;" as "AppletName|PageUrl;..."; none gives an empty collection.
		/// </summary>
		protected virtual Result GetAgencyPageExtension(out AgencyPageExtensionColl coll, out string pagename)
		{
			coll = new AgencyPageExtensionColl();
			pagename = PageUrl;
			string setting = System.Configuration.ConfigurationManager.AppSettings["AgencyPageExtension:" + MonikerName];
			if (!String.IsNullOrEmpty(setting))
			{
				foreach (string item in setting.Split(new char[] { ';' }, StringSplitOptions.RemoveEmptyEntries))
				{
					string[] parts = item.Split('|');
					coll.Add(new AgencyPageExtension(parts[0].Trim(), parts.Length > 1 ? parts[1].Trim() : ""));
				}
			}
			return Result.Success;
		}
		#endregion
	}

	/// <summary>An agency's extension page for a screen.</summary>
	public class AgencyPageExtension
	{
		/// <summary>Builds an extension of the applet name shown by the page.</summary>
		public AgencyPageExtension(string appletName, string pageUrl)
		{
			AppletName = appletName;
			PageUrl = pageUrl;
		}

		/// <summary>The name of the applet (detail page) the extension belongs to.</summary>
		public string AppletName { get; private set; }

		/// <summary>The page of the extension.</summary>
		public string PageUrl { get; private set; }
	}

	/// <summary>The agency extension pages of a screen.</summary>
	public class AgencyPageExtensionColl : List<AgencyPageExtension>
	{
	}
}
