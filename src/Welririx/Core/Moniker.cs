using System;
using Welririx.Core.Data.Mapping;

namespace Welririx.Core
{
	/// <summary>
	/// The parts of a component moniker (its full type name, "Welririx.WorkManagement.StatusCheck"):
	/// the product family (namespace), the component name, and the package (module) that
	/// CommonIDs name it in ("WorkManagement").
	/// </summary>
	public static class Moniker
	{
		/// <summary>"Welririx.WorkManagement.StatusCheck" -> "Welririx.WorkManagement" ("" when there is no dot).</summary>
		public static string GetFamilyName(string moniker)
		{
			string m = (moniker ?? "").Trim();
			int dot = m.LastIndexOf('.');
			return dot < 0 ? "" : m.Substring(0, dot);
		}

		/// <summary>"Welririx.WorkManagement.StatusCheck" -> "StatusCheck".</summary>
		public static string GetCompName(string moniker)
		{
			string m = (moniker ?? "").Trim();
			int dot = m.LastIndexOf('.');
			return dot < 0 ? m : m.Substring(dot + 1);
		}

		/// <summary>
		/// The component id (first part of a CommonID) of the component class named
		/// <paramref name="componentName"/> ("WorkOrder", or a full type name); null when there is
		/// no such component class.
		/// </summary>
		public static string GetCompID(string componentName)
		{
			Type t = MapRegistry.FindComponentClass(null, componentName);
			return t == null ? null : t.Name;
		}

		/// <summary>
		/// The package (module) a component id belongs to, as CommonIDs name it: the namespace of
		/// its class after "Welririx." ("WorkOrder" -> "WorkManagement",
		/// "EmployeeSchedule" -> "ResourcesManager.Scheduling"); null when there is no such class.
		/// </summary>
		public static string GetPackage(string componentId)
		{
			Type t = MapRegistry.FindComponentClass(null, componentId);
			if (t == null || t.Namespace == null) return null;
			return t.Namespace.StartsWith("Welririx.", StringComparison.Ordinal) ? t.Namespace.Substring("Welririx.".Length) : t.Namespace;
		}
	}
}
