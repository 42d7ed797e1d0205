using System;
using Welririx.UI.Web;

namespace Welririx.UI.Web.Controls
{
	/// <summary>
	/// The page of a record viewer (InfoViewerApplet): a Page whose code-behind names the applet
	/// class it expects; a request without appletid shows that applet's last open viewer.
	/// </summary>
	public class InfoViewerPage : Page
	{
		#region Fields
		private string m_AppletName;
		#endregion

		/// <summary>The class name (or full name) of the viewer applet the page expects.</summary>
		public new string Applet
		{
			get { return m_AppletName; }
			set { m_AppletName = value; }
		}

		/// <summary>The viewer applet serving this page.</summary>
		public InfoViewerApplet Viewer
		{
			get { return base.Applet as InfoViewerApplet; }
		}

		/// <summary>The requested applet id, else the id of the session's open applet of the expected class.</summary>
		protected override string RequestedAppletID
		{
			get
			{
				string id = base.RequestedAppletID;
				if (!String.IsNullOrEmpty(id) || String.IsNullOrEmpty(m_AppletName))
				{
					return id;
				}
				foreach (VisualApplet applet in AppletStore.All(AppletSession))
				{
					Type type = applet.GetType();
					if (type.Name == m_AppletName || type.FullName == m_AppletName)
					{
						id = applet.AppletID;
					}
				}
				return id;
			}
		}
	}
}
