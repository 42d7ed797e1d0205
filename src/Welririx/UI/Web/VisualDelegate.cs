using System;
using Welririx.UI.Web.Events;

namespace Welririx.UI.Web
{
	/// <summary>
	/// A link from one applet to another kept in the session: a parent's link to a child it called
	/// (ChildDelegates) or a child's link back to its parent (ParentDelegate), with the parent's
	/// callback for the child's close values.
	/// </summary>
	public class VisualDelegate
	{
		#region Fields
		private readonly string m_AppletID;
		private readonly VisualMoniker m_Moniker;
		private readonly EventDelegate m_Callback;
		private readonly string m_UniqueName;
		#endregion

		/// <summary>Builds a link to the applet with that id and moniker.</summary>
		public VisualDelegate(string appletID, VisualMoniker moniker, EventDelegate callback, string uniqueName)
		{
			m_AppletID = appletID;
			m_Moniker = moniker;
			m_Callback = callback;
			m_UniqueName = uniqueName ?? appletID;
		}

		/// <summary>The AppletID of the linked applet.</summary>
		public string AppletID { get { return m_AppletID; } }

		/// <summary>The moniker of the linked applet.</summary>
		public VisualMoniker Moniker { get { return m_Moniker; } }

		/// <summary>The callback run with the close values (on a parent link).</summary>
		public EventDelegate Callback { get { return m_Callback; } }

		/// <summary>
		/// The name the link is known by on the page: the anchor (container) id of a contained
		/// child, otherwise the applet id.
		/// </summary>
		public string UniqueName { get { return m_UniqueName; } }
	}

	/// <summary>
	/// A link to a child applet contained in the parent's page (AddChildAppletEx): it is shown
	/// inside the parent's view at its anchor (UniqueName, the container id) rather than in a
	/// page of its own.
	/// </summary>
	public class ContainedVisualDelegate : VisualDelegate
	{
		/// <summary>Builds a link to a contained child shown at the anchor.</summary>
		public ContainedVisualDelegate(string appletID, VisualMoniker moniker, EventDelegate callback, string anchorID)
			: base(appletID, moniker, callback, anchorID)
		{
		}
	}

	/// <summary>The link AddChildAppletEx makes to a contained child (a ContainedVisualDelegate).</summary>
	public class EnhancedVisualDelegate : ContainedVisualDelegate
	{
		/// <summary>Builds a link to a contained child shown at the anchor.</summary>
		public EnhancedVisualDelegate(string appletID, VisualMoniker moniker, EventDelegate callback, string anchorID)
			: base(appletID, moniker, callback, anchorID)
		{
		}
	}
}
