using System;
using System.Web;
using Welririx.Core;

namespace Welririx.UI.Web
{
	/// <summary>
	/// The web application: at start it has the core create the schemas and tables it is missing
	/// and load App_Data/seed.sql into a database that has no rows yet.
	/// </summary>
	public class WelririxApplication : HttpApplication
	{
		/// <summary>Prepares the database once, when the application starts.</summary>
		protected void Application_Start(object sender, EventArgs e)
		{
			Result result = Welririx.Core.Data.Mapping.DatabaseSchema.EnsureCreated();
			if (!result.IsSuccess)
			{
				throw new InvalidOperationException("The database could not be prepared: " + result.Description, result.Exception);
			}
		}
	}
}
