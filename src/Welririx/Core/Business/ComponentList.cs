using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using Welririx.Core.AccessControl;

namespace Welririx.Core.Business
{
	/// <summary>
	/// The components an applet works with, each under an id (the applets' bo_... constants);
	/// controls bind to them by that id (DataMember). A grid's table or list may be held under an
	/// id too (read it with <see cref="GetObject"/>). Kept in order of adding; enumerates as an
	/// IDictionaryEnumerator (Key = id, Value = component).
	/// </summary>
	[Serializable]
	public class ComponentList : IEnumerable
	{
		private readonly OrderedDictionary m_Items = new OrderedDictionary(StringComparer.OrdinalIgnoreCase);
		private IAccessUser m_User;

		/// <summary>An empty list for no particular user.</summary>
		public ComponentList() { }

		/// <summary>An empty list whose components created by type name are for <paramref name="user"/>.</summary>
		public ComponentList(IAccessUser user)
		{
			m_User = user;
		}

		/// <summary>The user components created by the list work for.</summary>
		public IAccessUser User
		{
			get { return m_User; }
			set { m_User = value; }
		}

		/// <summary>Adds (or replaces) a component under an id.</summary>
		public Result Add(object component, string id)
		{
			if (string.IsNullOrEmpty(id))
				return new Result(this, 2101, ResultSeverity.Error, "A component needs an id in the component list");
			if (component == null)
				return new Result(this, 2102, ResultSeverity.Error, "No component to add as " + id);
			IReadOnlyComponent c = component as IReadOnlyComponent;
			if (c != null && c.UserInfo == null && m_User != null)
				c.UserInfo = m_User;
			m_Items[id] = component;
			return Result.Success;
		}

		/// <summary>
		/// Creates a component by full type name (for the list's user), adds it under an id and
		/// returns it; null (and a logged error) when there is no such class.
		/// </summary>
		public IComponent Add(string typeName, string id)
		{
			object c = ServerApplication.NewComponent(typeName, m_User);
			if (c == null)
			{
				new Result(this, 2103, ResultSeverity.Error, "No component class " + typeName);
				return null;
			}
			Add(c, id);
			return c as IComponent;
		}

		/// <summary>The component under an id, or null (also when what is held there is no component).</summary>
		public IComponent GetByID(string id)
		{
			return GetObject(id) as IComponent;
		}

		/// <summary>Whatever is held under an id (a component, or a table or list a grid shows), or null.</summary>
		public object GetObject(string id)
		{
			return id != null && m_Items.Contains(id) ? m_Items[id] : null;
		}

		/// <summary>The component under an id, or null.</summary>
		public IComponent GetById(string id) { return GetByID(id); }

		/// <summary>The component under an id, or null.</summary>
		public IComponent this[string id] { get { return GetByID(id); } }

		/// <summary>The component under an id as <typeparamref name="T"/>, or null.</summary>
		public T GetById<T>(string id) where T : class { return GetByID(id) as T; }

		/// <summary>True when a component is held under the id.</summary>
		public bool Contains(string id) { return id != null && m_Items.Contains(id); }

		/// <summary>Removes the component under an id. NoDataFound when there was none.</summary>
		public Result RemoveByID(string id)
		{
			if (!Contains(id)) return Result.NoDataFound;
			m_Items.Remove(id);
			return Result.Success;
		}

		/// <summary>Removes the component held under an id (only if it is that component).</summary>
		public Result Remove(object component, string id)
		{
			if (!Contains(id) || (component != null && !ReferenceEquals(m_Items[id], component)))
				return Result.NoDataFound;
			m_Items.Remove(id);
			return Result.Success;
		}

		/// <summary>Removes every component (the components themselves are not changed).</summary>
		public Result Clear()
		{
			m_Items.Clear();
			return Result.Success;
		}

		/// <summary>Number of components.</summary>
		public int Count { get { return m_Items.Count; } }

		/// <summary>The ids, in order of adding.</summary>
		public IList<string> IDs
		{
			get
			{
				List<string> l = new List<string>();
				foreach (object k in m_Items.Keys) l.Add((string)k);
				return l;
			}
		}

		/// <summary>Enumerates as an IDictionaryEnumerator (Key = id, Value = component).</summary>
		public IEnumerator GetEnumerator() { return m_Items.GetEnumerator(); }
	}
}
