using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace Welririx.UI.Web.Controls
{
	/// <summary>
	/// A captioned box around controls (a fieldset with a legend). Its DataMember is the one its
	/// children bind to when they name none.
	/// </summary>
	[ParseChildren(false)]
	[PersistChildren(true)]
	public class GroupBox : WelririxControl
	{
		/// <summary>Creates a group box rendering as a fieldset.</summary>
		public GroupBox() : base(HtmlTextWriterTag.Fieldset)
		{
		}

		/// <summary>
		/// The caption in the legend. A caption that code sets is kept for the applet's page, so that
		/// the page shown again after a popup closed shows it.
		/// </summary>
		public string Caption
		{
			get
			{
				string kept = Session == null ? null : Session[SessionKey] as string;
				return kept ?? (string)ViewState["Caption"] ?? "";
			}
			set
			{
				ViewState["Caption"] = value;
				if (IsTrackingViewState && Session != null)
					Session[SessionKey] = value;
			}
		}

		private string SessionKey
		{
			get
			{
				Welririx.UI.Web.Controls.Page page = WelririxPage;
				string applet = page != null && page.Applet != null ? page.Applet.AppletID : "";
				return "wx.caption|" + applet + "|" + (Page == null ? "" : Page.AppRelativeVirtualPath) + "|" + ClientID;
			}
		}

		/// <summary>Same as Caption.</summary>
		public string GroupBoxTitle
		{
			get { return Caption; }
			set { Caption = value; }
		}

		/// <summary>Kept from the markup (the box is always open).</summary>
		public bool Collapsible { get; set; }

		/// <summary>Kept from the markup.</summary>
		public bool Checked { get; set; }

		/// <summary>Kept from the markup (a color).</summary>
		public string HasToggle { get; set; }

		/// <summary>Kept from the markup.</summary>
		public string ToggleAlign { get; set; }

		/// <summary>Kept from the markup.</summary>
		public string BoxPosition { get; set; }

		/// <summary>Children bind to the box's DataMember.</summary>
		protected override bool IsDataContainer
		{
			get { return true; }
		}

		/// <summary>Writes the attributes; the box's Height is its least height (it grows with its children).</summary>
		protected override void AddAttributesToRender(HtmlTextWriter writer)
		{
			System.Web.UI.WebControls.Unit height = Height;
			if (height.IsEmpty)
			{
				base.AddAttributesToRender(writer);
				return;
			}
			writer.AddStyleAttribute("min-height", height.ToString());
			Height = System.Web.UI.WebControls.Unit.Empty;
			base.AddAttributesToRender(writer);
			Height = height;
		}

		/// <summary>Writes the legend and the children.</summary>
		protected override void RenderContents(HtmlTextWriter writer)
		{
			if (Caption.Length > 0)
			{
				writer.RenderBeginTag(HtmlTextWriterTag.Legend);
				writer.WriteEncodedText(Caption);
				if (Required)
					writer.Write("*");
				writer.RenderEndTag();
			}
			RenderChildren(writer);
			RenderValidationMessage(writer);
		}
	}

	/// <summary>Rows of controls placed in a GroupArea by code (AddControlRow).</summary>
	public class PositionedControlCollection
	{
		private readonly GroupArea m_Area;

		internal PositionedControlCollection(GroupArea area)
		{
			m_Area = area;
		}

		/// <summary>
		/// Adds the controls as one row of the area. The area remembers the row (each control's
		/// type and id) and makes it again on the page's postback, so that its controls read their
		/// posted values and keep their view state.
		/// </summary>
		public void AddControlRow(params Control[] controls)
		{
			StringBuilder spec = new StringBuilder();
			foreach (Control c in controls)
			{
				if (spec.Length > 0)
					spec.Append('|');
				spec.Append(c.GetType().AssemblyQualifiedName).Append('*').Append(c.ID);
			}
			m_Area.AddRow(controls);
			m_Area.RememberRow(spec.ToString());
		}
	}

	/// <summary>An area (div) that holds controls; code adds controls or rows of controls to it.</summary>
	[ParseChildren(false)]
	[PersistChildren(true)]
	public class GroupArea : WelririxControl
	{
		private PositionedControlCollection m_Positioned;
		private bool m_Restoring;

		/// <summary>Creates an area rendering as a div.</summary>
		public GroupArea() : base(HtmlTextWriterTag.Div)
		{
		}

		/// <summary>Kept as set: the area stretches to the right edge.</summary>
		public bool FollowsRightEdge { get; set; }

		/// <summary>Rows of controls added by code.</summary>
		public PositionedControlCollection PositionedControls
		{
			get
			{
				if (m_Positioned == null)
					m_Positioned = new PositionedControlCollection(this);
				return m_Positioned;
			}
		}

		/// <summary>Children bind to the area's DataMember.</summary>
		protected override bool IsDataContainer
		{
			get { return true; }
		}

		/// <summary>Adds a row (a div of class wx-row) holding the controls.</summary>
		internal void AddRow(Control[] controls)
		{
			Panel row = new Panel();
			row.CssClass = "wx-row";
			foreach (Control c in controls)
				row.Controls.Add(c);
			m_Restoring = true;
			Controls.Add(row);
			m_Restoring = false;
		}

		/// <summary>
		/// A control that code adds to the area (a tile of links, say) is remembered with its
		/// children and their simple values, and made again on the page's postback, so that its
		/// links and boxes post back to it.
		/// </summary>
		protected override void AddedControl(Control control, int index)
		{
			base.AddedControl(control, index);
			if (!m_Restoring && Page != null && IsTrackingViewState)
			{
				ArrayList added = (ArrayList)ViewState["wx.added"] ?? new ArrayList();
				added.Add(DescribeControl(control));
				ViewState["wx.added"] = added;
			}
		}

		/// <summary>The control's type, id, simple values and children (for MakeControl).</summary>
		private static object[] DescribeControl(Control control)
		{
			ArrayList children = new ArrayList();
			foreach (Control child in control.Controls)
				children.Add(DescribeControl(child));
			WelririxControl welririx = control as WelririxControl;
			LiteralControl literal = control as LiteralControl;
			object values = welririx != null ? (object)welririx.CopyStateValues() : (literal != null ? literal.Text : null);
			return new object[] { control.GetType().AssemblyQualifiedName, control.ID, values, children };
		}

		/// <summary>Makes a control again from what DescribeControl kept.</summary>
		private static Control MakeControl(object[] spec)
		{
			Type type = Type.GetType((string)spec[0]);
			if (type == null || type.GetConstructor(Type.EmptyTypes) == null)
				return null;
			Control control = (Control)Activator.CreateInstance(type);
			control.ID = (string)spec[1];
			if (control is WelririxControl && spec[2] is ArrayList)
				((WelririxControl)control).SetStateValues((ArrayList)spec[2]);
			else if (control is LiteralControl && spec[2] is string)
				((LiteralControl)control).Text = (string)spec[2];
			foreach (object[] child in (ArrayList)spec[3])
			{
				Control made = MakeControl(child);
				if (made != null)
					control.Controls.Add(made);
			}
			return control;
		}

		/// <summary>Keeps the row's spec (type*id of each control, '|' between) in the view state.</summary>
		internal void RememberRow(string spec)
		{
			string rows = (string)ViewState["wx.rows"];
			ViewState["wx.rows"] = rows == null ? spec : rows + "\n" + spec;
		}

		/// <summary>Makes again the rows that code added on the request before (their controls then load their own state).</summary>
		protected override void LoadViewState(object savedState)
		{
			base.LoadViewState(savedState);
			string rows = (string)ViewState["wx.rows"];
			foreach (string spec in rows == null ? new string[0] : rows.Split('\n'))
			{
				List<Control> controls = new List<Control>();
				foreach (string part in spec.Split('|'))
				{
					int star = part.LastIndexOf('*');
					Type type = star < 0 ? null : Type.GetType(part.Substring(0, star));
					if (type == null)
						continue;
					Control c = (Control)Activator.CreateInstance(type);
					c.ID = part.Substring(star + 1);
					controls.Add(c);
				}
				AddRow(controls.ToArray());
			}
			ArrayList added = (ArrayList)ViewState["wx.added"];
			if (added == null)
				return;
			m_Restoring = true;
			foreach (object[] spec in added)
			{
				Control made = MakeControl(spec);
				if (made != null)
					Controls.Add(made);
			}
			m_Restoring = false;
		}

		/// <summary>Positions set by code ("position:absolute"...) are dropped: the page flows.</summary>
		protected override void AddAttributesToRender(HtmlTextWriter writer)
		{
			Style.Remove("POSITION");
			Style.Remove("position");
			Style.Remove("LEFT");
			Style.Remove("TOP");
			Style.Remove("left");
			Style.Remove("top");
			base.AddAttributesToRender(writer);
		}
	}

	/// <summary>A GroupArea with a title bar (title and icon).</summary>
	public class ColorGroupArea : GroupArea
	{
		/// <summary>The title.</summary>
		public string Title
		{
			get { return (string)ViewState["Title"] ?? ""; }
			set { ViewState["Title"] = value; }
		}

		/// <summary>The icon name shown before the title.</summary>
		public string IconUrl { get; set; }

		/// <summary>Names of the header buttons (kept as set).</summary>
		public string HeaderButtonStrings { get; set; }

		/// <summary>Writes the title bar and the children.</summary>
		protected override void RenderContents(HtmlTextWriter writer)
		{
			if (Title.Length > 0)
			{
				writer.AddAttribute(HtmlTextWriterAttribute.Class, "wx-area-title");
				writer.RenderBeginTag(HtmlTextWriterTag.H4);
				writer.WriteEncodedText(Title);
				writer.RenderEndTag();
			}
			RenderChildren(writer);
		}
	}

	/// <summary>A tile of the viewer's summary (a ColorGroupArea).</summary>
	public class ipsTilePanelItem : ColorGroupArea
	{
	}

	/// <summary>
	/// A place (div) into which a view (.ascx) or a child applet's view is loaded by the page
	/// (LoadViewInto, AddChildAppletEx with its ClientID).
	/// </summary>
	[ParseChildren(false)]
	[PersistChildren(true)]
	public class UserControlContainer : WelririxControl
	{
		/// <summary>Creates a container rendering as a div.</summary>
		public UserControlContainer() : base(HtmlTextWriterTag.Div)
		{
		}

		/// <summary>The loaded view (the last child control), null when empty.</summary>
		public Control Content
		{
			get
			{
				for (int i = Controls.Count - 1; i >= 0; i--)
					if (!(Controls[i] is LiteralControl))
						return Controls[i];
				return null;
			}
		}

		/// <summary>The value the applet the container names (Moniker) is opened with: the bound property's.</summary>
		internal object BoundValue
		{
			get { return ReadBoundValue(); }
		}
	}

	/// <summary>A container whose DataMember (BindOverride) the controls inside it bind to.</summary>
	[ParseChildren(false)]
	public class UCCBindOverride : WelririxControl
	{
		/// <summary>The data member the view's controls bind to.</summary>
		public string BindOverride
		{
			get { return DataMember; }
			set { DataMember = value; }
		}

		/// <summary>Children bind to this DataMember.</summary>
		protected override bool IsDataContainer
		{
			get { return true; }
		}
	}

	/// <summary>Two panes side by side (e.g. a tree and its details).</summary>
	[ParseChildren(false)]
	[PersistChildren(true)]
	public class Splitter : WelririxControl
	{
		/// <summary>Creates a splitter rendering as a div.</summary>
		public Splitter() : base(HtmlTextWriterTag.Div)
		{
		}

		/// <summary>Writes the children side by side.</summary>
		protected override void RenderContents(HtmlTextWriter writer)
		{
			foreach (Control c in Controls)
			{
				if (c is LiteralControl)
				{
					c.RenderControl(writer);
					continue;
				}
				writer.AddStyleAttribute("display", "inline-block");
				writer.AddStyleAttribute("vertical-align", "top");
				writer.RenderBeginTag(HtmlTextWriterTag.Div);
				c.RenderControl(writer);
				writer.RenderEndTag();
			}
		}
	}

	/// <summary>A box showing a sub-process summary (Inner is its HTML text).</summary>
	[ParseChildren(false)]
	public class SubProcessBox : WelririxControl
	{
		/// <summary>Creates the box rendering as a div.</summary>
		public SubProcessBox() : base(HtmlTextWriterTag.Div)
		{
		}

		/// <summary>The text shown in the box (HTML the applet built).</summary>
		public string Inner
		{
			get { return (string)ViewState["Inner"] ?? ""; }
			set { ViewState["Inner"] = value; }
		}

		/// <summary>The caption.</summary>
		public string Caption
		{
			get { return (string)ViewState["Caption"] ?? ""; }
			set { ViewState["Caption"] = value; }
		}

		/// <summary>Writes the caption, the text and the children.</summary>
		protected override void RenderContents(HtmlTextWriter writer)
		{
			if (Caption.Length > 0)
			{
				writer.RenderBeginTag(HtmlTextWriterTag.B);
				writer.WriteEncodedText(Caption);
				writer.RenderEndTag();
			}
			writer.Write(Inner);
			RenderChildren(writer);
		}
	}
}
