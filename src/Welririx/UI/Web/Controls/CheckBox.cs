using System;
using System.Collections.Specialized;
using System.Web.UI;

namespace Welririx.UI.Web.Controls
{
	/// <summary>
	/// A check box bound to a property: checked when the property holds CheckValue (or true);
	/// on postback it writes CheckValue or UncheckValue (true/false for a bool property) back.
	/// Unless NoAutoPostBack, a click posts back and fires ObjectRule.
	/// </summary>
	public class CheckBox : WelririxControl, IValueControl, IPostBackDataHandler
	{
		#region Fields

		private bool m_HasChecked;
		private bool m_RaiseRule;

		#endregion

		#region Properties

		/// <summary>The value stored when checked ("1" in the markup).</summary>
		public string CheckValue
		{
			get { return (string)ViewState["CheckValue"] ?? "true"; }
			set { ViewState["CheckValue"] = value; }
		}

		/// <summary>The value stored when not checked ("0" in the markup).</summary>
		public string UncheckValue
		{
			get { return (string)ViewState["UncheckValue"] ?? "false"; }
			set { ViewState["UncheckValue"] = value; }
		}

		/// <summary>The text after the box.</summary>
		public string Text
		{
			get { return (string)ViewState["Text"] ?? ""; }
			set { ViewState["Text"] = value; }
		}

		/// <summary>When false a click posts the page back and fires ObjectRule.</summary>
		public bool NoAutoPostBack
		{
			get { return ViewState["NoAutoPostBack"] == null || (bool)ViewState["NoAutoPostBack"]; }
			set { ViewState["NoAutoPostBack"] = value; }
		}

		/// <summary>Whether the box is checked: set by code or posted, else read from the bound property.</summary>
		public bool Checked
		{
			get
			{
				if (!m_HasChecked && ViewState["Checked"] == null && IsBound && Page != null)
					return IsCheckedValue(ReadBoundValue());
				return ViewState["Checked"] != null && (bool)ViewState["Checked"];
			}
			set
			{
				ViewState["Checked"] = value;
				m_HasChecked = true;
			}
		}

		/// <summary>CheckValue when checked, else UncheckValue (IValueControl), or Checked as a bool when the markup sets neither (the applets cast it); setting it checks the box when it equals CheckValue or true.</summary>
		public object Value
		{
			get
			{
				if (ViewState["CheckValue"] == null && ViewState["UncheckValue"] == null)
					return Checked;
				return Checked ? CheckValue : UncheckValue;
			}
			set { Checked = IsCheckedValue(value); }
		}

		#endregion

		#region Helpers

		/// <summary>True when the value means checked: true, or equal to CheckValue.</summary>
		public bool IsCheckedValue(object value)
		{
			if (value == null)
				return false;
			if (value is bool)
				return (bool)value;
			string text = Convert.ToString(value).Trim();
			return string.Equals(text, CheckValue, StringComparison.OrdinalIgnoreCase)
				|| string.Equals(text, "true", StringComparison.OrdinalIgnoreCase);
		}

		#endregion

		#region Postback

		/// <summary>Reads the box (a missing post means unchecked) and writes the value back.</summary>
		public bool LoadPostData(string postDataKey, NameValueCollection postCollection)
		{
			if (!IsEnabled || ReadOnly)
				return false;
			bool posted = postCollection[UniqueID] != null;
			bool before = ViewState["Posted"] != null && (bool)ViewState["Posted"];
			ViewState["Posted"] = posted;
			ViewState["Checked"] = posted;
			m_HasChecked = true;
			if (IsBound)
			{
				object target = GetBoundObject();
				object current = target == null ? null : DataPath.GetValue(target, EditPath);
				bool isBool = current is bool;
				if (!isBool && target != null)
				{
					string[] steps = DataPath.Split(EditPath);
					System.Reflection.PropertyInfo prop = steps.Length == 1 ? DataPath.FindProperty(target.GetType(), steps[0]) : null;
					isBool = prop != null && (prop.PropertyType == typeof(bool) || prop.PropertyType == typeof(bool?));
				}
				if (WriteBoundValue(isBool ? (object)posted : (posted ? CheckValue : UncheckValue)))
				{
					ViewState["Checked"] = null;
					m_HasChecked = false;
				}
			}
			m_RaiseRule = posted != before;
			return m_RaiseRule;
		}

		/// <summary>Fires ObjectRule when the box changed and the box posts back by itself.</summary>
		public void RaisePostDataChangedEvent()
		{
			if (m_RaiseRule && !NoAutoPostBack)
				FireRule(ObjectRule);
		}

		/// <summary>Registers for the next postback so that an unchecked box is read.</summary>
		protected override void OnPreRender(EventArgs e)
		{
			base.OnPreRender(e);
			if (Page != null && IsEnabled)
				Page.RegisterRequiresPostBack(this);
			ViewState["Posted"] = Checked;
		}

		#endregion

		#region Rendering

		/// <summary>Writes the caption, the box and its text.</summary>
		protected override void RenderContents(HtmlTextWriter writer)
		{
			string inputId = ClientID + "_input";
			RenderCaption(writer, inputId);
			writer.AddAttribute(HtmlTextWriterAttribute.Type, "checkbox");
			writer.AddAttribute(HtmlTextWriterAttribute.Id, inputId);
			writer.AddAttribute(HtmlTextWriterAttribute.Name, UniqueID);
			writer.AddAttribute(HtmlTextWriterAttribute.Value, "on");
			if (Checked)
				writer.AddAttribute(HtmlTextWriterAttribute.Checked, "checked");
			if (!IsEnabled || ReadOnly)
				writer.AddAttribute(HtmlTextWriterAttribute.Disabled, "disabled");
			if (!NoAutoPostBack && Page != null)
				writer.AddAttribute(HtmlTextWriterAttribute.Onclick, Page.ClientScript.GetPostBackEventReference(this, ""));
			writer.RenderBeginTag(HtmlTextWriterTag.Input);
			writer.RenderEndTag();
			if (Text.Length > 0)
			{
				writer.AddAttribute(HtmlTextWriterAttribute.For, inputId);
				writer.RenderBeginTag(HtmlTextWriterTag.Label);
				writer.WriteEncodedText(Text);
				writer.RenderEndTag();
			}
			RenderValidationMessage(writer);
		}

		#endregion
	}
}
