using System;
using System.Collections;
using System.Collections.Generic;
using Npgsql;

namespace Welririx.Core.Data
{
	/// <summary>A named value for a SQL statement ("@DateFrom" in the text).</summary>
	[Serializable]
	public class DBParameter
	{
		/// <summary>A parameter; the name may start with '@' or ':'.</summary>
		public DBParameter(string name, object value)
		{
			Name = name;
			Value = value;
		}

		/// <summary>The name as given.</summary>
		public string Name { get; set; }

		/// <summary>The value.</summary>
		public object Value { get; set; }

		/// <summary>The Npgsql parameter (name without '@', null defaults as NULL, bool as 'Y'/'N').</summary>
		public NpgsqlParameter ToNpgsql()
		{
			string n = Name ?? "";
			if (n.StartsWith("@") || n.StartsWith(":")) n = n.Substring(1);
			object v = Value;
			if (v is System.Enum) v = Convert.ToInt32(v);
			else if (v is bool) v = (bool)v ? "Y" : "N";
			else if (v == null) v = DBNull.Value;
			else if (v is DateTime && (DateTime)v == Welririx.Core.Business.NullDefault.DateTimeDefault) v = DBNull.Value;
			return new NpgsqlParameter(n, v);
		}
	}

	/// <summary>The parameters of a SQL statement.</summary>
	[Serializable]
	public class DBParameterCollection : IEnumerable<DBParameter>
	{
		private readonly List<DBParameter> m_Items = new List<DBParameter>();

		/// <summary>Adds a parameter. A second one with the same name replaces the value of the first.</summary>
		public int Add(DBParameter p)
		{
			int i = m_Items.FindIndex(x => string.Equals(Strip(x.Name), Strip(p.Name), StringComparison.OrdinalIgnoreCase));
			if (i >= 0)
			{
				m_Items[i] = p;
				return i;
			}
			m_Items.Add(p);
			return m_Items.Count - 1;
		}

		/// <summary>Adds a parameter by name and value.</summary>
		public int Add(string name, object value) { return Add(new DBParameter(name, value)); }

		/// <summary>Number of parameters.</summary>
		public int Count { get { return m_Items.Count; } }


		/// <summary>Removes all parameters.</summary>
		public void Clear() { m_Items.Clear(); }

		/// <summary>The Npgsql parameters.</summary>
		public List<NpgsqlParameter> ToNpgsql()
		{
			List<NpgsqlParameter> l = new List<NpgsqlParameter>();
			foreach (DBParameter p in m_Items) l.Add(p.ToNpgsql());
			return l;
		}

		private static string Strip(string n)
		{
			n = n ?? "";
			return n.StartsWith("@") || n.StartsWith(":") ? n.Substring(1) : n;
		}

		/// <summary>Enumerates the parameters.</summary>
		public IEnumerator<DBParameter> GetEnumerator() { return m_Items.GetEnumerator(); }

		IEnumerator IEnumerable.GetEnumerator() { return m_Items.GetEnumerator(); }
	}
}
