using System;
using System.Web.UI;

namespace Welririx.UI.Web.Controls
{
	/// <summary>
	/// A push button that posts back and fires its applet rule (ClickRuleId, or ObjectRule / Rule
	/// as the markup names it). Unless CausesValidation is false, the rule is not fired while a
	/// control of the page holds an invalid value (its message shows instead).
	/// </summary>
	public class Button : WelririxControl, IPostBackEventHandler
	{
		#region Enums

		/// <summary>Buttons with a standard caption.</summary>
		public enum PredefinedButtons
		{
			/// <summary>No standard caption.</summary>
			None,
			/// <summary>OK.</summary>
			OK,
			/// <summary>Cancel (does not validate).</summary>
			Cancel,
			/// <summary>Close (does not validate).</summary>
			Close,
			/// <summary>Save.</summary>
			Save,
			/// <summary>Select.</summary>
			Select,
			/// <summary>Accept.</summary>
			Accept,
			/// <summary>Delete.</summary>
			Delete,
			/// <summary>View.</summary>
			View,
			/// <summary>Display View.</summary>
			DisplayView,
			/// <summary>Calculate.</summary>
			Calculate,
			/// <summary>Search.</summary>
			Search,
			/// <summary>Clear.</summary>
			Clear,
			/// <summary>New.</summary>
			New,
			/// <summary>Add.</summary>
			Add,
			/// <summary>Edit.</summary>
			Edit,
			/// <summary>Next.</summary>
			Next,
			/// <summary>Previous (does not validate).</summary>
			Previous,
			/// <summary>Back (does not validate).</summary>
			Back,
			/// <summary>Finish.</summary>
			Finish,
			/// <summary>Print.</summary>
			Print,
			/// <summary>Yes.</summary>
			Yes,
			/// <summary>No (does not validate).</summary>
			No
		}

		#endregion

		#region Properties

		/// <summary>The caption (ButtonText, Text or the predefined caption).</summary>
		public string ButtonText
		{
			get
			{
				string text = (string)ViewState["ButtonText"];
				if (!string.IsNullOrEmpty(text))
					return text;
				if (PredefinedType == PredefinedButtons.None)
					return ID ?? "";
				if (PredefinedType == PredefinedButtons.DisplayView)
					return "Display View";
				return PredefinedType.ToString();
			}
			set { ViewState["ButtonText"] = value; }
		}

		/// <summary>Same as ButtonText.</summary>
		public string Text
		{
			get { return ButtonText; }
			set { ButtonText = value; }
		}

		/// <summary>The applet rule fired on click.</summary>
		public string ClickRuleId
		{
			get
			{
				string rule = (string)ViewState["ClickRuleId"];
				return string.IsNullOrEmpty(rule) ? ObjectRule : rule;
			}
			set { ViewState["ClickRuleId"] = value; }
		}

		/// <summary>Same as ClickRuleId.</summary>
		public string Rule
		{
			get { return ClickRuleId; }
			set { ClickRuleId = value; }
		}

		/// <summary>The standard button this is.</summary>
		public PredefinedButtons PredefinedType
		{
			get { return ViewState["PredefinedType"] == null ? PredefinedButtons.None : (PredefinedButtons)ViewState["PredefinedType"]; }
			set { ViewState["PredefinedType"] = value; }
		}

		/// <summary>Image shown on the button.</summary>
		public string UpImageUrl
		{
			get { return (string)ViewState["UpImageUrl"] ?? ""; }
			set { ViewState["UpImageUrl"] = value; }
		}

		/// <summary>
		/// The page's invalid values stop the rule. False by default for Cancel, Close, Previous,
		/// Back and No buttons, true for the others.
		/// </summary>
		public bool CausesValidation
		{
			get
			{
				if (ViewState["CausesValidation"] != null)
					return (bool)ViewState["CausesValidation"];
				PredefinedButtons t = PredefinedType;
				return t != PredefinedButtons.Cancel && t != PredefinedButtons.Close && t != PredefinedButtons.Previous
					&& t != PredefinedButtons.Back && t != PredefinedButtons.No;
			}
			set { ViewState["CausesValidation"] = value; }
		}

		#endregion

		#region Events

		/// <summary>Fires the rule of the button unless a value on the page is invalid.</summary>
		public void RaisePostBackEvent(string eventArgument)
		{
			if (!IsEnabled)
				return;
			if (CausesValidation && ControlSearch.FirstInvalid(Page) != null)
				return;
			if (WelririxPage != null && WelririxPage.Applet != null && WelririxPage.Applet.VContext != null)
				WelririxPage.Applet.VContext.SourceID = ClientID;
			FireRule(ClickRuleId);
		}

		#endregion

		#region Rendering

		/// <summary>Renders an input of type submit (no span around it).</summary>
		protected override void Render(HtmlTextWriter writer)
		{
			if (IsNewLine)
				writer.Write("<div class=\"wx-line\">");
			writer.AddAttribute(HtmlTextWriterAttribute.Type, "submit");
			writer.AddAttribute(HtmlTextWriterAttribute.Name, UniqueID);
			writer.AddAttribute(HtmlTextWriterAttribute.Id, ClientID);
			writer.AddAttribute(HtmlTextWriterAttribute.Value, ButtonText);
			if (!IsEnabled)
				writer.AddAttribute(HtmlTextWriterAttribute.Disabled, "disabled");
			if (!string.IsNullOrEmpty(ToolTip))
				writer.AddAttribute(HtmlTextWriterAttribute.Title, ToolTip);
			if (!string.IsNullOrEmpty(CssClass))
				writer.AddAttribute(HtmlTextWriterAttribute.Class, CssClass);
			if (!Width.IsEmpty)
				writer.AddStyleAttribute(HtmlTextWriterStyle.Width, Width.ToString());
			writer.RenderBeginTag(HtmlTextWriterTag.Input);
			writer.RenderEndTag();
			if (IsNewLine)
				writer.Write("</div>");
		}

		#endregion
	}

	/// <summary>A button drawn as a text link; a click posts back and fires its rule.</summary>
	public class TextButton : Button
	{
		/// <summary>Renders a link that posts back.</summary>
		protected override void Render(HtmlTextWriter writer)
		{
			if (IsNewLine)
				writer.Write("<div class=\"wx-line\">");
			writer.AddAttribute(HtmlTextWriterAttribute.Id, ClientID);
			if (!string.IsNullOrEmpty(ToolTip))
				writer.AddAttribute(HtmlTextWriterAttribute.Title, ToolTip);
			if (IsEnabled)
				writer.AddAttribute(HtmlTextWriterAttribute.Href, PostBackHref(""));
			writer.RenderBeginTag(IsEnabled ? HtmlTextWriterTag.A : HtmlTextWriterTag.Span);
			writer.WriteEncodedText(ButtonText);
			writer.RenderEndTag();
			if (IsNewLine)
				writer.Write("</div>");
		}
	}
}
