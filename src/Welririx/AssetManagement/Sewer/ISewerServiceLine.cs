using System;
using System.Collections.Generic;
using Welririx.Core;
using Welririx.Core.Business;
using Welririx.AssetManagement;
using Welririx.Property;

namespace Welririx.AssetManagement.Sewer
{
	#region ISewerServiceLine
	/// <summary>An asset of type sewer service line: its row in the Sewer tables.</summary>
	public interface ISewerServiceLine : IComponent, IBaseAsset
	{
		/// <summary>Length.</summary>
		double Length { get; set; }
		/// <summary>Unit of the length.</summary>
		string LengthUOM { get; set; }
	}
	#endregion
}
