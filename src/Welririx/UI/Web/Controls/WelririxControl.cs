using System;
using System.Collections;
using System.ComponentModel;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace Welririx.UI.Web.Controls
{
	/// <summary>
	/// Base of the Welririx server controls: the attributes every control of the markup takes
	/// (DataMember, PropertyName, DataField, LabelCaption, Required, ReadOnly, ObjectRule...),
	/// binding to the page's data source by a property path and the rule firing through the page.
	/// Attributes that only matter for looks are kept as plain properties.
	/// </summary>
	public abstract class WelririxControl : WebControl, ISearchableControl
	{
		#region Construction

		/// <summary>Creates the control rendering in a span.</summary>
		protected WelririxControl() : base(HtmlTextWriterTag.Span)
		{
		}

		/// <summary>Creates the control rendering in the tag.</summary>
		protected WelririxControl(HtmlTextWriterTag tag) : base(tag)
		{
		}

		#endregion

		#region Binding properties

		/// <summary>The id of the bound object in the page's data (a component of CompList). Empty: the container's or the page's default.</summary>
		public virtual string DataMember
		{
			get { return (string)ViewState["DataMember"] ?? ""; }
			set { ViewState["DataMember"] = value; }
		}

		/// <summary>The property path the control edits ('#' marks a step through a reference).</summary>
		public virtual string PropertyName
		{
			get { return (string)ViewState["PropertyName"] ?? ""; }
			set { ViewState["PropertyName"] = value; }
		}

		/// <summary>The property path the control shows when it differs from PropertyName ("#PUOM.PUOMCode").</summary>
		public virtual string DataField
		{
			get { return (string)ViewState["DataField"] ?? ""; }
			set { ViewState["DataField"] = value; }
		}

		/// <summary>
		/// The binding as "DataMember.Path". Setting it replaces DataMember and PropertyName; setting
		/// it to "" unbinds the control.
		/// </summary>
		public virtual string Bind
		{
			get
			{
				string explicitBind = (string)ViewState["Bind"];
				if (explicitBind != null)
					return explicitBind;
				string path = PropertyName;
				if (path.Length == 0)
					return "";
				return EffectiveDataMember + "." + path.TrimStart('#');
			}
			set
			{
				ViewState["Bind"] = value ?? "";
				DataField = "";
			}
		}

		/// <summary>The binding set by code (Bind), or null when the markup's stands.</summary>
		internal string CodeBind
		{
			get { return (string)ViewState["Bind"]; }
		}

		/// <summary>Kept from the markup; controls always bind when they render.</summary>
		public bool DeferInit
		{
			get { return ViewState["DeferInit"] != null && (bool)ViewState["DeferInit"]; }
			set { ViewState["DeferInit"] = value; }
		}

		#endregion

		#region Label and state properties

		/// <summary>The caption shown in front of the control.</summary>
		public virtual string LabelCaption
		{
			get { return (string)ViewState["LabelCaption"] ?? ""; }
			set { ViewState["LabelCaption"] = value; }
		}

		/// <summary>Same as LabelCaption (the name the applets use).</summary>
		public string LabelText
		{
			get { return LabelCaption; }
			set { LabelCaption = value; }
		}

		/// <summary>The designer's label name; not shown.</summary>
		public string Label
		{
			get { return (string)ViewState["Label"] ?? ""; }
			set { ViewState["Label"] = value; }
		}

		/// <summary>Width of the caption.</summary>
		public Unit LabelWidth
		{
			get { return ViewState["LabelWidth"] == null ? Unit.Empty : (Unit)ViewState["LabelWidth"]; }
			set { ViewState["LabelWidth"] = value; }
		}

		/// <summary>The control starts a new line.</summary>
		public bool IsNewLine
		{
			get { return ViewState["IsNewLine"] != null && (bool)ViewState["IsNewLine"]; }
			set { ViewState["IsNewLine"] = value; }
		}

		/// <summary>A value must be entered; an empty posted value gives a validation message.</summary>
		public virtual bool Required
		{
			get { return ViewState["Required"] != null && (bool)ViewState["Required"]; }
			set { ViewState["Required"] = value; }
		}

		/// <summary>The value is shown but cannot be edited.</summary>
		public virtual bool ReadOnly
		{
			get { return ViewState["ReadOnly"] != null && (bool)ViewState["ReadOnly"]; }
			set { ViewState["ReadOnly"] = value; }
		}

		/// <summary>"ReadOnly" makes the control read-only, anything else leaves it editable.</summary>
		public string EditMode
		{
			get { return ReadOnly ? "ReadOnly" : "Edit"; }
			set { ReadOnly = string.Equals(value, "ReadOnly", StringComparison.OrdinalIgnoreCase); }
		}

		/// <summary>When true the control keeps its editing when the page disables its controls.</summary>
		public bool DisabledCanEdit
		{
			get { return ViewState["DisabledCanEdit"] != null && (bool)ViewState["DisabledCanEdit"]; }
			set { ViewState["DisabledCanEdit"] = value; }
		}

		/// <summary>Same as Visible.</summary>
		public bool IsVisible
		{
			get { return Visible; }
			set { Visible = value; }
		}

		/// <summary>The applet rule the control fires (popup button, change).</summary>
		public virtual string ObjectRule
		{
			get { return (string)ViewState["ObjectRule"] ?? ""; }
			set { ViewState["ObjectRule"] = value; }
		}

		/// <summary>The moniker of the applet the control opens (info viewer or popup).</summary>
		public string Moniker
		{
			get { return (string)ViewState["Moniker"] ?? ""; }
			set { ViewState["Moniker"] = value; }
		}

		/// <summary>The rule or moniker of the info viewer the value links to.</summary>
		public string InfoViewer
		{
			get { return (string)ViewState["InfoViewer"] ?? ""; }
			set { ViewState["InfoViewer"] = value; }
		}

		/// <summary>The value is shown as a link that fires InfoViewer as a rule.</summary>
		public bool InfoViewerEnabled
		{
			get { return ViewState["InfoViewerEnabled"] != null && (bool)ViewState["InfoViewerEnabled"]; }
			set { ViewState["InfoViewerEnabled"] = value; }
		}

		/// <summary>Kept from the markup and the applets; printing is not done by the page.</summary>
		public bool IncludeInPrint
		{
			get { return ViewState["IncludeInPrint"] == null || (bool)ViewState["IncludeInPrint"]; }
			set { ViewState["IncludeInPrint"] = value; }
		}

		/// <summary>Text may wrap inside the control.</summary>
		public bool AllowInternalLineBreak
		{
			get { return ViewState["AllowInternalLineBreak"] == null || (bool)ViewState["AllowInternalLineBreak"]; }
			set { ViewState["AllowInternalLineBreak"] = value; }
		}

		/// <summary>The data file type of the markup (e.g. "AlphaNumeric,Auto Format"); "Auto Format" upper-cases entered text.</summary>
		public string DataFileType
		{
			get { return (string)ViewState["DataFileType"] ?? ""; }
			set { ViewState["DataFileType"] = value; }
		}

		/// <summary>The validation message set by the applet (CmdSetValidationMsg) or by the control's own checks.</summary>
		public string ValidationMessage
		{
			get { return (string)ViewState["ValidationMessage"] ?? ""; }
			set { ViewState["ValidationMessage"] = value; }
		}

		/// <summary>False after a posted value failed the control's own checks (required, date, number, range).</summary>
		public bool IsValid
		{
			get { return m_IsValid; }
		}
		private bool m_IsValid = true;

		/// <summary>Marks the posted value invalid with the message.</summary>
		protected void SetInvalid(string message)
		{
			m_IsValid = false;
			ValidationMessage = message;
		}

		/// <summary>Clears the control's validation message before a posted value is checked.</summary>
		protected void ClearValidation()
		{
			m_IsValid = true;
			ValidationMessage = "";
		}

		#endregion

		#region Page access
		/// <summary>
		/// The simple values (strings, numbers, flags, enumerations) set in the view state so far, as pairs of key
		/// and value: a container that makes the control again on the next request gives them back.
		/// </summary>
		internal ArrayList CopyStateValues()
		{
			ArrayList values = new ArrayList();
			foreach (string key in ViewState.Keys)
			{
				object value = ViewState[key];
				if (value is string || value is Enum || (value != null && value.GetType().IsPrimitive))
				{
					values.Add(new Pair(key, value));
				}
			}
			return values;
		}

		/// <summary>Sets the values that CopyStateValues gave.</summary>
		internal void SetStateValues(ArrayList values)
		{
			foreach (Pair pair in values)
			{
				ViewState[(string)pair.First] = pair.Second;
			}
		}


		/// <summary>The session of the request (null outside a request or without session state).</summary>
		protected static System.Web.SessionState.HttpSessionState Session
		{
			get { return HttpContext.Current == null ? null : HttpContext.Current.Session; }
		}

		/// <summary>The Welririx page serving the control (null outside one).</summary>
		protected Welririx.UI.Web.Controls.Page WelririxPage
		{
			get { return this.Page as Welririx.UI.Web.Controls.Page; }
		}

		/// <summary>
		/// The data member in effect: the control's own, else the nearest container's
		/// (GroupBox, TabPage...), else the page's default.
		/// </summary>
		public string EffectiveDataMember
		{
			get
			{
				string explicitBind = (string)ViewState["Bind"];
				if (explicitBind != null)
				{
					int dot = explicitBind.IndexOf('.');
					return dot < 0 ? explicitBind : explicitBind.Substring(0, dot);
				}
				if (DataMember.Length > 0)
					return DataMember;
				string member = ContainerDataMember;
				if (member.Length > 0)
					return member;
				Welririx.UI.Web.Controls.Page page = WelririxPage;
				return page == null ? "" : (page.DefaultDataMember ?? "");
			}
		}

		/// <summary>The DataMember of the nearest container that has one (GroupBox, TabPage...), "" when none.</summary>
		protected string ContainerDataMember
		{
			get
			{
				for (Control parent = Parent; parent != null; parent = parent.Parent)
				{
					WelririxControl container = parent as WelririxControl;
					if (container != null && container.IsDataContainer && container.DataMember.Length > 0)
						return container.DataMember;
				}
				return "";
			}
		}

		/// <summary>True for containers whose DataMember their children take (GroupBox, TabPage).</summary>
		protected virtual bool IsDataContainer
		{
			get { return false; }
		}

		/// <summary>The path the control edits (below the data member), '' when unbound.</summary>
		protected string EditPath
		{
			get
			{
				string explicitBind = (string)ViewState["Bind"];
				if (explicitBind != null)
				{
					int dot = explicitBind.IndexOf('.');
					return dot < 0 ? "" : explicitBind.Substring(dot + 1);
				}
				return PropertyName;
			}
		}

		/// <summary>The path the control shows: DataField when set, else the edited path.</summary>
		protected string DisplayPath
		{
			get { return DataField.Length > 0 ? DataField : EditPath; }
		}

		/// <summary>True when the control is bound to a property of the page's data.</summary>
		public bool IsBound
		{
			get { return DisplayPath.Length > 0 && (ViewState["Bind"] == null || ((string)ViewState["Bind"]).Length > 0); }
		}

		/// <summary>The object of the data member (null when the page has none).</summary>
		protected object GetBoundObject()
		{
			Welririx.UI.Web.Controls.Page page = WelririxPage;
			string member = EffectiveDataMember;
			if (page == null || member.Length == 0)
				return null;
			return page.GetDataSource(member);
		}

		/// <summary>The value to show, read from the bound object by the display path.</summary>
		protected object ReadBoundValue()
		{
			if (!IsBound)
				return null;
			return DataPath.GetValue(GetBoundObject(), DisplayPath);
		}

		/// <summary>
		/// Writes the value into the bound object through the edited path. Returns false when
		/// nothing was written: no bound object, no writable property at the path, or a value that
		/// does not convert to the property's type (then with a validation message).
		/// </summary>
		protected bool WriteBoundValue(object value)
		{
			if (!IsBound || EditPath.Length == 0)
				return false;
			object target = GetBoundObject();
			if (target == null)
				return false;
			try
			{
				return DataPath.SetValue(target, EditPath, value);
			}
			catch (FormatException)
			{
				SetInvalid(CaptionOrId + ": '" + value + "' is not a valid value.");
			}
			catch (OverflowException)
			{
				SetInvalid(CaptionOrId + ": '" + value + "' is out of range.");
			}
			catch (ArgumentException)
			{
				SetInvalid(CaptionOrId + ": '" + value + "' is not a valid value.");
			}
			return false;
		}

		/// <summary>The caption, or the id when there is none (for messages).</summary>
		protected string CaptionOrId
		{
			get { return LabelCaption.Length > 0 ? LabelCaption : ID; }
		}

		/// <summary>Runs the applet rule through the page; nothing when the rule is empty.</summary>
		protected void FireRule(string ruleName, params object[] args)
		{
			if (string.IsNullOrEmpty(ruleName))
				return;
			Welririx.UI.Web.Controls.Page page = WelririxPage;
			if (page != null)
				page.FireRule(ruleName, args);
		}

		/// <summary>
		/// The postback reference that raises the control's event with the argument
		/// (javascript:__doPostBack(...)).
		/// </summary>
		protected string PostBackHref(string argument)
		{
			if (Page == null)
				return "#";
			return Page.ClientScript.GetPostBackClientHyperlink(this, argument);
		}

		#endregion

		#region Rendering

		/// <summary>Starts a new line for IsNewLine controls.</summary>
		public override void RenderBeginTag(HtmlTextWriter writer)
		{
			if (IsNewLine)
				writer.Write("<div class=\"wx-line\">");
			base.RenderBeginTag(writer);
		}

		/// <summary>Closes the line opened for IsNewLine controls.</summary>
		public override void RenderEndTag(HtmlTextWriter writer)
		{
			base.RenderEndTag(writer);
			if (IsNewLine)
				writer.Write("</div>");
		}

		/// <summary>Writes the caption as a label for the input with that id (a * marks required).</summary>
		protected void RenderCaption(HtmlTextWriter writer, string forId)
		{
			if (LabelCaption.Length == 0)
				return;
			if (forId != null)
				writer.AddAttribute(HtmlTextWriterAttribute.For, forId);
			writer.AddAttribute(HtmlTextWriterAttribute.Class, Required ? "wx-caption wx-required" : "wx-caption");
			if (!LabelWidth.IsEmpty)
				writer.AddStyleAttribute("display", "inline-block");
			if (!LabelWidth.IsEmpty)
				writer.AddStyleAttribute(HtmlTextWriterStyle.Width, LabelWidth.ToString());
			writer.RenderBeginTag(forId != null ? HtmlTextWriterTag.Label : HtmlTextWriterTag.Span);
			writer.WriteEncodedText(LabelCaption);
			if (Required)
				writer.Write("*");
			writer.RenderEndTag();
			writer.Write(" ");
		}

		/// <summary>Writes the validation message, if any.</summary>
		protected void RenderValidationMessage(HtmlTextWriter writer)
		{
			if (ValidationMessage.Length == 0)
				return;
			writer.AddAttribute(HtmlTextWriterAttribute.Class, "wx-validation");
			writer.AddStyleAttribute(HtmlTextWriterStyle.Color, "red");
			writer.RenderBeginTag(HtmlTextWriterTag.Span);
			writer.WriteEncodedText(" " + ValidationMessage);
			writer.RenderEndTag();
		}

		#endregion
	}
}
