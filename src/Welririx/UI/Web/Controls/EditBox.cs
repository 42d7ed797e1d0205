using System;
using System.Collections.Specialized;
using System.Globalization;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace Welririx.UI.Web.Controls
{
	/// <summary>
	/// A captioned text box bound to a property of the page's data. On postback it checks the
	/// posted text (required, max length, date, number, range), writes a valid value back into the
	/// bound component and keeps an invalid one on the page with its validation message.
	/// </summary>
	public class EditBox : WelririxControl, IValueControl, IPostBackDataHandler, IPostBackEventHandler
	{
		#region Enums

		/// <summary>Display formats of edit boxes and grid columns.</summary>
		public enum TextFormats
		{
			/// <summary>As the value is.</summary>
			General,
			/// <summary>Whole number.</summary>
			Integer,
			/// <summary>Number with the decimal places.</summary>
			Decimal,
			/// <summary>Currency.</summary>
			Currency,
			/// <summary>Currency.</summary>
			Money,
			/// <summary>Currency.</summary>
			MoneyFormat,
			/// <summary>Short date.</summary>
			Date,
			/// <summary>Short date.</summary>
			ShortDate,
			/// <summary>Short date.</summary>
			GenericDate,
			/// <summary>Long date.</summary>
			LongDate,
			/// <summary>Date and time.</summary>
			DateCompleteConsistentWithTime,
			/// <summary>Time of day.</summary>
			Time
		}

		#endregion

		#region Fields

		private string m_Text;
		private bool m_HasText;
		private TextBoxView m_TextBoxView;

		#endregion

		#region Construction

		/// <summary>Creates an edit box.</summary>
		public EditBox()
		{
		}

		#endregion

		#region TextBox face

		/// <summary>Raised after a postback when the posted text differs from the text posted before.</summary>
		public event EventHandler TextChanged;

		/// <summary>
		/// The box as a System.Web.UI.WebControls.TextBox: its Text is the box's text and its
		/// TextChanged handlers run with the box's.
		/// </summary>
		public static explicit operator TextBox(EditBox box)
		{
			if (box == null)
				return null;
			if (box.m_TextBoxView == null)
				box.m_TextBoxView = new TextBoxView(delegate { return box.Text; }, delegate(string text) { box.Text = text; });
			return box.m_TextBoxView;
		}

		#endregion

		#region Properties

		/// <summary>The text shown: the value set by code or posted, else the bound value formatted.</summary>
		public string Text
		{
			get
			{
				if (m_HasText)
					return m_Text ?? "";
				if (IsBound && Page != null)
					return ValueFormatter.Format(ReadBoundValue(), EffectiveFormat, DecimalPlaces, DisplayDateTimeFormat);
				return (string)ViewState["Text"] ?? "";
			}
			set
			{
				m_Text = value ?? "";
				m_HasText = true;
				ViewState["Text"] = m_Text;
			}
		}

		/// <summary>
		/// The text of the box (IValueControl); a date box gives its date (NullDefault's date when
		/// empty, the text when it is no date). Setting it formats the value.
		/// </summary>
		public object Value
		{
			get
			{
				string text = Text;
				DateTime date;
				if (!IsDate)
					return text;
				if (text.Trim().Length == 0)
					return Welririx.Core.Business.NullDefault.DateTimeDefault;
				return ValueFormatter.TryParseDate(text.Trim(), DisplayDateTimeFormat, out date) ? (object)date : text;
			}
			set { Text = value is string ? (string)value : ValueFormatter.Format(value, EffectiveFormat, DecimalPlaces, DisplayDateTimeFormat); }
		}

		/// <summary>Maximum number of characters (0: no limit).</summary>
		public int MaxLength
		{
			get { return ViewState["MaxLength"] == null ? 0 : (int)ViewState["MaxLength"]; }
			set { ViewState["MaxLength"] = value; }
		}

		/// <summary>Width of the box in characters.</summary>
		public int Columns
		{
			get { return ViewState["Columns"] == null ? 0 : (int)ViewState["Columns"]; }
			set { ViewState["Columns"] = value; }
		}

		/// <summary>"Date", "DateTime", "Time" make the box a date box; "Numeric", "Integer", "Decimal", "Currency" a number box.</summary>
		public string DataFieldType
		{
			get { return (string)ViewState["DataFieldType"] ?? ""; }
			set { ViewState["DataFieldType"] = value; }
		}

		/// <summary>"Numeric" makes the box a number box.</summary>
		public string EditBoxMode
		{
			get { return (string)ViewState["EditBoxMode"] ?? ""; }
			set { ViewState["EditBoxMode"] = value; }
		}

		/// <summary>The display format.</summary>
		public TextFormats FormatType
		{
			get { return ViewState["FormatType"] == null ? TextFormats.General : (TextFormats)ViewState["FormatType"]; }
			set { ViewState["FormatType"] = value; }
		}

		/// <summary>Decimal places shown for numbers (-1: as they are).</summary>
		public short DecimalPlaces
		{
			get { return ViewState["DecimalPlaces"] == null ? (short)-1 : (short)ViewState["DecimalPlaces"]; }
			set { ViewState["DecimalPlaces"] = value; }
		}

		/// <summary>Largest number accepted (empty: no limit).</summary>
		public string MaximumValue
		{
			get { return (string)ViewState["MaximumValue"] ?? ""; }
			set { ViewState["MaximumValue"] = value; }
		}

		/// <summary>Smallest number accepted (empty: no limit).</summary>
		public string MinimumValue
		{
			get { return (string)ViewState["MinimumValue"] ?? ""; }
			set { ViewState["MinimumValue"] = value; }
		}

		/// <summary>The date format shown and accepted first ("dd/MM/yyyy").</summary>
		public string DisplayDateTimeFormat
		{
			get { return (string)ViewState["DisplayDateTimeFormat"] ?? ""; }
			set { ViewState["DisplayDateTimeFormat"] = value; }
		}

		/// <summary>Kept from the markup: the box may be emptied (it always may).</summary>
		public bool CanClear
		{
			get { return ViewState["CanClear"] == null || (bool)ViewState["CanClear"]; }
			set { ViewState["CanClear"] = value; }
		}

		/// <summary>Kept from the markup: the date box is a plain text box.</summary>
		public bool DatePicker
		{
			get { return ViewState["DatePicker"] != null && (bool)ViewState["DatePicker"]; }
			set { ViewState["DatePicker"] = value; }
		}

		/// <summary>A "..." button next to the box fires ObjectRule (by default when the box names one and is no date picker).</summary>
		public bool HasPopupButton
		{
			get { return ViewState["HasPopupButton"] == null ? ObjectRule.Length > 0 && !DatePicker : (bool)ViewState["HasPopupButton"]; }
			set { ViewState["HasPopupButton"] = value; }
		}

		/// <summary>True for a date box.</summary>
		public bool IsDate
		{
			get
			{
				string t = DataFieldType.ToLowerInvariant();
				return t == "date" || t == "datetime" || t == "time"
					|| FormatType == TextFormats.Date || FormatType == TextFormats.ShortDate || FormatType == TextFormats.LongDate
					|| FormatType == TextFormats.GenericDate || FormatType == TextFormats.DateCompleteConsistentWithTime;
			}
		}

		/// <summary>The date a date box holds: Welririx.Core.Business.NullDefault.DateTimeDefault when it is empty or holds no date.</summary>
		public DateTime DateValue
		{
			get
			{
				object value = Value;
				return value is DateTime ? (DateTime)value : Welririx.Core.Business.NullDefault.DateTimeDefault;
			}
		}

		/// <summary>True for a number box.</summary>
		public bool IsNumeric
		{
			get
			{
				string t = DataFieldType.ToLowerInvariant();
				return string.Equals(EditBoxMode, "Numeric", StringComparison.OrdinalIgnoreCase)
					|| t == "numeric" || t == "integer" || t == "decimal" || t == "currency" || t == "number"
					|| FormatType == TextFormats.Integer || FormatType == TextFormats.Decimal || FormatType == TextFormats.Currency
					|| FormatType == TextFormats.Money || FormatType == TextFormats.MoneyFormat
					|| DataFileType.IndexOf("Unsigned", StringComparison.OrdinalIgnoreCase) >= 0;
			}
		}

		private TextFormats EffectiveFormat
		{
			get
			{
				if (FormatType != TextFormats.General)
					return FormatType;
				// a DateTime box shows the time too (when there is one), so that it is posted back unchanged
				if (IsDate && string.Equals(DataFieldType, "DateTime", StringComparison.OrdinalIgnoreCase))
					return TextFormats.General;
				return IsDate ? TextFormats.Date : TextFormats.General;
			}
		}

		#endregion

		#region Validation

		/// <summary>
		/// Checks the text as the box's settings require. Returns the message of the first failed
		/// check, or null when the text is acceptable; parsed receives the value to store
		/// (DateTime for dates, decimal for numbers, the text otherwise, null for empty).
		/// </summary>
		public string Validate(string text, out object parsed)
		{
			parsed = null;
			string caption = CaptionOrId;
			text = text ?? "";
			string trimmed = text.Trim();
			if (trimmed.Length == 0)
			{
				if (Required)
					return caption + " is required.";
				parsed = IsDate || IsNumeric ? null : (object)text;
				return null;
			}
			if (MaxLength > 0 && text.Length > MaxLength)
				return caption + " may not be longer than " + MaxLength + " characters.";
			if (IsDate)
			{
				DateTime date;
				if (!ValueFormatter.TryParseDate(trimmed, DisplayDateTimeFormat, out date))
					return caption + ": '" + trimmed + "' is not a valid date.";
				// a time box holds a time of day only (on the first day), so that two times compare
				// by the hour whatever day they were typed on
				bool timeOnly = FormatType == TextFormats.Time || string.Equals(DataFieldType, "Time", StringComparison.OrdinalIgnoreCase);
				parsed = timeOnly ? DateTime.MinValue + date.TimeOfDay : date;
				return null;
			}
			if (IsNumeric)
			{
				decimal number;
				if (!decimal.TryParse(trimmed, NumberStyles.Number | NumberStyles.AllowCurrencySymbol, CultureInfo.CurrentCulture, out number))
					return caption + ": '" + trimmed + "' is not a valid number.";
				if (number < 0 && DataFileType.IndexOf("Unsigned", StringComparison.OrdinalIgnoreCase) >= 0)
					return caption + " may not be negative.";
				decimal limit;
				if (MaximumValue.Length > 0 && decimal.TryParse(MaximumValue, NumberStyles.Number, CultureInfo.InvariantCulture, out limit) && number > limit)
					return caption + " may not be greater than " + MaximumValue + ".";
				if (MinimumValue.Length > 0 && decimal.TryParse(MinimumValue, NumberStyles.Number, CultureInfo.InvariantCulture, out limit) && number < limit)
					return caption + " may not be less than " + MinimumValue + ".";
				parsed = number;
				return null;
			}
			if (DataFileType.IndexOf("Auto Format", StringComparison.OrdinalIgnoreCase) >= 0)
				text = text.ToUpperInvariant();
			parsed = text;
			return null;
		}

		#endregion

		#region Postback

		/// <summary>
		/// Reads the posted text, checks it and writes a valid value into the bound component.
		/// A click of the popup button is raised as a postback event (ObjectRule).
		/// </summary>
		public bool LoadPostData(string postDataKey, NameValueCollection postCollection)
		{
			if (postCollection[UniqueID + "$popup"] != null && Page != null)
				Page.RegisterRequiresRaiseEvent(this);

			string posted = postCollection[UniqueID];
			if (posted == null || ReadOnly || !IsEnabled)
				return false;

			bool changed = posted != (string)ViewState["Posted"];
			ViewState["Posted"] = posted;
			ClearValidation();
			object parsed;
			string message = Validate(posted, out parsed);
			m_Text = posted;
			m_HasText = true;
			if (message != null)
			{
				SetInvalid(message);
				return changed;
			}
			if (DataFileType.IndexOf("Auto Format", StringComparison.OrdinalIgnoreCase) >= 0 && parsed is string)
				m_Text = (string)parsed;
			// the bound value is shown again (formatted) unless the box shows another path than it edits
			if (IsBound && WriteBoundValue(parsed) && DisplayPath.Replace("#", "") == EditPath.Replace("#", ""))
				m_HasText = false;
			else
				ViewState["Text"] = m_Text;
			return changed;
		}

		/// <summary>Raises TextChanged (the text was already written while loading).</summary>
		public void RaisePostDataChangedEvent()
		{
			if (TextChanged != null)
				TextChanged(this, EventArgs.Empty);
			if (m_TextBoxView != null)
				m_TextBoxView.RaiseTextChanged();
		}

		/// <summary>Fires ObjectRule (popup button).</summary>
		public void RaisePostBackEvent(string eventArgument)
		{
			FireRule(ObjectRule);
		}

		/// <summary>Registers for the next postback so an emptied box is read too.</summary>
		protected override void OnPreRender(EventArgs e)
		{
			base.OnPreRender(e);
			if (Page != null && !ReadOnly && IsEnabled)
				Page.RegisterRequiresPostBack(this);
		}

		#endregion

		#region Rendering

		/// <summary>Writes the caption, the input, the popup button and the validation message.</summary>
		protected override void RenderContents(HtmlTextWriter writer)
		{
			string inputId = ClientID + "_input";
			RenderCaption(writer, inputId);

			writer.AddAttribute(HtmlTextWriterAttribute.Type, "text");
			writer.AddAttribute(HtmlTextWriterAttribute.Id, inputId);
			writer.AddAttribute(HtmlTextWriterAttribute.Name, UniqueID);
			writer.AddAttribute(HtmlTextWriterAttribute.Value, Text);
			if (MaxLength > 0)
				writer.AddAttribute(HtmlTextWriterAttribute.Maxlength, MaxLength.ToString(CultureInfo.InvariantCulture));
			if (Columns > 0)
				writer.AddAttribute(HtmlTextWriterAttribute.Size, Columns.ToString(CultureInfo.InvariantCulture));
			if (ReadOnly)
				writer.AddAttribute(HtmlTextWriterAttribute.ReadOnly, "readonly");
			if (!IsEnabled)
				writer.AddAttribute(HtmlTextWriterAttribute.Disabled, "disabled");
			if (!string.IsNullOrEmpty(ToolTip))
				writer.AddAttribute(HtmlTextWriterAttribute.Title, ToolTip);
			if (Required)
				writer.AddAttribute("aria-required", "true");
			writer.RenderBeginTag(HtmlTextWriterTag.Input);
			writer.RenderEndTag();

			if (HasPopupButton && ObjectRule.Length > 0 && IsEnabled)
			{
				writer.AddAttribute(HtmlTextWriterAttribute.Type, "submit");
				writer.AddAttribute(HtmlTextWriterAttribute.Name, UniqueID + "$popup");
				writer.AddAttribute(HtmlTextWriterAttribute.Id, ClientID + "_popup");
				writer.AddAttribute(HtmlTextWriterAttribute.Value, "...");
				writer.RenderBeginTag(HtmlTextWriterTag.Input);
				writer.RenderEndTag();
			}
			RenderValidationMessage(writer);
		}

		/// <summary>The input carries the tooltip; the span keeps only the layout.</summary>
		protected override void AddAttributesToRender(HtmlTextWriter writer)
		{
			string tip = ToolTip;
			ToolTip = "";
			base.AddAttributesToRender(writer);
			ToolTip = tip;
		}

		#endregion
	}
}
