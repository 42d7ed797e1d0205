using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Xml;

namespace Welririx.Core
{
	/// <summary>
	/// The string table that ships with the program, App_Data/LocalStrings.xml:
	/// <c>&lt;strings&gt;&lt;string id="WorkOrderLinkSelf"&gt;text&lt;/string&gt;...&lt;/strings&gt;</c>,
	/// optionally with <c>type="Full.Class.Name"</c> for a text that one class uses differently.
	/// Where no text is found for an id, the caller's text stays.
	/// </summary>
	public sealed class LocalStrings
	{
		private Dictionary<string, string> m_Table;
		private readonly object m_Lock = new object();

		/// <summary>The culture texts are shown in.</summary>
		public CultureInfo Culture { get { return CultureInfo.CurrentCulture; } }

		/// <summary>
		/// Looks <paramref name="id"/> up (first for the context's class, then for any class).
		/// When found, <paramref name="text"/> becomes the text and the result is Success; when
		/// not, <paramref name="text"/> stays and the result is NoDataFound.
		/// </summary>
		public Result LoadLocalString(ref string text, object context, string id)
		{
			string found;
			if (TryGet(id, context, out found))
			{
				text = found;
				return Result.Success;
			}
			return Result.NoDataFound;
		}

		/// <summary>
		/// As <see cref="LoadLocalString(ref string, object, string)"/>, then fills the text's
		/// placeholders {0}, {1} ... with <paramref name="args"/> (a text whose placeholders do
		/// not fit the arguments is kept as it is).
		/// </summary>
		public Result LoadLocalString(ref string text, object context, string id, params string[] args)
		{
			Result r = LoadLocalString(ref text, context, id);
			if (args != null && args.Length > 0 && text != null)
			{
				try
				{
					text = string.Format(Culture, text, args);
				}
				catch (FormatException) { /* text kept: its placeholders do not fit the arguments */ }
			}
			return r;
		}

		/// <summary>The text for an id (first for the context's class); the id itself when the table has none.</summary>
		public string LoadLocalString(string id, object context)
		{
			string text;
			return TryGet(id, context, out text) ? text : id;
		}

		/// <summary>The text for an id (and context), or false when the table has none.</summary>
		public bool TryGet(string id, object context, out string text)
		{
			text = null;
			if (string.IsNullOrEmpty(id)) return false;
			Dictionary<string, string> table = Table;
			if (context != null)
			{
				Type t = context as Type ?? context.GetType();
				for (; t != null && t != typeof(object); t = t.BaseType)
					if (table.TryGetValue(t.FullName + "|" + id, out text)) return true;
			}
			return table.TryGetValue("|" + id, out text);
		}

		private Dictionary<string, string> Table
		{
			get
			{
				lock (m_Lock)
				{
					if (m_Table == null)
						m_Table = Read(System.IO.Path.Combine(ServerApplication.Path, "App_Data", "LocalStrings.xml"));
					return m_Table;
				}
			}
		}

		private static Dictionary<string, string> Read(string file)
		{
			Dictionary<string, string> d = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
			if (!File.Exists(file))
			{
				Welririx.Core.Logging.Logger.Write(ResultSeverity.Warning, "String table not found: " + file);
				return d;
			}
			XmlDocument doc = new XmlDocument();
			doc.Load(file);
			foreach (XmlElement e in doc.SelectNodes("/strings/string"))
			{
				string id = e.GetAttribute("id");
				if (id.Length == 0) continue;
				d[e.GetAttribute("type") + "|" + id] = e.InnerText;
			}
			return d;
		}
	}
}
