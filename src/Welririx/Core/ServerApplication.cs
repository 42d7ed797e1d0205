using System;
using System.IO;
using Welririx.Core.AccessControl;
using Welririx.Core.Business;
using Welririx.Core.Data;
using Welririx.Core.Data.Mapping;

namespace Welririx.Core
{
	/// <summary>
	/// The application's services for applets and components: the component factory, the
	/// server's date and time, the local strings, the schema loader and logging.
	/// </summary>
	public static class ServerApplication
	{
		#region Component factory
		/// <summary>
		/// Creates a component (or collection) by full type name, or by the full name of its
		/// interface, for a user. Null when no such class exists.
		/// </summary>
		public static IComponent NewComponent(string typeName, IAccessUser user)
		{
			Type t = MapRegistry.FindType(typeName);
			return t == null ? null : NewComponent(t, user) as IComponent;
		}

		/// <summary>Creates a component by full type name for a user (the middle argument, a parent, is not used).</summary>
		public static IComponent NewComponent(string typeName, object parent, IAccessUser user)
		{
			return NewComponent(typeName, user);
		}

		/// <summary>Creates the component class that implements interface (or is class) <typeparamref name="T"/>.</summary>
		public static T NewComponent<T>() where T : class
		{
			return NewComponent(typeof(T), null) as T;
		}

		/// <summary>Creates the component class that implements <typeparamref name="T"/> for a user.</summary>
		public static T NewComponent<T>(IAccessUser user) where T : class
		{
			return NewComponent(typeof(T), user) as T;
		}

		/// <summary>
		/// Creates the class that implements (or is) <paramref name="type"/>: for interface IX the
		/// class X of its namespace. A component gets the user. Null when there is no such class.
		/// </summary>
		public static object NewComponent(Type type, IAccessUser user)
		{
			Type cls = MapRegistry.ResolveClass(type);
			if (cls == null || cls.IsAbstract || cls.IsInterface)
				return null;
			object o = Activator.CreateInstance(cls);
			IReadOnlyComponent c = o as IReadOnlyComponent;
			if (c != null && user != null)
				c.UserInfo = user;
			return o;
		}

		/// <summary>The user with that sign-in name read from the database; null when there is none.</summary>
		public static IAccessUser GetUser(string userName)
		{
			return AccessUser.Load(userName);
		}
		#endregion

		#region Date and time
		/// <summary>The server's date today (time 00:00).</summary>
		public static DateTime GetDateToday()
		{
			return DateTime.Today;
		}

		/// <summary>The server's date and time now, to the second.</summary>
		public static DateTime GetDateNow()
		{
			DateTime n = DateTime.Now;
			return new DateTime(n.Year, n.Month, n.Day, n.Hour, n.Minute, n.Second, n.Kind);
		}
		#endregion

		#region Strings, paths, schema, log
		private static readonly LocalStrings s_Strings = new LocalStrings();

		/// <summary>The local strings (string table shipped in App_Data/LocalStrings.xml).</summary>
		public static LocalStrings Strings { get { return s_Strings; } }

		/// <summary>
		/// The application's root folder with a trailing separator: the web root when hosted,
		/// else the folder above bin/ of this assembly.
		/// </summary>
		public static string Path
		{
			get
			{
				string p = System.Web.HttpRuntime.AppDomainAppPath;
				if (string.IsNullOrEmpty(p))
				{
					// CodeBase is where the assembly was loaded from, also when a test runner shadow-copies it.
					string dir = System.IO.Path.GetDirectoryName(new Uri(typeof(ServerApplication).Assembly.CodeBase).LocalPath);
					DirectoryInfo d = new DirectoryInfo(dir);
					while (d != null && !Directory.Exists(System.IO.Path.Combine(d.FullName, "App_Data")))
					{
						DirectoryInfo src = new DirectoryInfo(System.IO.Path.Combine(d.FullName, "src"));
						if (Directory.Exists(System.IO.Path.Combine(src.FullName, "App_Data"))) { d = src; break; }
						d = d.Parent;
					}
					p = d == null ? dir : d.FullName;
				}
				if (!p.EndsWith(System.IO.Path.DirectorySeparatorChar.ToString()))
					p += System.IO.Path.DirectorySeparatorChar;
				return p;
			}
		}

		private static readonly Welririx.Core.Configuration.ConfigurationContext s_Config = new Welririx.Core.Configuration.ConfigurationContext();
		private static readonly Welririx.Core.Configuration.SystemConfig s_SysConfig = new Welririx.Core.Configuration.SystemConfig();
		private static readonly Welririx.Core.Configuration.UnitsOfMeasureConfig s_Units = new Welririx.Core.Configuration.UnitsOfMeasureConfig();

		/// <summary>The named configurations (GetConfig("ResourceUsage"), GetConfig("Welririx8")).</summary>
		public static Welririx.Core.Configuration.ConfigurationContext ConfigContext { get { return s_Config; } }

		/// <summary>System settings.</summary>
		public static Welririx.Core.Configuration.SystemConfig SysConfig { get { return s_SysConfig; } }

		/// <summary>Units of measure.</summary>
		public static Welririx.Core.Configuration.UnitsOfMeasureConfig UnitsOfMeasureConfig { get { return s_Units; } }

		/// <summary>A schema loader on a provider.</summary>
		public static SchemaLoader GetSchemaLoader(CDBProvider provider)
		{
			return new SchemaLoader(provider);
		}

		/// <summary>
		/// Runs the formula (event handler) with that key on <paramref name="args"/>; its value
		/// goes in <paramref name="value"/>. Error when the handler or its code class is missing.
		/// </summary>
		public static Result InvokeSpecificEvent(int handlerKey, IAccessUser user, ref object value, object[] args)
		{
			EventHandler handler = new EventHandler();
			handler.UserInfo = user;
			handler.HandlerKey = handlerKey;
			Result r = handler.LoadByKey();
			if (r.HasFailed) return r;
			if (r.IsNoDataFound)
				return new Result("ServerApplication", 5002, ResultSeverity.Error, "No formula with key " + handlerKey);
			return handler.Invoke(user, ref value, args);
		}

		/// <summary>Writes a log entry (source, severity, code, message).</summary>
		public static void LogEntry(string source, ResultSeverity severity, long code, string message)
		{
			Welririx.Core.Logging.Logger.Write(severity, source + " (" + code + "): " + message);
		}
		#endregion
	}
}
