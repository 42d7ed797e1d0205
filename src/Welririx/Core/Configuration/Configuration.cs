using System;
using System.Collections.Generic;
using System.Configuration;
using System.IO;
using System.Xml;
using Welririx.Core.ConfigurationNew.Derived.ResourceUsage;
using Welririx.Core.ConfigurationNew.Derived.Welririx8;

namespace Welririx.Core.Configuration
{
	/// <summary>
	/// The named configurations of the application, each read once from App_Data/&lt;name&gt;.config:
	/// "ResourceUsage" (<see cref="ResourceUsageConfig"/>) and "Welririx8" (<see cref="Welririx8Config"/>).
	/// </summary>
	public class ConfigurationContext
	{
		private readonly Dictionary<string, object> m_Configs = new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase);

		/// <summary>The configuration of that name; null when there is no such configuration file.</summary>
		public object GetConfig(string name)
		{
			lock (m_Configs)
			{
				object c;
				if (m_Configs.TryGetValue(name, out c)) return c;
				string file = Path.Combine(ServerApplication.Path, "App_Data", name + ".config");
				if (!File.Exists(file))
				{
					new Result(this, 9001, ResultSeverity.Error, "No configuration " + file);
					return null;
				}
				XmlDocument doc = new XmlDocument();
				doc.Load(file);
				if (string.Equals(name, "ResourceUsage", StringComparison.OrdinalIgnoreCase)) c = new ResourceUsageConfig(doc);
				else if (string.Equals(name, "Welririx8", StringComparison.OrdinalIgnoreCase)) c = new Welririx8Config(doc);
				else c = doc;
				m_Configs[name] = c;
				return c;
			}
		}
	}

	/// <summary>System settings from web.config appSettings.</summary>
	public class SystemConfig
	{
		/// <summary>The application's virtual root ("/" when not hosted).</summary>
		public string ApplicationPath
		{
			get
			{
				string p = System.Web.HttpRuntime.AppDomainAppVirtualPath;
				return string.IsNullOrEmpty(p) ? "/" : p;
			}
		}

		/// <summary>appSettings "OpenNewWindows": screens open in new windows (default false).</summary>
		public bool OpenNewWindows
		{
			get { return Converter.StringToBoolean(ConfigurationManager.AppSettings["OpenNewWindows"]); }
		}
	}

	/// <summary>A unit of length and its size in feet.</summary>
	[Serializable]
	public class LinearUnit
	{
		/// <summary>A unit.</summary>
		public LinearUnit(string unitName, double footMultiplier)
		{
			UnitName = unitName;
			FootMultiplier = footMultiplier;
		}

		/// <summary>Its name ("Feet", "Meters", ...).</summary>
		public string UnitName { get; private set; }
		/// <summary>Feet in one unit.</summary>
		public double FootMultiplier { get; private set; }
	}

	/// <summary>The units of measure.</summary>
	public class UnitsOfMeasureConfig
	{
		private static readonly LinearUnit[] s_Units =
		{
			new LinearUnit("Feet", 1.0), new LinearUnit("Miles", 5280.0), new LinearUnit("Yards", 3.0),
			new LinearUnit("Meters", 3.280839895), new LinearUnit("Kilometers", 3280.839895), new LinearUnit("Inches", 1.0 / 12.0)
		};

		/// <summary>The linear unit of that name or abbreviation (ft, mi, yd, m, km, in); null when unknown.</summary>
		public LinearUnit GetLinearUnit(string name)
		{
			string n = (name ?? "").Trim().ToLowerInvariant();
			switch (n)
			{
				case "ft": case "foot": n = "feet"; break;
				case "mi": case "mile": n = "miles"; break;
				case "yd": case "yard": n = "yards"; break;
				case "m": case "meter": case "metre": case "metres": n = "meters"; break;
				case "km": case "kilometer": case "kilometre": case "kilometres": n = "kilometers"; break;
				case "in": case "inch": n = "inches"; break;
			}
			foreach (LinearUnit u in s_Units)
				if (u.UnitName.ToLowerInvariant() == n) return u;
			return null;
		}
	}
}
