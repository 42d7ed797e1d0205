using System;
using System.Data;
using Welririx.Core;
using Welririx.Core.Business;

namespace Welririx.WorkManagement
{
	/// <summary>One work order value a standard work order presets (table WORKMANAGEMENT.STANDARDWORKORDERDETAIL): the property path, its value, and the value type.</summary>
	public interface IStandardWorkOrderDetail : IComponent
	{
		/// <summary>Whether the standard work order detail collection auto page.</summary>
		bool CollectionAutoPage { get; set; }
		/// <summary>The collection max records of the standard work order detail.</summary>
		int CollectionMaxRecords { get; set; }
		/// <summary>The property name of the standard work order detail.</summary>
		string PropertyName { get; set; }
		/// <summary>The property value of the standard work order detail.</summary>
		string PropertyValue { get; set; }
		/// <summary>The sqltype of the standard work order detail.</summary>
		string SQLType { get; set; }
		/// <summary>The standard work order of the standard work order detail.</summary>
		IStandardWorkOrder StandardWorkOrder { get; set; }
		/// <summary>The standard work order detail key of the standard work order detail.</summary>
		int StandardWorkOrderDetailKey { get; set; }
		/// <summary>The table moniker of the standard work order detail.</summary>
		string TableMoniker { get; set; }
		/// <summary>Error when the property is missing or the value does not convert to the value type.</summary>
		Result ValidatePropertyValue();
		/// <summary>Adds the detail, after checking its value when <paramref name="validate"/>.</summary>
		Result Add(bool validate);
	}
}
