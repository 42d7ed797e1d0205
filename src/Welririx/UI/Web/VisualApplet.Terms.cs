namespace Welririx.UI.Web
{
	public abstract partial class VisualApplet
	{
		/// <summary>
		/// The agency's own name for what this applet works on (e.g. "activity category" for the
		/// category popup), from the local string table under "&lt;moniker&gt;.CustomTerm"; empty where
		/// the agency names none.
		/// </summary>
		protected string CustomTerm
		{
			get
			{
				string term = "";
				LoadLocalString(ref term, MonikerName + ".CustomTerm");
				return term;
			}
		}
	}
}
