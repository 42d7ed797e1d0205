using System;
using System.Collections;
using System.Web;

namespace Welririx.UI.Web
{
	/// <summary>
	/// What an applet sees of the request that runs it: the page, the control that posted back,
	/// the posted control values (keyed by decorated name, the control's ClientID), its own
	/// instance id and moniker, and the session it lives in.
	/// </summary>
	public class VisualContext : Welririx.Core.Context
	{
		#region Fields
		private string m_SourceID;
		private Welririx.UI.Web.Controls.Page m_Page;
		private Hashtable m_ControlValues;
		private string m_InstanceId;
		private VisualMoniker m_Moniker;
		private object m_Data;
		private HttpSessionStateBase m_Session;
		#endregion

		#region Constructors
		/// <summary>
		/// Builds a context. A null session is taken from the current request, if any.
		/// </summary>
		public VisualContext(string sourceID, Welririx.UI.Web.Controls.Page page, Hashtable controlValues, string instanceId, VisualMoniker moniker, object data)
		{
			m_SourceID = sourceID;
			m_Page = page;
			m_ControlValues = controlValues ?? new Hashtable();
			m_InstanceId = instanceId;
			m_Moniker = moniker;
			m_Data = data;
			if (HttpContext.Current != null && HttpContext.Current.Session != null)
			{
				m_Session = new HttpSessionStateWrapper(HttpContext.Current.Session);
			}
			else if (data is HttpSessionStateBase)
			{
				m_Session = (HttpSessionStateBase)data;
			}
		}
		#endregion

		#region Properties
		/// <summary>The decorated name (ClientID) of the control whose postback runs the rule.</summary>
		public string SourceID { get { return m_SourceID; } set { m_SourceID = value; } }

		/// <summary>The page that serves the applet in this request (the last one, between requests).</summary>
		public Welririx.UI.Web.Controls.Page Page { get { return m_Page; } set { m_Page = value; } }

		/// <summary>The values of the page's controls by decorated name.</summary>
		public Hashtable ControlValues { get { return m_ControlValues; } set { m_ControlValues = value ?? new Hashtable(); } }

		/// <summary>The AppletID of the applet.</summary>
		public override string InstanceId { get { return m_InstanceId; } }

		/// <summary>The moniker the applet was created by.</summary>
		public VisualMoniker Moniker { get { return m_Moniker; } }

		/// <summary>Data handed down to applets created from this context (the session store).</summary>
		public object Data { get { return m_Data; } }

		/// <summary>The signed-in user.</summary>
		public Welririx.Core.AccessControl.IAccessUser CurrentUser
		{
			get { return Welririx.Stubs.SignIn.SignInStandIn.GetCurrentUser(); }
		}

		/// <summary>The session the applet lives in.</summary>
		public HttpSessionStateBase Session { get { return m_Session; } set { m_Session = value; } }
		#endregion
	}

	/// <summary>
	/// An applet's moniker: its full type name.
	/// </summary>
	[Serializable]
	public class VisualMoniker
	{
		private readonly string m_Name;

		/// <summary>Builds a moniker from a full type name.</summary>
		public VisualMoniker(string monikerName)
		{
			m_Name = monikerName;
		}

		/// <summary>The full type name of the applet.</summary>
		public string MonikerName { get { return m_Name; } }

		/// <summary>The moniker name.</summary>
		public override string ToString()
		{
			return m_Name;
		}

		/// <summary>True when the moniker's name is the text (a null moniker equals null).</summary>
		public static bool operator ==(VisualMoniker moniker, string name)
		{
			return (object)moniker == null ? name == null : moniker.m_Name == name;
		}

		/// <summary>True when the moniker's name is not the text.</summary>
		public static bool operator !=(VisualMoniker moniker, string name)
		{
			return !(moniker == name);
		}

		/// <summary>True for a moniker of the same name.</summary>
		public override bool Equals(object obj)
		{
			VisualMoniker other = obj as VisualMoniker;
			return other != null ? other.m_Name == m_Name : (obj is string && (string)obj == m_Name);
		}

		/// <summary>The hash of the name.</summary>
		public override int GetHashCode()
		{
			return m_Name == null ? 0 : m_Name.GetHashCode();
		}
	}
}
