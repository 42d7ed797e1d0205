/*
 * Drives small applet subclasses through the applet engine the way a request would, and asserts
 * what reaches components, pages, controls and the session store. Each test creates an applet with
 * AppletStore.Create on an in-memory TestSession, runs SetDefaultValues and then InitView through
 * Open, attaches it to a Page with Serve, and runs rules by name with RunRule or Execute. Child,
 * search and contained applets are reached through the parent's ChildDelegates and looked up again
 * in AppletStore by AppletID, so a closed child shows as a null lookup. AppletStore.TakeNavigation
 * both reads and clears the pending navigation. Queued page commands reach controls only after
 * ApplyCommands.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Welririx.Core;
using Welririx.Core.Business;
using Welririx.Core.Data;
using Welririx.Search;
using Welririx.UI.Web;
using Welririx.UI.Web.Controls;
using Welririx.UI.Web.Events;
using Xunit;

namespace Welririx.WorkManagement.Tests.UI.Applets
{
	/// <summary>
	/// Page applet used by most tests. Its rules open a modal child, a generic search, a system
	/// popup search or a contained costs child, and OnChildClosed is the callback those children
	/// return to.
	/// </summary>
	public class ParentTestApplet : ChildVisualApplet
	{
		public override Result InitView() { return OpenWindow("~/Test/Parent.aspx"); }

		/// <summary>
		/// The child is named by its full type name. OnChildClosed, wrapped in an EventDelegate,
		/// receives the child's close value; the first test expects 42 to arrive there.
		/// </summary>
		public Result OpenChild() { return CallChildApplet(typeof(ChildTestApplet).FullName, new EventDelegate(OnChildClosed), "start"); }

		/// <summary>
		/// values[0] is the close value: 42 from ChildTestApplet.Pick, or the selection GridState
		/// from the generic search. A call with no values throws IndexOutOfRangeException.
		/// </summary>
		public Result OnChildClosed(params object[] values)
		{
			// Kept in applet state under "closed", which the Closed property reads back after the
			// child is gone.
			SaveStateValue("closed", values[0]);
			// Queues a command rather than touching a control; a close value of 42 queues "Picked
			// 42", which the first test takes back with TakeCommands.
			return Page.AddCommand(new CmdSetValidationMsg("ebName", "Picked " + values[0]));
		}

		public object Closed { get { return GetStateValue("closed"); } }

		/// <summary>
		/// Returns a failure described "invalid" before touching the component if page validation
		/// fails. Otherwise it copies ebName's value into the "Item" component and calls Update,
		/// which counts a save for a TestItem.
		/// </summary>
		public Result Save()
		{
			if (!ValidatePageControls()) { return Result.Failure("invalid"); }
			// The cast requires a TestItem under "Item" in CompList; the tests add one before
			// running Save.
			TestItem item = (TestItem)CompList.GetByID("Item");
			item.Name = GetControlValue<string>("ebName");
			return item.Update();
		}

		/// <summary>
		/// Queues a message but succeeds; the text shows on the field only after the page applies
		/// its commands.
		/// </summary>
		public Result Check() { return SetValidationMessage("ebName", "Name is taken"); }

		/// <summary>
		/// Opens the generic search as a child for the referenced property named by commonId. The
		/// pick comes back to OnChildClosed as a GridState.
		/// </summary>
		public Result OpenSearch(string moniker, string commonId) { return OpenGenericSearchWindow(new EventDelegate(OnChildClosed), true, true, moniker, commonId); }

		/// <summary>
		/// The test expects SystemPopupClosed to write the pick into the control named by
		/// VContext.SourceID and into that control's bound property.
		/// </summary>
		public Result PickForField(string moniker, string commonId) { return SystemPopupSearch(moniker, commonId); }

		/// <summary>
		/// The path "gItems!gcName" names column gcName of grid gItems. The tests expect the value
		/// to land in the row being added, even when the grid is not on the page running the rule.
		/// </summary>
		public Result SetCell(string value) { return SetControlValueContaining("gItems!gcName", value); }

		public object Cell() { return GetControlValue("gItems!gcName"); }

		/// <summary>
		/// Throws instead of returning; the tests expect RunRule to turn the exception into a
		/// failed Result with this description.
		/// </summary>
		public Result Explode() { throw new ResultException(Result.Failure("The due date is before the start")); }

		/// <summary>
		/// Changes the bound component and a control's text directly. The refresh test uses this to
		/// check that the component value reaches ebName while the text set on ebOther is kept.
		/// </summary>
		public Result Rename()
		{
			((TestItem)CompList.GetByID("Item")).Name = "Renamed";
			FindControl<EditBox>("ebOther").Text = "typed by rule";
			return Result.Success;
		}

		/// <summary>
		/// Adds a contained child in container "uccCosts". The record travels in the extra argument
		/// array and is expected to come out in CostsTestApplet.InitViewEx(key, id, record).
		/// </summary>
		public Result ShowCosts(object record) { return AddChildAppletEx(null, typeof(CostsTestApplet).FullName, "uccCosts", null, new object[] { record }); }
	}

	/// <summary>
	/// Modal child: InitView keeps in state how it was opened and opens a 400 by 300 window titled
	/// "Pick"; Pick closes it with 42 as the close value.
	/// </summary>
	public class ChildTestApplet : ChildVisualApplet
	{
		public Result InitView(string how) { SaveStateValue("how", how); return OpenModalWindow("~/Test/Child.ascx", 400, 300, "Pick"); }

		public Result Pick() { return CloseModalView(42); }
	}

	/// <summary>
	/// Search applet whose searches load a TestItemCollection registered as "Items"; that
	/// collection records its where-ops so the tests can inspect them.
	/// </summary>
	public class LookupTestApplet : SearchApplet
	{
		/// <summary>
		/// Must run before InitView so the collection exists when a search runs; Open calls the two
		/// in that order.
		/// </summary>
		protected override Result SetDefaultValues() { CompList.Add(new TestItemCollection(), "Items"); return Result.Success; }

		public override Result InitView() { return InitView(false, "~/Test/Lookup.ascx"); }
	}

	/// <summary>
	/// Contained child that keeps the record it was opened with under "Record" and remembers the
	/// grid id passed to Mark.
	/// </summary>
	public class CostsTestApplet : ContainedVisualApplet
	{
		public object Record { get { return CompList.GetObject("Record"); } }

		/// <summary>
		/// Stores the record first, then hands key and id to the base InitViewEx.
		/// </summary>
		public Result InitViewEx(object key, string id, object record)
		{
			CompList.Add(record, "Record");
			return InitViewEx(key, id);
		}

		/// <summary>
		/// Set only by Mark; the routing test reads it to see which grid id the parent passed on.
		/// </summary>
		public string Marked;

		public Result Mark(string gridId) { Marked = gridId; return Result.Success; }
	}

	/// <summary>A page applet that hands every rule but its own to its contained costs, with their grid (as the start page does).</summary>
	public class RoutingTestApplet : ChildVisualApplet
	{
		public override Result InitView() { return OpenWindow("~/Test/Routing.aspx"); }

		public Result ShowCosts(object record) { return AddChildAppletEx(null, typeof(CostsTestApplet).FullName, "uccCosts", null, new object[] { record }); }

		/// <summary>
		/// Handles ShowCosts itself and sends every other rule to the single contained child, with
		/// "gCosts" as the only argument; the rule's own args are dropped. Single throws unless
		/// exactly one child delegate exists, so ShowCosts has to run first.
		/// </summary>
		public override Result Execute(string ruleName, params object[] args)
		{
			if (ruleName == "ShowCosts") { return base.Execute(ruleName, args); }
			return GetApplet(ChildDelegates.Single()).Execute(ruleName, "gCosts");
		}
	}

	/// <summary>A page run through its Load, as a request runs it.</summary>
	public class LoadedTestPage : Page
	{
		/// <summary>
		/// OnLoad is protected on Page; this lets a test run a page's Load as a request would.
		/// </summary>
		public void RunLoad() { OnLoad(EventArgs.Empty); }
	}

	/// <summary>
	/// Info viewer that keeps the last key it was asked to show, so the navigation test can see
	/// where the previous and next buttons moved.
	/// </summary>
	public class ViewerTestApplet : InfoViewerApplet
	{
		public object Shown { get { return GetStateValue("shown"); } }

		public override Result InitView(object key)
		{
			SaveStateValue("shown", key);
			Result result = InitInfoViewer(key, "Item");
			// The key is saved before InitInfoViewer runs, so it stays in state even when that
			// call fails and its result is returned unchanged.
			return result.IsSuccess ? OpenWindow("~/Test/Viewer.aspx") : result;
		}
	}

	/// <summary>
	/// Search over the core access groups; searches fill the AccessGroupCollection registered as
	/// "Groups".
	/// </summary>
	public class GroupLookupTestApplet : SearchApplet
	{
		protected override Result SetDefaultValues() { CompList.Add(new Welririx.Core.AccessControl.AccessGroupCollection(), "Groups"); return Result.Success; }

		public override Result InitView() { return InitView(false, "~/Test/Groups.ascx"); }

		/// <summary>
		/// Builds one where set per name and adds both as UNION ALL parts, so the collection
		/// receives the rows matching either name.
		/// </summary>
		public Result SearchEither(string first, string second)
		{
			SqlBuilder builder = new SqlBuilder();
			builder.AddTableToQuery("Core.AccessControl", "AccessGroup");
			UnionList union = new UnionList();
			DBOperativeCollection a = new DBOperativeCollection();
			a.Add(new IDOperativeByCommonID("Core.AccessControl", "AccessGroup.AccessGroupName", ComparisonOperator.Equals, first));
			DBOperativeCollection b = new DBOperativeCollection();
			b.Add(new IDOperativeByCommonID("Core.AccessControl", "AccessGroup.AccessGroupName", ComparisonOperator.Equals, second));
			union.Add(a, UnionType.UnionAll);
			union.Add(b, UnionType.UnionAll);
			return PerformSearch(union, builder);
		}

		/// <summary>
		/// Returns the raw rows of a Like search without filling the collection. For example, start
		/// "X" becomes the pattern "X%", which matches every group name beginning with X.
		/// </summary>
		public Result NamesLike(string start, out System.Data.DataTable rows)
		{
			DBOperativeCollection select = new DBOperativeCollection();
			select.Add(new IDOperativeByCommonID("Core.AccessControl", "AccessGroup.AccessGroupName"));
			DBOperativeCollection where = new DBOperativeCollection();
			where.Add(new IDOperativeByCommonID("Core.AccessControl", "AccessGroup.AccessGroupName", ComparisonOperator.Like, start + "%"));
			Welririx.Core.Data.Paging.DataSetPager pager;
			Result result = GetSearchResults(out pager, select, where);
			// A null pager gives null rows, so callers check the Result before using rows.
			rows = pager == null ? null : pager.Tables[0];
			return result;
		}
	}

	public class AppletEngineTests
	{
		private const string GroupMoniker = "Welririx.Core.AccessControl.AccessGroup";
		/// <summary>
		/// Goes from AccessGroup through its parent-group reference to that group's name. The
		/// generic search test expects this to resolve to component AccessGroup and value property
		/// AccessGroupName.
		/// </summary>
		private const string ParentNameId = "AccessGroup.AccessGroupParent.AccessGroupName";

		/// <summary>
		/// Asserts that both SetDefaultValues and InitView succeed. InitView normally queues a
		/// navigation, which tests then read or clear.
		/// </summary>
		private static T Open<T>(TestSession session) where T : VisualApplet
		{
			T applet = (T)AppletStore.Create(session, typeof(T).FullName);
			Assert.True(applet.RunSetDefaultValues().IsSuccess);
			Assert.True(applet.InitView().IsSuccess);
			return applet;
		}

		/// <summary>
		/// Controls added to page.Controls after this call are the ones rules see. Each call gives
		/// a new page for the same applet, as a later request would.
		/// </summary>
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
			// A modal child is navigated to through the host page, not through its own .ascx.
			Assert.StartsWith("~/Host.aspx?appletid=", AppletStore.TakeNavigation(session));
			VisualApplet child = AppletStore.Get(session, link.AppletID);
			Assert.Equal("Pick", child.WindowTitle);

			Page childPage = Serve(child);
			Assert.True(childPage.RunRule("Pick").IsSuccess);
			Assert.Equal(42, parent.Closed);
			// Once the child closes, its page is switched over to the parent applet.
			Assert.Same(parent, childPage.Applet);
			Assert.Equal("Picked 42", ((CmdSetValidationMsg)parent.TakeCommands().Single()).Message);
			// The parent's AppletID has to appear URL-encoded in the navigation back to its page.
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

			// A required field with no value makes Save fail before Update runs; its message
			// appears only once ApplyCommands runs.
			Assert.False(page.RunRule("Save").IsSuccess);
			Assert.Equal(0, item.Saves);
			page.ApplyCommands();
			Assert.Equal("This field is required.", field.ValidationMessage);

			// Check succeeds, yet it replaces the field's message with its own.
			Assert.True(page.RunRule("Check").IsSuccess);
			page.ApplyCommands();
			Assert.Equal("Name is taken", field.ValidationMessage);

			// Explode's exception comes back as a failed Result and does not escape RunRule.
			Result thrown = page.RunRule("Explode");
			Assert.False(thrown.IsSuccess);
			Assert.Equal("The due date is before the start", thrown.Description);
		}

		[Fact]
		public void SearchWhereOpsReachTheCollection()
		{
			TestSession session = new TestSession();
			LookupTestApplet lookup = Open<LookupTestApplet>(session);
			Page page = Serve(lookup);
			page.Controls.Add(new EditBox { ID = "ebName", PropertyName = "Name", Text = "Pump " });
			page.Controls.Add(new EditBox { ID = "ebFree", Text = "not a search field" });
			DBOperativeCollection extra = new DBOperativeCollection();
			IDOperative byKey = new IDOperativeByCommonID("WorkManagement", "TestItem.Key", ComparisonOperator.Equals, 7);
			extra.Add(byKey);

			// ebName maps to property Name and becomes a Like op: "Pump " is trimmed and % is
			// appended, giving "Pump%". ebFree has no PropertyName and adds nothing. The extra op
			// follows as the same instance.
			Assert.True(page.RunRule("PerformSearchAddingWhereOps", extra).IsSuccess);
			TestItemCollection items = (TestItemCollection)lookup.CompList.GetByID("Items");
			List<IDOperative> loaded = items.LoadedWith.GetArrayList();
			IDOperativeByCommonID byName = (IDOperativeByCommonID)loaded[0];
			Assert.Equal("TestItem.Name", byName.CommonID);
			Assert.Equal(ComparisonOperator.Like, byName.Operator);
			Assert.Equal("Pump%", byName.Value);
			Assert.Same(byKey, loaded[1]);
			Assert.Equal(2, loaded.Count);
		}
	
		[Fact]
		public void GenericSearchListsTheReferencedValuesAndHandsThePickToTheCaller()
		{
			using (Welririx.WorkManagement.Tests.Core.CoreDatabase db = new Welririx.WorkManagement.Tests.Core.CoreDatabase())
			{
				// Groups are created B then A, yet the test expects the found values in the order
				// A, B.
				db.Group("B", 0, true);
				db.Group("A", 0, true);
				TestSession session = new TestSession();
				ParentTestApplet parent = Open<ParentTestApplet>(session);
				Assert.True(parent.Execute("OpenSearch", GroupMoniker, ParentNameId).IsSuccess);
				GenericSearchApplet search = (GenericSearchApplet)AppletStore.Get(session, parent.ChildDelegates.Single().AppletID);
				Assert.Equal("AccessGroup", search.SearchComponent);
				Assert.Equal("AccessGroupName", search.ValueProperty);

				System.Data.DataTable rows;
				Assert.True(search.FindValues(db.Prefix, out rows).IsSuccess);
				Assert.Equal(new[] { db.Prefix + "A", db.Prefix + "B" }, rows.Rows.Cast<System.Data.DataRow>().Select(r => (string)r[GenericSearchApplet.ValueColumn]));
				search.CompList.Add(rows, GenericSearchApplet.ResultsID);
				// Registering the rows under ResultsID makes them the page's data source for that
				// id.
				Assert.Same(rows, Serve(search).GetDataSource(GenericSearchApplet.ResultsID));

				// Builds the selection the results grid would post: key column gcValue over
				// ValueColumn, with row B selected. OnSelect hands it to the parent's callback and
				// closes the search.
				GridState gs = new GridState("gdResults");
				gs.Columns.Add(new GridColumn("gcValue", "Value", GenericSearchApplet.ValueColumn));
				gs.KeyColumn = "gcValue";
				gs.DataSource = rows;
				gs.SelectedKey = db.Prefix + "B";
				Assert.True(search.Execute("OnSelect", gs).IsSuccess);
				Assert.Equal(db.Prefix + "B", ((GridState)parent.Closed).SelectedRows[0].Cells[0].Value);
				Assert.Null(AppletStore.Get(session, search.AppletID));
			}
		}

		[Fact]
		public void GenericSearchRefusesAPathThatIsNoReferenceAndDoesNotOpen()
		{
			TestSession session = new TestSession();
			ParentTestApplet parent = Open<ParentTestApplet>(session);
			// Clears the navigation queued by the parent's InitView, so the later null check sees
			// only what OpenSearch queued.
			AppletStore.TakeNavigation(session);

			// AccessGroupName is no reference, so the search fails: no child is created, no
			// navigation is queued, and the store holds only the parent.
			Assert.False(parent.Execute("OpenSearch", GroupMoniker, "AccessGroup.AccessGroupName.Code").IsSuccess);
			Assert.Empty(parent.ChildDelegates);
			Assert.Null(AppletStore.TakeNavigation(session));
			Assert.Equal(new[] { parent }, AppletStore.All(session));
		}

		[Fact]
		public void PickedValueGoesIntoTheFieldThatAskedAndItsProperty()
		{
			TestSession session = new TestSession();
			ParentTestApplet parent = Open<ParentTestApplet>(session);
			TestItem item = new TestItem();
			parent.CompList.Add(item, "Item");
			Page page = Serve(parent);
			EditBox field = new EditBox { ID = "ebName", DataMember = "Item", PropertyName = "Name" };
			page.Controls.Add(field);
			// Tells the popup which control asked. SystemPopupClosed later writes the pick both
			// into that control and, through its DataMember and PropertyName, into the component.
			parent.VContext.SourceID = "ebName";

			Assert.True(page.RunRule("PickForField", GroupMoniker, ParentNameId).IsSuccess);
			GridState gs = new GridState("gdResults");
			gs.Columns.Add(new GridColumn("gcValue", "Value", "VALUE"));
			System.Data.DataTable rows = new System.Data.DataTable();
			rows.Columns.Add("VALUE");
			rows.Rows.Add("Crew 7");
			gs.DataSource = rows;
			gs.SelectedKey = "Crew 7";
			Assert.True(parent.SystemPopupClosed(gs).IsSuccess);
			Assert.Equal("Crew 7", item.Name);
			Assert.Equal("Crew 7", field.Text);
		}
	
		[Fact]
		public void DetailPagesShowWhenInEffectAndTheirFormulaAgrees()
		{
			DateTime now = DateTime.Now;
			Welririx.Core.EventHandler formula = new Welririx.Core.EventHandler { HandlerKey = 7, ClassName = typeof(ShowByNameFormula).FullName };
			// Stored is static and shared across tests, so it is cleared before being filled.
			TestDetailPageCollection.Stored.Clear();
			TestDetailPageCollection.Stored.AddRange(new[]
			{
				new TestDetailPage { Key = 1, Title = "plain", ClassName = "Plain" },
				new TestDetailPage { Key = 2, Title = "expired", ClassName = "Old", ExpireDate = now.AddDays(-1) },
				new TestDetailPage { Key = 3, Title = "future", ClassName = "New", EffectiveDate = now.AddDays(1) },
				new TestDetailPage { Key = 4, Title = "formula", ClassName = "ByFormula", DisplayFormula = formula },
				new TestDetailPage { Key = 5, Title = "hidden", ClassName = "Hidden" }
			});
			ParentTestApplet parent = Open<ParentTestApplet>(new TestSession());
			List<IComponent> pages;

			Assert.True(new TestDetailPages(parent).Active(new TestItem { Name = "show" }, out pages).IsSuccess);
			// For an item named "show", only plain and formula pass. Expired and future are
			// outside their dates, hidden is dropped by AfterValidateVisiblity, and formula passes
			// because ShowByNameFormula returns true.
			Assert.Equal(new[] { "plain", "formula" }, pages.Select(p => ((TestDetailPage)p).Title));

			Assert.True(new TestDetailPages(parent).Active(new TestItem { Name = "other" }, out pages).IsSuccess);
			Assert.Equal(new[] { "plain" }, pages.Select(p => ((TestDetailPage)p).Title));
		}
	
		[Fact]
		public void UnionSearchFillsTheCollectionWithTheRowsOfEveryPart()
		{
			using (Welririx.WorkManagement.Tests.Core.CoreDatabase db = new Welririx.WorkManagement.Tests.Core.CoreDatabase())
			{
				db.Group("A", 0, true);
				db.Group("B", 0, true);
				db.Group("C", 0, true);
				GroupLookupTestApplet lookup = Open<GroupLookupTestApplet>(new TestSession());

				System.Data.DataTable rows;
				// All three groups share the prefix, so the Like search returns three. The union
				// of A and C must then leave exactly those two, compared in name order.
				Assert.True(lookup.NamesLike(db.Prefix, out rows).IsSuccess);
				Assert.Equal(3, rows.Rows.Count);

				Assert.True(lookup.Execute("SearchEither", db.Prefix + "A", db.Prefix + "C").IsSuccess);
				Welririx.Core.AccessControl.AccessGroupCollection groups = (Welririx.Core.AccessControl.AccessGroupCollection)lookup.CompList.GetByID("Groups");
				Assert.Equal(new[] { db.Prefix + "A", db.Prefix + "C" }, groups.Cast<Welririx.Core.AccessControl.IAccessGroup>().Select(g => g.AccessGroupName).OrderBy(n => n));
			}
		}
	
		[Fact]
		public void ContainedChildGetsItsRecordAndShowsInTheParentsContainer()
		{
			TestSession session = new TestSession();
			ParentTestApplet parent = Open<ParentTestApplet>(session);
			AppletStore.TakeNavigation(session);
			TestItem record = new TestItem { Name = "WO 12" };

			Assert.True(parent.Execute("ShowCosts", record).IsSuccess);
			// ShowCosts is expected to add an EnhancedVisualDelegate, which is a
			// ContainedVisualDelegate.
			ContainedVisualDelegate link = Assert.IsType<EnhancedVisualDelegate>(parent.ChildDelegates.Single());
			CostsTestApplet costs = (CostsTestApplet)AppletStore.Get(session, link.AppletID);
			Assert.Same(record, costs.Record);
			Assert.Equal("uccCosts", costs.Anchor);
			// The child's id is listed first in the parent's "uccCosts" container view.
			Assert.Equal(costs.AppletID, parent.ContainerViews["uccCosts"][0]);
			// A contained child shows inside the parent's page, so nothing is navigated to.
			Assert.Null(AppletStore.TakeNavigation(session));
		}
	
		[Fact]
		public void AnAppletThatRoutesRulesItselfGetsTheRulesOfItsContainedChild()
		{
			TestSession session = new TestSession();
			RoutingTestApplet parent = Open<RoutingTestApplet>(session);
			Assert.True(parent.Execute("ShowCosts", new TestItem()).IsSuccess);
			CostsTestApplet costs = (CostsTestApplet)AppletStore.Get(session, parent.ChildDelegates.Single().AppletID);

			// Mark is not a rule of RoutingTestApplet; its Execute passes it to the costs child
			// together with "gCosts".
			Assert.True(Serve(parent).RunRule("Mark").IsSuccess);
			Assert.Equal("gCosts", costs.Marked);
		}

		/// <summary>The applet's page, run through its Load, with an unbound category drop-down (Labor, Vehicle) chosen as given.</summary>
		private static DropDownBox LoadedWithCategory(VisualApplet applet, string chosen)
		{
			LoadedTestPage page = new LoadedTestPage();
			page.AttachApplet(applet);
			page.BeginServing();
			DropDownBox category = new DropDownBox { ID = "ddbCategory" };
			category.AddItem("Labor", "L");
			category.AddItem("Vehicle", "V");
			// A null choice leaves the drop-down unselected, so what it shows after Load comes
			// from the page alone.
			if (chosen != null) { category.SelectedValue = chosen; }
			page.Controls.Add(category);
			page.RunLoad();
			return category;
		}

		[Fact]
		public void AfterAPopupTheUnboundDropDownShowsItsChoiceAgain()
		{
			ParentTestApplet parent = Open<ParentTestApplet>(new TestSession());
			LoadedWithCategory(parent, "V");
			// The second page chooses nothing, so Load has to restore "V" from the first page's
			// Load for the same applet.
			Assert.Equal("V", LoadedWithCategory(parent, null).SelectedValue);
		}

		[Fact]
		public void AnEntryThatFailedItsCheckOrAnEmptyDateStaysOutOfTheSearch()
		{
			LookupTestApplet lookup = Open<LookupTestApplet>(new TestSession());
			Page page = Serve(lookup);
			EditBox key = new EditBox { ID = "ebKey", PropertyName = "Key", DataFieldType = "Integer" };
			page.Controls.Add(key);
			// Posting "abc" into an Integer box marks it invalid; an invalid entry adds no
			// where-op.
			key.LoadPostData(key.UniqueID, new System.Collections.Specialized.NameValueCollection { { key.UniqueID, "abc" } });
			Assert.False(key.IsValid);
			// A Date box with no text adds no where-op either.
			page.Controls.Add(new EditBox { ID = "ebWhen", PropertyName = "Name", DataFieldType = "Date" });
			SearchRange range = new SearchRange { ID = "srName", PropertyName = "Name" };
			page.Controls.Add(range);
			// The range's from text is not a valid date and is dropped, leaving only the to bound.
			range.Items[0].Text = "99/99/2026";
			range.Items[1].Text = "2/3/2026";

			Assert.True(page.RunRule("PerformSearch").IsSuccess);
			IDOperativeByCommonID to = (IDOperativeByCommonID)((TestItemCollection)lookup.CompList.GetByID("Items")).LoadedWith.Cast<object>().Single();
			Assert.Equal(ComparisonOperator.LessOrEqual, to.Operator);
			// The to bound covers its whole day: the parsed date plus one day, less one tick,
			// compared with LessOrEqual.
			Assert.Equal(new DateTime(2026, 2, 3).AddDays(1).AddTicks(-1), to.Value);
		}

		[Fact]
		public void AfterARuleUntouchedFieldsShowTheComponentAndChangedOnesStay()
		{
			ParentTestApplet parent = Open<ParentTestApplet>(new TestSession());
			parent.CompList.Add(new TestItem { Name = "Old" }, "Item");
			parent.CompList.Add(new TestItem { Name = "Other" }, "Item2");
			Page page = Serve(parent);
			EditBox name = new EditBox { ID = "ebName", DataMember = "Item", PropertyName = "Name", Text = "Old" };
			EditBox other = new EditBox { ID = "ebOther", DataMember = "Item2", PropertyName = "Name", Text = "Other" };
			page.Controls.Add(name);
			page.Controls.Add(other);

			Assert.True(page.RunRule("Rename").IsSuccess);
			// ebName was left alone, so it shows the component's new Name. ebOther's text was
			// changed by the rule, so it stays even though Item2 still holds "Other".
			Assert.True(parent.RefreshWindow().IsSuccess);
			Assert.Equal("Renamed", name.Text);
			Assert.Equal("typed by rule", other.Text);
		}
	
		[Fact]
		public void AGridCellNameReachesTheRowBeingAdded()
		{
			ParentTestApplet parent = Open<ParentTestApplet>(new TestSession());
			Page page = Serve(parent);
			Grid grid = new Grid { ID = "gItems" };
			grid.Columns.Add(new GridColumn("gcName", "Name", "Name"));
			page.Controls.Add(grid);
			// No row is being added yet, so the cell reads null.
			Assert.Null(parent.Cell());
			string key = grid.State.AddRow();

			Assert.True(page.RunRule("SetCell", "Crew 7").IsSuccess);
			Assert.Equal("Crew 7", grid.State.FindRow(key).Cells["gcName"].Value);
			Assert.Equal("Crew 7", parent.Cell());
		}
	
		[Fact]
		public void GridCellSetFromAnotherPageReachesTheKeptGridState()
		{
			// a child's close callback runs on the child's page: the parent's grid is not on it
			ParentTestApplet parent = Open<ParentTestApplet>(new TestSession());
			Page page = Serve(parent);
			Grid grid = new Grid { ID = "gItems" };
			grid.Columns.Add(new GridColumn("gcName", "Name", "Name"));
			page.Controls.Add(grid);
			string key = grid.State.AddRow();
			// A rule runs on the grid's own page first; after that, the later rule on another page
			// is expected to find this grid's state.
			Assert.True(page.RunRule("Check").IsSuccess);

			// The new page has no grid, yet SetCell has to reach the row added on the first page.
			Assert.True(Serve(parent).RunRule("SetCell", "Crew 8").IsSuccess);
			Assert.Equal("Crew 8", grid.State.FindRow(key).Cells["gcName"].Value);
		}

		[Fact]
		public void ViewerButtonsMoveOverTheRecordsShownAndStopAtTheEnds()
		{
			TestSession session = new TestSession();
			ViewerTestApplet viewer = (ViewerTestApplet)AppletStore.Create(session, typeof(ViewerTestApplet).FullName);
			Assert.True(viewer.InitView(7).IsSuccess);
			// Showing 7 and then 9 gives the buttons two records to move over, with 9 current.
			Assert.True(viewer.InitView(9).IsSuccess);
			Page page = Serve(viewer);

			Assert.True(page.RunRule("InfoPreviousButtonClicked").IsSuccess);
			Assert.Equal(7, viewer.Shown);
			// At the first record, Previous reports no data found and leaves 7 shown.
			Assert.True(page.RunRule("InfoPreviousButtonClicked").IsNoDataFound);
			Assert.Equal(7, viewer.Shown);
			Assert.True(page.RunRule("InfoNextButtonClicked").IsSuccess);
			Assert.Equal(9, viewer.Shown);
		}
	}
}
