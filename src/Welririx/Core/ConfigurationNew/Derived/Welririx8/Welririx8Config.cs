using System;
using System.Xml;

namespace Welririx.Core.ConfigurationNew.Derived.Welririx8
{
	/// <summary>
	/// The general configuration, App_Data/Welririx8.config:
	/// <c>&lt;Welririx8&gt;&lt;MaxRecords MaxUnPagedRecordLoad="500"/&gt;&lt;/Welririx8&gt;</c>.
	/// </summary>
	public class Welririx8Config
	{
		/// <summary>Reads the configuration from its XML.</summary>
		public Welririx8Config(XmlDocument doc)
		{
			Config = new Welririx8ConfigElement(doc.DocumentElement);
		}

		/// <summary>The settings.</summary>
		public Welririx8ConfigElement Config { get; private set; }
	}

	/// <summary>The general settings.</summary>
	public class Welririx8ConfigElement
	{
		internal Welririx8ConfigElement(XmlElement root)
		{
			XmlElement m = root == null ? null : root.SelectSingleNode("MaxRecords") as XmlElement;
			int max = m == null ? 0 : Converter.CastToInt(m.GetAttribute("MaxUnPagedRecordLoad"));
			MaxRecords = new MaxRecordsConfigElement(max > 0 ? max : 500);
		}

		/// <summary>Row limits.</summary>
		public MaxRecordsConfigElement MaxRecords { get; private set; }
	}

	/// <summary>Row limits.</summary>
	public class MaxRecordsConfigElement
	{
		internal MaxRecordsConfigElement(int maxUnPaged) { MaxUnPagedRecordLoad = maxUnPaged; }
		/// <summary>The most rows loaded at once without paging.</summary>
		public int MaxUnPagedRecordLoad { get; private set; }
	}
}
