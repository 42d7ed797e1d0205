using System;
using System.Collections.Generic;
using Welririx.Core;
using Welririx.Core.Business;

namespace Welririx.Property
{
	#region IParcel
	/// <summary>A parcel of land.</summary>
	public interface IParcel : IComponent
	{
		/// <summary>The parcel's ID.</summary>
		string ParcelID { get; set; }
	}
	#endregion
}
