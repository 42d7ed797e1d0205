using System;
using System.Collections.Generic;
using System.Data;
using Npgsql;
using Welririx.Core.Data;

namespace Welririx.Core.Prefs
{
	/// <summary>
	/// Named preference values of an owner, stored as text in CORE_PREFS.PREFERENCE (OWNER,
	/// PREFPATH, PREFVALUE). A path of several names is kept joined with '/'.
	/// </summary>
	[Serializable]
	public class ObjectPreferences
	{
		private readonly string m_Owner;
		private Dictionary<string, string> m_Values;
		private readonly Dictionary<string, string> m_Changed = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);

		/// <summary>The preferences of an owner (a user name).</summary>
		public ObjectPreferences(string owner)
		{
			m_Owner = owner ?? "";
		}

		/// <summary>The owner.</summary>
		public string Owner { get { return m_Owner; } }

		private Dictionary<string, string> Values
		{
			get
			{
				if (m_Values == null)
				{
					Dictionary<string, string> d = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
					DataTable dt = CDBProvider.Default.Select("SELECT \"prefpath\", \"prefvalue\" FROM \"core_prefs\".\"preference\" WHERE \"owner\" = @o",
						new[] { new NpgsqlParameter("o", m_Owner) });
					foreach (DataRow r in dt.Rows)
						d[Convert.ToString(r[0])] = r[1] is DBNull ? null : Convert.ToString(r[1]);
					m_Values = d;
				}
				return m_Values;
			}
		}

		/// <summary>The value (text) of a preference, or null.</summary>
		public object Get(string name)
		{
			string v;
			return Values.TryGetValue(name ?? "", out v) ? v : null;
		}

		/// <summary>The value of a preference named by a path, or null.</summary>
		public object Get(string[] path)
		{
			return Get(string.Join("/", path ?? new string[0]));
		}

		/// <summary>Sets a preference (saved by <see cref="Update"/>).</summary>
		public void Set(string name, object value)
		{
			string v = value == null ? null : Convert.ToString(value, System.Globalization.CultureInfo.InvariantCulture);
			Values[name] = v;
			m_Changed[name] = v;
		}

		/// <summary>Sets a preference named by a path.</summary>
		public void Set(string[] path, object value)
		{
			Set(string.Join("/", path), value);
		}

		/// <summary>Saves the preferences set since the last save.</summary>
		public Result Update()
		{
			try
			{
				foreach (KeyValuePair<string, string> kv in m_Changed)
				{
					NpgsqlParameter[] ps = { new NpgsqlParameter("o", m_Owner), new NpgsqlParameter("p", kv.Key), new NpgsqlParameter("v", (object)kv.Value ?? DBNull.Value) };
					int n = CDBProvider.Default.Execute("UPDATE \"core_prefs\".\"preference\" SET \"prefvalue\" = @v WHERE \"owner\" = @o AND \"prefpath\" = @p", ps);
					if (n == 0)
						CDBProvider.Default.Execute("INSERT INTO \"core_prefs\".\"preference\" (\"preferencekey\", \"owner\", \"prefpath\", \"prefvalue\") "
							+ "SELECT COALESCE(MAX(\"preferencekey\"), 0) + 1, @o, @p, @v FROM \"core_prefs\".\"preference\"", ps);
				}
				m_Changed.Clear();
				return Result.Success;
			}
			catch (Exception ex)
			{
				return new Result(this, 7101, ResultSeverity.Error, "Could not save preferences: " + ex.Message, ex);
			}
		}
	}

	/// <summary>A user's preferences.</summary>
	[Serializable]
	public class UserPreferences : ObjectPreferences
	{
		/// <summary>The preferences of a user.</summary>
		public UserPreferences(string userName) : base(userName) { }

		/// <summary>Preference "OpenNewWindows": open screens in new windows (default false).</summary>
		public bool OpenNewWindows
		{
			get { return Converter.StringToBoolean(Get("OpenNewWindows")); }
			set { Set("OpenNewWindows", value ? "Y" : "N"); }
		}
	}

	/// <summary>A stored preference row (table CORE_PREFS.PREFERENCE), so the schema step makes the table.</summary>
	[Serializable]
	public class Preference : Welririx.Core.Business.Component
	{
		/// <summary>The key.</summary>
		public int PreferenceKey { get; set; }
		/// <summary>The owner (a user name).</summary>
		public string Owner { get; set; }
		/// <summary>The preference's name or path.</summary>
		public string PrefPath { get; set; }
		/// <summary>The value as text.</summary>
		public string PrefValue { get; set; }
	}
}
