namespace Welririx.UI.Web
{
	/// <summary>How an applet's ValidatePageControls checks its page.</summary>
	public enum PageValidationMode
	{
		/// <summary>Validators and required fields.</summary>
		Default = 0,
		/// <summary>Only the page's validator controls (required marks are not checked).</summary>
		ValidateOnCustomControlOnly = 1
	}
}
