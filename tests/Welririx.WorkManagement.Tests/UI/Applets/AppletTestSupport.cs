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

	/// <summary>A component kept in memory; Add and Update count the saves.</summary>
	[NotPersistent]
	[Serializable]
	public class TestItem : Component
	{
		[Key]
		public int Key { get; set; }
		public string Name { get; set; }
		public int Saves;

		public override Result Add() { Saves++; return Result.Success; }
		public override Result Update() { Saves++; return Result.Success; }
		public override Result Delete() { return Result.Success; }
	}

	/// <summary>A collection of TestItem that records the where-ops it was loaded with.</summary>
	[NotPersistent]
	[Serializable]
	public class TestItemCollection : ComponentCollection<TestItem>
	{
		public DBOperativeCollection LoadedWith;

		public override Result Load(DBOperativeCollection where) { LoadedWith = where; return Result.Success; }
	}

	/// <summary>A detail page definition kept in memory.</summary>
	[NotPersistent]
	[Serializable]
	public class TestDetailPage : TestItem
	{
		public string Title { get; set; }
		public string ClassName { get; set; }
		public DateTime EffectiveDate { get; set; }
		public DateTime ExpireDate { get; set; }
		public IEventHandler DisplayFormula { get; set; }
	}

	/// <summary>The detail page definitions the tests set up; Load takes them.</summary>
	[NotPersistent]
	[Serializable]
	public class TestDetailPageCollection : ComponentCollection<TestDetailPage>
	{
		public static readonly List<TestDetailPage> Stored = new List<TestDetailPage>();

		public override Result Load()
		{
			Clear();
			foreach (TestDetailPage page in Stored) { Add(page); }
			return Result.Success;
		}
	}

	/// <summary>A formula that shows a page only for an item named "show".</summary>
	public class ShowByNameFormula : IEventCode
	{
		public Result Invoke(IAccessUser user, ref object value, object[] args)
		{
			value = ((TestItem)args[0]).Name == "show";
			return Result.Success;
		}
	}

	/// <summary>Detail pages of a TestItem; a page titled "hidden" never shows.</summary>
	public class TestDetailPages : Welririx.UI.Web.DetailPages.DetailPageLoadBase
	{
		public TestDetailPages(Welririx.UI.Web.VisualApplet applet) : base(applet) { }

		public Result Active(IComponent parent, out List<IComponent> pages) { return GetActivePages<TestDetailPageCollection>(parent, out pages); }

		protected override bool AfterValidateVisiblity(IComponent parentComponent, IComponent detailPage, bool currentVisibility)
		{
			return currentVisibility && ((TestDetailPage)detailPage).Title != "hidden";
		}
	}
}
