using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Welririx.Core.Business;

namespace Welririx.Core.Data.Mapping
{
	/// <summary>
	/// Finds component classes (by full name, by interface, by module and class name) and keeps
	/// one <see cref="ComponentMap"/> per class.
	/// </summary>
	public static class MapRegistry
	{
		private static readonly ConcurrentDictionary<Type, ComponentMap> s_Maps = new ConcurrentDictionary<Type, ComponentMap>();
		private static readonly ConcurrentDictionary<string, Type> s_Types = new ConcurrentDictionary<string, Type>(StringComparer.OrdinalIgnoreCase);
		private static List<Type> s_All;

		/// <summary>The assemblies searched: this one and every loaded one that references it.</summary>
		private static IEnumerable<Assembly> Assemblies()
		{
			Assembly core = typeof(Component).Assembly;
			yield return core;
			string coreName = core.GetName().Name;
			foreach (Assembly a in AppDomain.CurrentDomain.GetAssemblies())
			{
				if (a == core || a.IsDynamic) continue;
				bool refs = false;
				try { refs = a.GetReferencedAssemblies().Any(r => r.Name == coreName); }
				catch (Exception) { refs = false; }
				if (refs) yield return a;
			}
		}

		/// <summary>Every concrete class that implements <see cref="IReadOnlyComponent"/>.</summary>
		public static IList<Type> AllComponentTypes()
		{
			if (s_All == null)
			{
				List<Type> list = new List<Type>();
				foreach (Assembly a in Assemblies())
				{
					Type[] types;
					try { types = a.GetTypes(); }
					catch (ReflectionTypeLoadException ex) { types = ex.Types.Where(t => t != null).ToArray(); }
					list.AddRange(types.Where(t => t.IsClass && !t.IsAbstract && !t.IsGenericTypeDefinition && typeof(IReadOnlyComponent).IsAssignableFrom(t)));
				}
				s_All = list;
			}
			return s_All;
		}

		/// <summary>The map of a component class (null for a collection or an abstract type).</summary>
		public static ComponentMap GetMap(Type componentClass)
		{
			if (componentClass == null || componentClass.IsAbstract || componentClass.IsInterface) return null;
			if (typeof(IComponentCollection).IsAssignableFrom(componentClass)) return null;
			return s_Maps.GetOrAdd(componentClass, t => new ComponentMap(t));
		}

		/// <summary>A type by full name, searched in every component assembly; null when none.</summary>
		public static Type FindType(string fullName)
		{
			if (string.IsNullOrEmpty(fullName)) return null;
			return s_Types.GetOrAdd(fullName, n =>
			{
				foreach (Assembly a in Assemblies())
				{
					Type t = a.GetType(n, false, true);
					if (t != null) return t;
				}
				return Type.GetType(n, false, true);
			});
		}

		/// <summary>
		/// The class to create for an interface or class: a class is itself; for interface IX,
		/// class X in the same namespace, else the only concrete class implementing it.
		/// </summary>
		public static Type ResolveClass(Type type)
		{
			if (type == null) return null;
			if (!type.IsInterface && !type.IsAbstract) return type;
			string name = type.Name;
			if (type.IsInterface && name.Length > 1 && name[0] == 'I' && char.IsUpper(name[1]))
				name = name.Substring(1);
			Type t = FindType(type.Namespace + "." + name);
			if (t != null && type.IsAssignableFrom(t) && !t.IsAbstract && !t.IsInterface) return t;
			List<Type> impl = AllComponentTypes().Where(c => type.IsAssignableFrom(c)).ToList();
			if (impl.Count == 1) return impl[0];
			// Several classes: the one named like the interface wins, else the least derived.
			Type byName = impl.FirstOrDefault(c => c.Name == name);
			if (byName != null) return byName;
			return impl.OrderBy(c => Depth(c)).FirstOrDefault();
		}

		private static int Depth(Type t)
		{
			int d = 0;
			while (t != null) { d++; t = t.BaseType; }
			return d;
		}

		/// <summary>
		/// The component class that a CommonID's first part names in a module: "WorkManagement"
		/// + "WorkOrder" -> Welririx.WorkManagement.WorkOrder; else any mapped class of that
		/// name (module's namespace first).
		/// </summary>
		public static Type FindComponentClass(string module, string componentId)
		{
			if (string.IsNullOrEmpty(componentId)) return null;
			if (componentId.IndexOf('.') > 0)
			{
				Type full = FindType(componentId);
				if (full != null) return ResolveClass(full);
			}
			if (!string.IsNullOrEmpty(module))
			{
				string ns = module.StartsWith("Welririx.", StringComparison.OrdinalIgnoreCase) ? module : "Welririx." + module;
				Type t = FindType(ns + "." + componentId);
				if (t != null) return ResolveClass(t);
				t = FindType(ns + ".I" + componentId);
				if (t != null) return ResolveClass(t);
			}
			List<Type> candidates = AllComponentTypes().Where(c => string.Equals(c.Name, componentId, StringComparison.OrdinalIgnoreCase) && !typeof(IComponentCollection).IsAssignableFrom(c)).ToList();
			if (candidates.Count == 0) return null;
			string modSchema = string.IsNullOrEmpty(module) ? null : ComponentMap.SchemaOfNamespace(module);
			Type same = candidates.FirstOrDefault(c => ComponentMap.SchemaOfNamespace(c.Namespace) == modSchema);
			return same ?? candidates[0];
		}
	}
}
