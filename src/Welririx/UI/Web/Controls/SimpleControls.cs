using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Globalization;
using System.Text;
using System.Web;
using System.Web.UI;
using Welririx.Core;

namespace Welririx.UI.Web.Controls
{
	/// <summary>
	/// A multi-line comments box bound to a text property (Bind "WorkOrderLog.Comments"); the
	/// posted text is written back into the component.
	/// </summary>
	public class HTMLComments : WelririxControl, IValueControl, IPostBackDataHandler
	{
		private bool m_HasText;

		/// <summary>Creates the box rendering as a div.</summary>
		public HTMLComments() : base(HtmlTextWriterTag.Div)
		{
		}

		/// <summary>The text: set by code or posted, else the bound property's value.</summary>
		public string Text
		{
			get
			{
				if (!m_HasText && ViewState["Text"] == null && IsBound && Page != null)
					return Convert.ToString(ReadBoundValue());
				return (string)ViewState["Text"] ?? "";
			}
			set
			{
				ViewState["Text"] = value ?? "";
				m_HasText = true;
			}
		}

		/// <summary>The text (IValueControl).</summary>
		public object Value
		{
			get { return Text; }
			set { Text = value == null ? "" : Convert.ToString(value); }
		}

		/// <summary>The box as a System.Web.UI.WebControls.TextBox whose Text is the box's text.</summary>
		public static explicit operator System.Web.UI.WebControls.TextBox(HTMLComments box)
		{
			if (box == null)
				return null;
			return new TextBoxView(delegate { return box.Text; }, delegate(string text) { box.Text = text; });
		}

		/// <summary>Number of text lines shown.</summary>
		public int Rows
		{
			get { return ViewState["Rows"] == null ? 6 : (int)ViewState["Rows"]; }
			set { ViewState["Rows"] = value; }
		}

		/// <summary>Reads the posted text and writes it into the bound property.</summary>
		public bool LoadPostData(string postDataKey, NameValueCollection postCollection)
		{
			string posted = postCollection[UniqueID];
			if (posted == null || ReadOnly || !IsEnabled)
				return false;
			string shown = (string)ViewState["Shown"];
			if (shown != null && posted.Replace("\r\n", "\n") == shown.Replace("\r\n", "\n"))
			{
				// not edited: the text shown stays (another box bound to the same property may have changed it)
				return false;
			}
			ClearValidation();
			if (Required && posted.Trim().Length == 0)
			{
				SetInvalid(CaptionOrId + " is required.");
				Text = posted;
				return false;
			}
			if (IsBound && WriteBoundValue(posted))
			{
				ViewState["Text"] = null;
				m_HasText = false;
			}
			else
				Text = posted;
			return false;
		}

		/// <summary>Nothing to raise.</summary>
		public void RaisePostDataChangedEvent()
		{
		}

		/// <summary>Keeps the text the box shows, so that a postback that did not change it writes nothing.</summary>
		protected override void OnPreRender(EventArgs e)
		{
			base.OnPreRender(e);
			ViewState["Shown"] = Text;
		}

		/// <summary>Writes the caption and the text area (the text only when read-only).</summary>
		protected override void RenderContents(HtmlTextWriter writer)
		{
			string inputId = ClientID + "_input";
			RenderCaption(writer, inputId);
			if (ReadOnly || !IsEnabled)
			{
				writer.AddStyleAttribute(HtmlTextWriterStyle.WhiteSpace, "pre-wrap");
				writer.RenderBeginTag(HtmlTextWriterTag.Div);
				writer.WriteEncodedText(Text);
				writer.RenderEndTag();
			}
			else
			{
				writer.AddAttribute(HtmlTextWriterAttribute.Id, inputId);
				writer.AddAttribute(HtmlTextWriterAttribute.Name, UniqueID);
				writer.AddAttribute(HtmlTextWriterAttribute.Rows, Rows.ToString(CultureInfo.InvariantCulture));
				writer.AddAttribute(HtmlTextWriterAttribute.Cols, "60");
				writer.RenderBeginTag(HtmlTextWriterTag.Textarea);
				writer.WriteEncodedText(Text);
				writer.RenderEndTag();
			}
			RenderValidationMessage(writer);
		}
	}

	/// <summary>The labels a TextTemplate places into its template.</summary>
	public class TemplateLabelCollection : IEnumerable
	{
		private readonly TextTemplate m_Owner;
		private readonly List<Label> m_Labels = new List<Label>();

		internal TemplateLabelCollection(TextTemplate owner)
		{
			m_Owner = owner;
		}

		/// <summary>Adds a label ({n} of the template is the n-th label).</summary>
		public void Add(Label label)
		{
			m_Labels.Add(label);
			m_Owner.Controls.Add(label);
		}

		/// <summary>Number of labels.</summary>
		public int Count { get { return m_Labels.Count; } }

		/// <summary>The label at the position.</summary>
		public Label this[int index] { get { return m_Labels[index]; } }

		/// <summary>Enumerates the labels.</summary>
		public IEnumerator GetEnumerator()
		{
			return m_Labels.GetEnumerator();
		}
	}

	/// <summary>
	/// Text built from a template: "{n}" is replaced by the n-th label (rendered, so its link
	/// works), "{img:name}" by an image, the rest is text.
	/// </summary>
	public class TextTemplate : WelririxControl
	{
		private TemplateLabelCollection m_Labels;

		/// <summary>Creates the template rendering as a div.</summary>
		public TextTemplate() : base(HtmlTextWriterTag.Div)
		{
		}

		/// <summary>The template.</summary>
		public string Template
		{
			get { return (string)ViewState["Template"] ?? ""; }
			set { ViewState["Template"] = value; }
		}

		/// <summary>The labels placed into the template.</summary>
		public TemplateLabelCollection Labels
		{
			get
			{
				if (m_Labels == null)
					m_Labels = new TemplateLabelCollection(this);
				return m_Labels;
			}
		}

		/// <summary>Writes the template with its labels and images.</summary>
		protected override void RenderContents(HtmlTextWriter writer)
		{
			string template = Template;
			int pos = 0;
			while (pos < template.Length)
			{
				int open = template.IndexOf('{', pos);
				int close = open < 0 ? -1 : template.IndexOf('}', open);
				if (open < 0 || close < 0)
				{
					writer.WriteEncodedText(template.Substring(pos));
					break;
				}
				writer.WriteEncodedText(template.Substring(pos, open - pos));
				string token = template.Substring(open + 1, close - open - 1);
				int index;
				if (token.StartsWith("img:", StringComparison.OrdinalIgnoreCase))
				{
					writer.AddAttribute(HtmlTextWriterAttribute.Src, ResolveUrl("~/images/" + token.Substring(4)));
					writer.AddAttribute(HtmlTextWriterAttribute.Alt, "");
					writer.RenderBeginTag(HtmlTextWriterTag.Img);
					writer.RenderEndTag();
				}
				else if (int.TryParse(token, NumberStyles.Integer, CultureInfo.InvariantCulture, out index))
				{
					if (index >= 0 && index < Labels.Count)
						Labels[index].RenderControl(writer);
				}
				else
					writer.WriteEncodedText("{" + token + "}");
				pos = close + 1;
			}
		}
	}

	/// <summary>The attachments area of a record: its caption and the controls placed in it.</summary>
	public class AttachmentsCtl : WelririxControl
	{
		/// <summary>Creates the control rendering as a div.</summary>
		public AttachmentsCtl() : base(HtmlTextWriterTag.Div)
		{
		}

		/// <summary>Writes the caption and the children.</summary>
		protected override void RenderContents(HtmlTextWriter writer)
		{
			RenderCaption(writer, null);
			RenderChildren(writer);
		}
	}

	/// <summary>A color chooser: its value is the color text ("#RRGGBB").</summary>
	public class ColorSelector : WelririxControl, IValueControl, IPostBackDataHandler
	{
		/// <summary>The color.</summary>
		public string Color
		{
			get { return (string)ViewState["Color"] ?? (IsBound && Page != null ? Convert.ToString(ReadBoundValue()) : ""); }
			set { ViewState["Color"] = value; }
		}

		/// <summary>The color (IValueControl); null when none was chosen.</summary>
		public object Value
		{
			get { return Color.Length == 0 ? null : Color; }
			set { Color = value == null ? "" : Convert.ToString(value); }
		}

		/// <summary>Reads the posted color and writes it into the bound property.</summary>
		public bool LoadPostData(string postDataKey, NameValueCollection postCollection)
		{
			string posted = postCollection[UniqueID];
			if (posted == null || !IsEnabled)
				return false;
			Color = posted;
			if (IsBound && WriteBoundValue(posted))
				ViewState["Color"] = null;
			return false;
		}

		/// <summary>Nothing to raise.</summary>
		public void RaisePostDataChangedEvent()
		{
		}

		/// <summary>Writes the caption and a color input.</summary>
		protected override void RenderContents(HtmlTextWriter writer)
		{
			string inputId = ClientID + "_input";
			RenderCaption(writer, inputId);
			writer.AddAttribute(HtmlTextWriterAttribute.Type, "color");
			writer.AddAttribute(HtmlTextWriterAttribute.Id, inputId);
			// A browser posts black for a colour input with no value: it gets its name once a colour is chosen.
			if (Color.Length > 0)
			{
				writer.AddAttribute(HtmlTextWriterAttribute.Name, UniqueID);
				writer.AddAttribute(HtmlTextWriterAttribute.Value, Color);
			}
			else
				writer.AddAttribute(HtmlTextWriterAttribute.Onchange, "this.name='" + UniqueID + "'");
			writer.RenderBeginTag(HtmlTextWriterTag.Input);
			writer.RenderEndTag();
		}
	}

	/// <summary>A radio button; buttons with the same GroupName exclude each other. Its value is whether it is checked.</summary>
	public class RadioButton : WelririxControl, IValueControl, IPostBackDataHandler
	{
		/// <summary>The text after the button.</summary>
		public string Text
		{
			get { return (string)ViewState["Text"] ?? ""; }
			set { ViewState["Text"] = value; }
		}

		/// <summary>The group of buttons that exclude each other.</summary>
		public string GroupName
		{
			get { return (string)ViewState["GroupName"] ?? ""; }
			set { ViewState["GroupName"] = value; }
		}

		/// <summary>The button is checked.</summary>
		public bool Checked
		{
			get { return ViewState["Checked"] != null && (bool)ViewState["Checked"]; }
			set { ViewState["Checked"] = value; }
		}

		/// <summary>Whether it is checked (IValueControl).</summary>
		public object Value
		{
			get { return Checked; }
			set { Checked = value is bool ? (bool)value : string.Equals(Convert.ToString(value), "true", StringComparison.OrdinalIgnoreCase); }
		}

		private string PostName
		{
			get
			{
				if (GroupName.Length == 0)
					return UniqueID;
				string prefix = NamingContainer == null || NamingContainer is System.Web.UI.Page ? "" : NamingContainer.UniqueID + "$";
				return prefix + GroupName;
			}
		}

		/// <summary>Reads whether this button is the group's posted choice.</summary>
		public bool LoadPostData(string postDataKey, NameValueCollection postCollection)
		{
			if (!IsEnabled || postCollection[UniqueID + "$shown"] == null)
				return false;
			bool before = Checked;
			Checked = postCollection[PostName] == UniqueID;
			return before != Checked;
		}

		/// <summary>Nothing to raise.</summary>
		public void RaisePostDataChangedEvent()
		{
		}

		/// <summary>Registers for the next postback (an unchosen button posts nothing).</summary>
		protected override void OnPreRender(EventArgs e)
		{
			base.OnPreRender(e);
			if (Page != null)
				Page.RegisterRequiresPostBack(this);
		}

		/// <summary>Writes the caption, the button and its text.</summary>
		protected override void RenderContents(HtmlTextWriter writer)
		{
			string inputId = ClientID + "_input";
			RenderCaption(writer, inputId);
			writer.AddAttribute(HtmlTextWriterAttribute.Type, "hidden");
			writer.AddAttribute(HtmlTextWriterAttribute.Name, UniqueID + "$shown");
			writer.AddAttribute(HtmlTextWriterAttribute.Value, "1");
			writer.RenderBeginTag(HtmlTextWriterTag.Input);
			writer.RenderEndTag();
			writer.AddAttribute(HtmlTextWriterAttribute.Type, "radio");
			writer.AddAttribute(HtmlTextWriterAttribute.Id, inputId);
			writer.AddAttribute(HtmlTextWriterAttribute.Name, PostName);
			writer.AddAttribute(HtmlTextWriterAttribute.Value, UniqueID);
			if (Checked)
				writer.AddAttribute(HtmlTextWriterAttribute.Checked, "checked");
			if (!IsEnabled)
				writer.AddAttribute(HtmlTextWriterAttribute.Disabled, "disabled");
			writer.RenderBeginTag(HtmlTextWriterTag.Input);
			writer.RenderEndTag();
			writer.AddAttribute(HtmlTextWriterAttribute.For, inputId);
			writer.RenderBeginTag(HtmlTextWriterTag.Label);
			writer.WriteEncodedText(Text);
			writer.RenderEndTag();
		}
	}

	/// <summary>
	/// A set of radio buttons from its &lt;DropDownItem&gt; children (text, value); its value is the
	/// chosen item's value, bound and written back like a DropDownBox.
	/// </summary>
	public class RadioButtonArray : DropDownBox
	{
		/// <summary>Writes the caption and a radio button per item.</summary>
		protected override void RenderContents(HtmlTextWriter writer)
		{
			RenderCaption(writer, null);
			int selected = SelectedIndex;
			for (int i = 0; i < Items.Count; i++)
			{
				DropDownItem item = Items[i];
				string inputId = ClientID + "_" + i.ToString(CultureInfo.InvariantCulture);
				writer.RenderBeginTag(HtmlTextWriterTag.Div);
				writer.AddAttribute(HtmlTextWriterAttribute.Type, "radio");
				writer.AddAttribute(HtmlTextWriterAttribute.Id, inputId);
				writer.AddAttribute(HtmlTextWriterAttribute.Name, UniqueID);
				writer.AddAttribute(HtmlTextWriterAttribute.Value, item.Value ?? item.Text ?? "");
				if (i == selected)
					writer.AddAttribute(HtmlTextWriterAttribute.Checked, "checked");
				if (!IsEnabled || ReadOnly)
					writer.AddAttribute(HtmlTextWriterAttribute.Disabled, "disabled");
				writer.RenderBeginTag(HtmlTextWriterTag.Input);
				writer.RenderEndTag();
				writer.AddAttribute(HtmlTextWriterAttribute.For, inputId);
				writer.RenderBeginTag(HtmlTextWriterTag.Label);
				writer.WriteEncodedText(item.Text ?? "");
				writer.RenderEndTag();
				writer.RenderEndTag();
			}
			RenderValidationMessage(writer);
		}
	}

	/// <summary>
	/// A date range of a search (two date boxes, "from" and "to"); Items[0] and Items[1] are the
	/// boxes, the control itself is its value.
	/// </summary>
	public class SearchRange : WelririxControl, IValueControl, INamingContainer
	{
		private EditBox m_From;
		private EditBox m_To;

		/// <summary>"Date" (the default) makes both boxes date boxes, else they take any text.</summary>
		public string DataFieldType
		{
			get { return (string)ViewState["DataFieldType"] ?? "Date"; }
			set { ViewState["DataFieldType"] = value; }
		}

		/// <summary>Another name by which the applet's code addresses the "from" box (SetControlValue); none by default.</summary>
		public string FromName
		{
			get { return (string)ViewState["FromName"] ?? ""; }
			set { ViewState["FromName"] = value; }
		}

		/// <summary>Another name by which the applet's code addresses the "to" box (SetControlValue); none by default.</summary>
		public string ToName
		{
			get { return (string)ViewState["ToName"] ?? ""; }
			set { ViewState["ToName"] = value; }
		}

		/// <summary>The two boxes: from and to.</summary>
		public EditBox[] Items
		{
			get
			{
				EnsureChildControls();
				return new EditBox[] { m_From, m_To };
			}
		}

		/// <summary>The control itself (IValueControl); setting text sets the "from" box.</summary>
		public object Value
		{
			get { return this; }
			set
			{
				EnsureChildControls();
				if (!(value is SearchRange))
					m_From.Text = value == null ? "" : Convert.ToString(value);
			}
		}

		/// <summary>Creates the two boxes.</summary>
		protected override void CreateChildControls()
		{
			Controls.Clear();
			m_From = new EditBox();
			m_From.ID = "from";
			m_From.LabelCaption = "From";
			m_From.DataFieldType = DataFieldType;
			m_From.Bind = "";
			m_To = new EditBox();
			m_To.ID = "to";
			m_To.LabelCaption = "To";
			m_To.DataFieldType = DataFieldType;
			m_To.Bind = "";
			Controls.Add(m_From);
			Controls.Add(m_To);
		}

		/// <summary>The boxes exist before the posted values are read.</summary>
		protected override void OnInit(EventArgs e)
		{
			base.OnInit(e);
			EnsureChildControls();
		}

		/// <summary>Writes the caption and the two boxes.</summary>
		protected override void RenderContents(HtmlTextWriter writer)
		{
			RenderCaption(writer, null);
			m_From.Width = Width.IsEmpty ? m_From.Width : Width;
			m_From.RenderControl(writer);
			writer.Write(" ");
			m_To.RenderControl(writer);
			RenderValidationMessage(writer);
		}
	}

	/// <summary>The layout of a search page: its search fields and its result grid, one under the other.</summary>
	[ParseChildren(false)]
	[PersistChildren(true)]
	public class SearchGridLayout : WelririxControl
	{
		/// <summary>Creates the layout rendering as a div.</summary>
		public SearchGridLayout() : base(HtmlTextWriterTag.Div)
		{
		}

		/// <summary>Children bind to the layout's DataMember.</summary>
		protected override bool IsDataContainer
		{
			get { return true; }
		}
	}

	/// <summary>
	/// The to-do list interface of the dashboard applets: they fill a grid for the user, refresh it,
	/// give its action commands and check the user's preferences.
	/// </summary>
	public interface IToDoList
	{
		/// <summary>Sets up the grid's columns and data for the user.</summary>
		Result InitializeToDoListGrid(Grid grid, Welririx.Core.AccessControl.IAccessUser user, StringDictionary parameters);

		/// <summary>Adds the action commands of the list.</summary>
		Result PopulateToDoListActionCommands(MenuCommandCollection commands);
	}
}
