/*
 * Builds queries from CommonIDs and runs them against the database, using events and handlers
 * whose names carry the fixture's prefix. Each test wraps its work in try/finally and, in the
 * finally block, deletes its handlers and then its events by that prefix. It does this itself
 * because the fixture's Dispose clears only access-control tables. Run strips the prefix and sorts
 * the names, so the assertions compare plain names whatever order the database returns.
 */
using System.Collections.Generic;
using System.Data;
using System.Linq;
using Welririx.Core;
using Welririx.Core.Business;
using Welririx.Core.Data;
using Welririx.Core.Data.Mapping;
using Welririx.Core.Data.Paging;
using Xunit;

namespace Welririx.WorkManagement.Tests.Core
{
	/// <summary>CommonIDs through child collections, reverse joins, unions and distinct loads, against PostgreSQL.</summary>
	public class QueryPathTests : IClassFixture<CoreDatabase>
	{
		private readonly CoreDatabase m_Db;

		public QueryPathTests(CoreDatabase db)
		{
			m_Db = db;
		}

		private WelririxEvent Event(string name)
		{
			// The family name carries the prefix, so the finally blocks can delete events by
			// productfamilyname.
			WelririxEvent e = new WelririxEvent();
			e.ProductFamilyName = m_Db.Prefix + "Family";
			e.BusinessObjectName = "Thing";
			e.Name = m_Db.Prefix + name;
			Assert.True(e.Add().IsSuccess);
			return e;
		}

		private void Handler(WelririxEvent e, string name)
		{
			EventHandler h = new EventHandler();
			h.HandlerDisplayName = m_Db.Prefix + name;
			// All handlers share one owner, so queries can select them by it.
			h.Owner = m_Db.Prefix + "Owner";
			h.Event = e;
			Assert.True(h.Add().IsSuccess);
		}

		/// <summary>
		/// With null unions the plain ExecuteSql is used. The NAME column of the first table is
		/// read, the prefix is cut off and the names are sorted; for example, the prefix followed
		/// by "Two" becomes "Two". Because of the sorting, the descending ORDER BY does not show in
		/// the result.
		/// </summary>
		private List<string> Run(SqlBuilder b, UnionList unions)
		{
			DataSetPager data;
			Result r = unions == null ? b.ExecuteSql(out data) : b.ExecuteSql(unions, out data);
			Assert.True(r.IsSuccess, r.Description);
			return data.Tables[0].Rows.Cast<DataRow>().Select(row => ((string)row["NAME"]).Substring(m_Db.Prefix.Length)).OrderBy(n => n).ToList();
		}

		private static DBOperativeCollection Where(string commonId, object value)
		{
			DBOperativeCollection w = new DBOperativeCollection();
			w.Add(new IDOperativeByCommonID("Core", commonId, ComparisonOperator.Equal, value));
			return w;
		}

		[Fact]
		public void ChildCollectionReverseJoinAndUnionFindTheirRows()
		{
			try
			{
				WelririxEvent one = Event("One"), two = Event("Two");
				// Three gets no handler, so it must not appear in any result.
				Event("Three");
				Handler(one, "H1");
				Handler(one, "H1b");
				Handler(two, "H2");

				// The child collection of an event not saved yet finds none of the handlers.
				WelririxEvent unsaved = new WelririxEvent();
				Assert.True(unsaved.AssociatedEvents.Load().IsNoDataFound);
				Assert.Equal(0, unsaved.AssociatedEvents.Count);
				// One has the two handlers H1 and H1b.
				Assert.Equal(2, one.AssociatedEvents.Count);

				// A path through the child collection AssociatedEvents is an EXISTS: one row per event.
				SqlBuilder b = new SqlBuilder();
				b.AddSelectColumn("Core", "WelririxEvent.Name");
				b.AddWhereIDOperativeByCommonID(new IDOperativeByCommonID("Core", "WelririxEvent.AssociatedEvents.Owner", ComparisonOperator.Equal, m_Db.Prefix + "Owner"));
				// One has two matching handlers yet appears once, and Three does not appear at
				// all.
				Assert.Equal(new[] { "One", "Two" }, Run(b, null));

				// A table of a component that refers to the root joins on its reference; its
				// CommonIDs resolve from that join. Each union part gives a row once; UNION ALL keeps both parts.
				b = new SqlBuilder();
				b.AddSelectColumn("Core", "WelririxEvent.Name");
				b.AddTableToQuery("Core", "EventHandler.Event");
				b.AddOrderBy("Core", "WelririxEvent.Name", OrderByDirection.Descending);
				UnionList unions = new UnionList();
				DBOperativeCollection byOwner = Where("EventHandler.Owner", m_Db.Prefix + "Owner");
				// This free-form condition ties each handler to its own event. The first part
				// gives One and Two, the second gives Two again, and with UNION ALL the result is
				// One, Two, Two.
				byOwner.Add(new IDOpFreeForm("EVENTHANDLER.EVENTKEY = WELRIRIXEVENT.EVENTKEY"));
				unions.Add(byOwner, UnionType.UnionAll);
				unions.Add(Where("WelririxEvent.Name", m_Db.Prefix + "Two"), UnionType.UnionAll);
				Assert.Equal(new[] { "One", "Two", "Two" }, Run(b, unions));
			}
			finally
			{
				DBParameterCollection p = new DBParameterCollection();
				p.Add("@p", m_Db.Prefix + "%");
				DataServices.ExecSQLNonSelect(new CDBProvider(), "DELETE FROM core.eventhandler WHERE owner LIKE @p", p);
				DataServices.ExecSQLNonSelect(new CDBProvider(), "DELETE FROM core.welririxevent WHERE productfamilyname LIKE @p", p);
			}
		}

		[Fact]
		public void DuplicateKeyIsAConstraintViolation()
		{
			try
			{
				WelririxEvent one = Event("One");
				WelririxEvent copy = new WelririxEvent();
				// Reusing one's key makes Add fail with the ConstraintViolation code in its
				// Result.
				copy.EventKey = one.EventKey;
				copy.ProductFamilyName = one.ProductFamilyName;
				Result r = copy.Add();
				Assert.True(r.HasFailed);
				Assert.Equal((long)BusinessMap.ERROR_CODE.ConstraintViolation, r.Code);
			}
			finally
			{
				DBParameterCollection p = new DBParameterCollection();
				p.Add("@p", m_Db.Prefix + "%");
				DataServices.ExecSQLNonSelect(new CDBProvider(), "DELETE FROM core.welririxevent WHERE productfamilyname LIKE @p", p);
			}
		}

		[Fact]
		public void DistinctSelectionFillsOnlyItsColumnsAndClearEmpties()
		{
			try
			{
				WelririxEvent one = Event("One");
				Handler(one, "H1");
				Handler(one, "H2");
				DBOperativeCollection select = new DBOperativeCollection();
				select.Add(new IDOperativeByCommonID("Core", "EventHandler.Owner"));
				// Only Owner is selected, with DISTINCT. Both handlers share that owner, so a
				// single row comes back: HandlerDisplayName stays empty and IsLoaded stays false.
				select.IsDistinctSelection = true;
				EventHandlerCollection handlers = new EventHandlerCollection();
				IComponentCollection asInterface = handlers;
				// The call goes through the interface to reach this overload.
				Result r = asInterface.Load(select, Where("EventHandler.Event.Name", one.Name), null, true, true, MappingScope.Application);
				Assert.True(r.IsSuccess, r.Description);
				IEventHandler only = handlers.Single();
				Assert.Equal(m_Db.Prefix + "Owner", only.Owner);
				Assert.Equal("", only.HandlerDisplayName);
				Assert.False(only.IsLoaded);

				// A full load sets IsLoaded and lets the Event reference resolve its name.
				Assert.True(handlers.Load(Where("EventHandler.Owner", m_Db.Prefix + "Owner")).IsSuccess);
				IEventHandler full = handlers.First();
				Assert.True(full.IsLoaded && full.Event.Name == one.Name);
				// Clear resets the key, the strings and IsLoaded, and empties the Event reference
				// as well.
				Assert.True(full.Clear().IsSuccess);
				Assert.True(full.HandlerKey == 0 && full.Owner == "" && !full.IsLoaded);
				Assert.Equal("", full.Event.Name);
			}
			finally
			{
				DBParameterCollection p = new DBParameterCollection();
				p.Add("@p", m_Db.Prefix + "%");
				DataServices.ExecSQLNonSelect(new CDBProvider(), "DELETE FROM core.eventhandler WHERE owner LIKE @p", p);
				DataServices.ExecSQLNonSelect(new CDBProvider(), "DELETE FROM core.welririxevent WHERE productfamilyname LIKE @p", p);
			}
		}
	}
}
