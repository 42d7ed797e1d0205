using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq.Expressions;
using System.Web;
using System.Web.UI;
using Welririx.Core;
using Welririx.Core.AccessControl;
using Welririx.Core.Business;
using Welririx.Core.Data;
using Welririx.UI.Web.Controls;

namespace Welririx.WorkManagement.Tests.UI.Applets
{
	/// <summary>An in-memory session for applets outside a web request.</summary>
	public class TestSession : HttpSessionStateBase
	{
		private readonly Dictionary<string, object> m_Items = new Dictionary<string, object>();

		public override object this[string name]
		{
			get { object v; return m_Items.TryGetValue(name, out v) ? v : null; }
			set { m_Items[name] = value; }
		}

		public override void Remove(string name) { m_Items.Remove(name); }

		public override NameObjectCollectionBase.KeysCollection Keys
		{
			get
			{
				NameValueCollection names = new NameValueCollection();
				foreach (string key in m_Items.Keys) { names.Add(key, ""); }
				return names.Keys;
			}
		}
	}

	/// <summary>A text field of a page: a control with a value and a validation message.</summary>
	public class TestField : Control, IValueControl
	{
		public object Value { get; set; }

		public string ValidationMessage { get; set; }

		public bool Required { get; set; }
	}

	/// <summary>A component kept in memory; Add / Update / Delete count the saves.</summary>
	public class TestItem : IComponent
	{
		public int Key { get; set; }
		public string Name { get; set; }
		public int Saves;

		public Result Load() { return Result.Success; }
		public Result LoadByKey() { return Result.Success; }
		public Result LoadByID() { return Result.Success; }
		public bool IsLoaded { get { return true; } }
		public bool AutoLoad { get; set; }
		public bool ProcessCollectionsRecursively { get; set; }
		public object PrimaryKey { get { return Key; } }
		public IAccessUser UserInfo { get; set; }
		public CDBProvider GetProvider() { return null; }
		public object GetProperty(string propertyName) { return GetType().GetProperty(propertyName).GetValue(this, null); }
		public Result Add() { Saves++; return Result.Success; }
		public Result Update() { Saves++; return Result.Success; }
		public Result Delete() { return Result.Success; }
		public Result SetProperty(string propertyName, object value) { GetType().GetProperty(propertyName).SetValue(this, value, null); return Result.Success; }
		public Result CopyFrom(object source) { return Result.Success; }
		public Result BeginTransaction(string name) { return Result.Success; }
		public Result CommitTransaction(string name) { return Result.Success; }
		public Result CommitTransaction() { return Result.Success; }
		public Result RollBackTransaction(string name) { return Result.Success; }
		public Result RollBackTransaction() { return Result.Success; }
	}

	/// <summary>A collection of TestItem that records the where-ops it was loaded with.</summary>
	public class TestItemCollection : TestItem, IComponentCollection
	{
		private readonly List<IComponent> m_Items = new List<IComponent>();
		public DBOperativeCollection LoadedWith;

		public int Count { get { return m_Items.Count; } }
		public Result Load(DBOperativeCollection where) { LoadedWith = where; return Result.Success; }
		public Result Load(DBOperativeCollection select, DBOperativeCollection where) { LoadedWith = where; return Result.Success; }
		public Result Load<T>(Expression<Func<T, bool>> where) { return Result.Success; }
		public Result SetOrderBy(string propertyPath, OrderByDirection direction) { return Result.Success; }
		public int MaxRecords { get; set; }
		public Result Add(IComponent item) { m_Items.Add(item); return Result.Success; }
		public Result Remove(IComponent item) { m_Items.Remove(item); return Result.Success; }
		public void Clear() { m_Items.Clear(); }
		public Result FindByKey(object key, out IComponent item)
		{
			item = m_Items.Find(i => Equals(i.PrimaryKey, key));
			return item == null ? Result.NoDataFound : Result.Success;
		}
		public IComponent GetItem(int index) { return m_Items[index]; }
		public Type ItemType { get { return typeof(TestItem); } }
		public IEnumerator GetEnumerator() { return m_Items.GetEnumerator(); }
	}
}
