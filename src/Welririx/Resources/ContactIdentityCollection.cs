using System;
using Welririx.Core;
using Welririx.Core.Business;

namespace Welririx.Resources
{
	#region ContactIdentityCollection
	/// <summary>Contractors (the contractor popup searches them).</summary>
	[Serializable]
	public class ContactIdentityCollection : ComponentCollection<IContactIdentity>
	{
	}
	#endregion
}
