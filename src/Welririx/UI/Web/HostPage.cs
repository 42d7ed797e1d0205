using System;
using System.Web.UI;
using Welririx.Core;

namespace Welririx.UI.Web
{
	/// <summary>
	/// Host.aspx: shows the current .ascx view of the applet named by "appletid" inside itself
	/// (loaded in Init, so its controls read their posted values).
	/// </summary>
	public class HostPage : Welririx.UI.Web.Controls.Page
	{
		/// <summary>The placeholder of the markup that takes the view.</summary>
		protected System.Web.UI.WebControls.PlaceHolder phView;

		private Control m_View;

		/// <summary>The prefix of the view's ClientIDs.</summary>
		public override string ViewPrefix
		{
			get { return m_View == null ? "" : m_View.ClientID + "_"; }
		}

		/// <summary>Loads the applet's view into the placeholder.</summary>
		protected override void OnInit(EventArgs e)
		{
			base.OnInit(e);
			if (Applet == null || String.IsNullOrEmpty(Applet.ViewUrl))
			{
				return;
			}
			string url = Applet.ViewUrl;
			int q = url.IndexOf('?');
			if (q >= 0)
			{
				url = url.Substring(0, q);
			}
			if (!url.EndsWith(".ascx", StringComparison.OrdinalIgnoreCase))
			{
				return;
			}
			m_View = LoadControl(url);
			m_View.ID = "view";
			phView.Controls.Add(m_View);
			if (String.IsNullOrEmpty(HeaderTitle))
			{
				HeaderTitle = String.IsNullOrEmpty(Applet.WindowTitle) ? Applet.GetType().Name : Applet.WindowTitle;
			}
		}
	}
}
