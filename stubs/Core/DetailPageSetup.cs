// STAND-IN for Welririx.Core.DetailPageSetup.DetailPageSetupApplet, the core setup screen of a
// detail page that the global settings' detail pages open by moniker. The real one lays the page
// out; this is the shared form (stubs/StandIns/Form.ascx) with the page's class name, checked
// against the classes and pages (.ascx) of the program, and returns it (the caller stores it as the ClassName).
#region Using
using System;
using System.Web.Hosting;
using Welririx.Core;
using Welririx.Core.Business;
using Welririx.StandIns;
#endregion

namespace Welririx.Core.DetailPageSetup
{
	/// <summary>The class name of the detail page; Save returns it.</summary>
	public class DetailPageSetupApplet : FormStandIn
	{
		/// <summary>The form's field.</summary>
		protected override string[] Fields { get { return new[] { "Class name" }; } }

		/// <summary>Opens the form on the detail page's class name (linked to the component of the moniker).</summary>
		public Result InitView(IComponent detailPage, string linkToMoniker)
		{
			string className = detailPage == null ? "" : Convert.ToString(detailPage.GetProperty("ClassName") ?? "");
			return OpenForm("Detail page of " + linkToMoniker, className);
		}

		/// <summary>Returns a class name that the program has, or the path of a page (.ascx) that it has.</summary>
		protected override Result Saved(string[] values)
		{
			string name = values[0];
			bool isPage = name.EndsWith(".ascx", StringComparison.OrdinalIgnoreCase)
				&& HostingEnvironment.VirtualPathProvider.FileExists(name.StartsWith("~") || name.StartsWith("/") ? name : "~/" + name);
			if (name.Length == 0 || (!isPage && Welririx.Core.Data.Mapping.MapRegistry.FindType(name) == null))
			{
				return OpenMessageBox("Enter the full name of a class of the program or the path of its page (.ascx).");
			}
			return CloseModalView(values[0]);
		}
	}
}
