using System;
using System.Data;
using Welririx.Core;
using Welririx.Core.Business;

namespace Welririx.WorkManagement
{
	/// <summary>A spot inspection type (table WORKMANAGEMENT.SPOTINSPECTIONTYPE): a code and what its recorded value is (format, length, decimals, unit, or a code component named by Moniker). It expires like other set-up rows.</summary>
	public interface ISpotInspectionType : IComponent
	{
		/// <summary>The code of the spot inspection type.</summary>
		string Code { get; set; }
		/// <summary>The decimals of the spot inspection type.</summary>
		int Decimals { get; set; }
		/// <summary>The description of the spot inspection type.</summary>
		string Description { get; set; }
		/// <summary>The format type of the spot inspection type.</summary>
		SpotInspectionFormatType FormatType { get; set; }
		/// <summary>The length of the spot inspection type.</summary>
		int Length { get; set; }
		/// <summary>The moniker of the spot inspection type.</summary>
		string Moniker { get; set; }
		/// <summary>The uom of the spot inspection type.</summary>
		IComponentCode UOM { get; set; }
	}
}
