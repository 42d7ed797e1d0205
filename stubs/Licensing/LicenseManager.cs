// Stand-in for the licence check: the product's licence server is not rebuilt. Every check
// refuses (no key, setting or seed row passes it), as shared/DESIGN.md decides.
namespace Welririx.Licensing
{
	/// <summary>The licence checks; this stand-in refuses every licence.</summary>
	public static class LicenseManager
	{
		/// <summary>True when the licence family (e.g. an asset type's family) has been purchased: never.</summary>
		public static bool HasPurchasedLicenseFamily(string licenseFamily)
		{
			return false;
		}

		/// <summary>True when a named licence (e.g. "Asset Management") is held: never.</summary>
		public static bool IsLicensed(string licenseName)
		{
			return false;
		}
	}
}
