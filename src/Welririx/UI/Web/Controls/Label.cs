using System;
using System.Web.UI;

namespace Welririx.UI.Web.Controls
{
	/// <summary>
	/// Shows a text: the text set by code, or the value of the bound property path. With
	/// InfoViewerEnabled the text is a link that fires the InfoViewer rule.
	/// </summary>
	public class Label : WelririxControl, IValueControl, IPostBackEventHandler
	{
		#region Fields

		private bool m_HasText;

		#endregion

		#region Properties

		/// <summary>The text shown (the bound value when no text was set).</summary>
		public string Text
		{
			get
			{
				if (!m_HasText && ViewState["Text"] == null && IsBound && Page != null)
					return ValueFormatter.Format(ReadBoundValue(), EditBox.TextFormats.General, -1, null);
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
			set { Text = ValueFormatter.Format(value, EditBox.TextFormats.General, -1, null); }
		}

		#endregion

		#region Events and rendering

		/// <summary>Fires the InfoViewer rule of the link.</summary>
		public void RaisePostBackEvent(string eventArgument)
		{
			FireRule(InfoViewer.Length > 0 ? InfoViewer : ObjectRule);
		}

		/// <summary>Writes the caption and the text (as a link with InfoViewerEnabled).</summary>
		protected override void RenderContents(HtmlTextWriter writer)
		{
			RenderCaption(writer, null);
			if (!AllowInternalLineBreak)
				writer.AddStyleAttribute(HtmlTextWriterStyle.WhiteSpace, "nowrap");
			string rule = InfoViewer.Length > 0 ? InfoViewer : ObjectRule;
			if (InfoViewerEnabled && rule.Length > 0 && IsEnabled)
			{
				writer.AddAttribute(HtmlTextWriterAttribute.Href, PostBackHref(""));
				writer.RenderBeginTag(HtmlTextWriterTag.A);
			}
			else
				writer.RenderBeginTag(HtmlTextWriterTag.Span);
			writer.WriteEncodedText(Text);
			writer.RenderEndTag();
			RenderValidationMessage(writer);
		}

		#endregion
	}
}
