using System;
using System.Web.UI.WebControls;

namespace Welririx.UI.Web.Controls
{
	/// <summary>
	/// The TextBox face of an EditBox or HTMLComments, for code that casts them to
	/// System.Web.UI.WebControls.TextBox: Text reads and writes the control's text, and TextChanged
	/// handlers added to it run when the control's posted text changes. It is never rendered.
	/// </summary>
	internal sealed class TextBoxView : TextBox
	{
		private readonly Func<string> m_Get;
		private readonly Action<string> m_Set;

		/// <summary>Creates the view over the text reader and writer of the control.</summary>
		public TextBoxView(Func<string> get, Action<string> set)
		{
			m_Get = get;
			m_Set = set;
		}

		/// <summary>The control's text.</summary>
		public override string Text
		{
			get { return m_Get(); }
			set { m_Set(value); }
		}

		/// <summary>Runs the TextChanged handlers added to the view.</summary>
		public void RaiseTextChanged()
		{
			OnTextChanged(EventArgs.Empty);
		}
	}
}
