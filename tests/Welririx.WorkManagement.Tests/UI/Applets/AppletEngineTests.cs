using System.Linq;
using Welririx.Core;
using Welririx.Core.Data;
using Welririx.Search;
using Welririx.UI.Web;
using Welririx.UI.Web.Controls;
using Welririx.UI.Web.Events;
using Xunit;

namespace Welririx.WorkManagement.Tests.UI.Applets
{
	public class ParentTestApplet : ChildVisualApplet
	{
		public override Result InitView() { return OpenWindow("~/Test/Parent.aspx"); }

		public Result OpenChild() { return CallChildApplet(typeof(ChildTestApplet).FullName, new EventDelegate(OnChildClosed), "start"); }

		public Result OnChildClosed(params object[] values) { SaveStateValue("closed", values[0]); return Result.Success; }

		public object Closed { get { return GetStateValue("closed"); } }

		public Result Save()
		{
			if (!ValidatePageControls()) { return Result.Failure("invalid"); }
			TestItem item = (TestItem)CompList.GetByID("Item");
			item.Name = GetControlValue<string>("ebName");
			return item.Update();
		}

		public Result Check() { return SetValidationMessage("ebName", "Name is taken"); }
	}

	public class ChildTestApplet : ChildVisualApplet
	{
		public Result InitView(string how) { SaveStateValue("how", how); return OpenModalWindow("~/Test/Child.ascx", 400, 300, "Pick"); }

		public Result Pick() { return CloseModalView(42); }
	}

	public class LookupTestApplet : SearchApplet
	{
		protected override Result SetDefaultValues() { CompList.Add(new TestItemCollection(), "Items"); return Result.Success; }

		public override Result InitView() { return InitView(false, "~/Test/Lookup.ascx"); }
	}

	public class AppletEngineTests
	{
		private static T Open<T>(TestSession session) where T : VisualApplet
		{
			T applet = (T)AppletStore.Create(session, typeof(T).FullName);
			Assert.True(applet.RunSetDefaultValues().IsSuccess);
			Assert.True(applet.InitView().IsSuccess);
			return applet;
		}

		private static Page Serve(VisualApplet applet)
		{
			Page page = new Page();
			page.AttachApplet(applet);
			page.BeginServing();
			return page;
		}

		[Fact]
		public void ChildCloseValueReachesParentCallbackAndParentPageShowsAgain()
		{
			TestSession session = new TestSession();
			ParentTestApplet parent = Open<ParentTestApplet>(session);
			Assert.StartsWith("~/Test/Parent.aspx?appletid=", AppletStore.TakeNavigation(session));

			Assert.True(parent.Execute("OpenChild").IsSuccess);
			VisualDelegate link = parent.ChildDelegates.Single();
			Assert.StartsWith("~/Host.aspx?appletid=", AppletStore.TakeNavigation(session));
			VisualApplet child = AppletStore.Get(session, link.AppletID);
			Assert.Equal("Pick", child.WindowTitle);

			Assert.True(child.Execute("Pick").IsSuccess);
			Assert.Equal(42, parent.Closed);
			Assert.StartsWith("~/Test/Parent.aspx?appletid=" + System.Web.HttpUtility.UrlEncode(parent.AppletID), AppletStore.TakeNavigation(session));
			Assert.Null(AppletStore.Get(session, link.AppletID));
			Assert.Empty(parent.ChildDelegates);
		}

		[Fact]
		public void PostedValueReachesTheComponent()
		{
			TestSession session = new TestSession();
			ParentTestApplet parent = Open<ParentTestApplet>(session);
			TestItem item = new TestItem();
			parent.CompList.Add(item, "Item");
			Page page = Serve(parent);
			page.Controls.Add(new TestField { ID = "ebName", Value = "Pump station" });

			Assert.True(page.RunRule("Save").IsSuccess);
			Assert.Equal("Pump station", item.Name);
			Assert.Equal(1, item.Saves);
		}

		[Fact]
		public void ValidationMessageReachesThePageAndBlocksTheSave()
		{
			TestSession session = new TestSession();
			ParentTestApplet parent = Open<ParentTestApplet>(session);
			TestItem item = new TestItem();
			parent.CompList.Add(item, "Item");
			Page page = Serve(parent);
			TestField field = new TestField { ID = "ebName", Required = true };
			page.Controls.Add(field);

			Assert.False(page.RunRule("Save").IsSuccess);
			Assert.Equal(0, item.Saves);
			page.ApplyCommands();
			Assert.Equal("This field is required.", field.ValidationMessage);

			Assert.True(page.RunRule("Check").IsSuccess);
			page.ApplyCommands();
			Assert.Equal("Name is taken", field.ValidationMessage);
		}

		[Fact]
		public void SearchWhereOpsReachTheCollection()
		{
			TestSession session = new TestSession();
			LookupTestApplet lookup = Open<LookupTestApplet>(session);
			Page page = Serve(lookup);
			DBOperativeCollection extra = new DBOperativeCollection();
			extra.Add(new IDOperativeByCommonID("WorkManagement", "TestItem.Key", ComparisonOperator.Equals, 7));

			Assert.True(page.RunRule("PerformSearchAddingWhereOps", extra).IsSuccess);
			TestItemCollection items = (TestItemCollection)lookup.CompList.GetByID("Items");
			Assert.Same(extra[0], items.LoadedWith.Single());
		}
	}
}
