/*
 * Checks how CommonID paths become SQL and how each kind of where-operator filters rows, against
 * the database that the CoreDatabase class fixture shares across the tests. Each test gets a fresh
 * parent group with three children, and only Beta is made with a false display flag. The filtering
 * tests load that parent's children through Names, which takes the fixture prefix off each name
 * and sorts the list, so the assertions compare bare names. The QueryContext test checks only the
 * generated SQL text, while the DataSource test builds a schema from a path and reads a joined
 * column back.
 */
using System.Collections.Generic;
using System.Data;
using System.Linq;
using Welririx.Core;
using Welririx.Core.AccessControl;
using Welririx.Core.Data;
using Welririx.Core.Data.Paging;
using Xunit;

namespace Welririx.WorkManagement.Tests.Core
{
	/// <summary>CommonID resolution and the where-ops, against PostgreSQL.</summary>
	public class QueryTests : IClassFixture<CoreDatabase>
	{
		/// <summary>
		/// Shared fixture; its Prefix begins every stored group name, and Names uses the prefix's
		/// length to strip it.
		/// </summary>
		private readonly CoreDatabase m_Db;
		/// <summary>
		/// Scopes every Names call. Groups from other tests carry the same child names, so the
		/// filters are only exact because of this parent.
		/// </summary>
		private readonly AccessGroup m_Parent;

		public QueryTests(CoreDatabase db)
		{
			m_Db = db;
			// xUnit runs the constructor for each test, so each test gets a new parent whose name
			// ends in four characters of a new GUID, with its own Alpha, Beta and Gamma under it.
			m_Parent = db.Group("Parent" + System.Guid.NewGuid().ToString("N").Substring(0, 4), 0, true);
			db.Group("Alpha", m_Parent.AccessGroupKey, true);
			db.Group("Beta", m_Parent.AccessGroupKey, false);
			db.Group("Gamma", m_Parent.AccessGroupKey, true);
		}

		/// <summary>
		/// Loads only m_Parent's children that also match where, so any condition is ANDed with
		/// that parent restriction. A failed load fails the test with the result's description.
		/// </summary>
		private List<string> Names(DBOperativeCollection where)
		{
			AccessGroupCollection col = new AccessGroupCollection();
			col.AccessGroupParent = m_Parent.AccessGroupKey;
			Result r = col.Load(where);
			Assert.True(r.IsSuccess, r.Description);
			// Cuts Prefix.Length characters from each name and sorts, so a match on p + "Beta"
			// comes back as "Beta".
			return col.Select(g => g.AccessGroupName.Substring(m_Db.Prefix.Length)).OrderBy(n => n).ToList();
		}

		/// <summary>
		/// The collection keeps the operators in argument order.
		/// </summary>
		private static DBOperativeCollection Ops(params IDOperative[] ops)
		{
			DBOperativeCollection c = new DBOperativeCollection();
			foreach (IDOperative o in ops) c.Add(o);
			return c;
		}

		/// <summary>
		/// A condition on the group's name column, resolved from its CommonID path.
		/// </summary>
		private IDOperativeByCommonID Name(ComparisonOperator op, object value)
		{
			return new IDOperativeByCommonID(CoreDatabase.Module, "AccessGroup.AccessGroupName", op, value);
		}

		[Fact]
		public void CommonIdPathBecomesJoinedColumn()
		{
			QueryContext ctx = new QueryContext(null);
			// Each reference on the path adds a LEFT JOIN. The second join to the same table gets
			// the alias accessgroup_2, so the final name column is read from the grandparent row.
			ResolvedColumn col = ctx.Resolve(CoreDatabase.Module, "AccessItem.AccessGroup.AccessGroupParent.AccessGroupName");
			Assert.Equal("\"accessgroup_2\".\"accessgroupname\"", col.Sql);
			string from = ctx.From();
			// The parent reference joins on the parentkey column, not on a column named after the
			// reference.
			Assert.Contains("LEFT JOIN \"core_accesscontrol\".\"accessgroup\" \"accessgroup\" ON \"accessgroup\".\"accessgroupkey\" = \"accessitem\".\"accessgroupkey\"", from);
			Assert.Contains("LEFT JOIN \"core_accesscontrol\".\"accessgroup\" \"accessgroup_2\" ON \"accessgroup_2\".\"accessgroupkey\" = \"accessgroup\".\"parentkey\"", from);

			// A reference followed by its key is the foreign key itself: no join.
			QueryContext ctx2 = new QueryContext(null);
			// A fresh context, so its FROM is not affected by the joins above.
			Assert.Equal("\"accessitem\".\"accessgroupkey\"", ctx2.Resolve(CoreDatabase.Module, "AccessItem.AccessGroup.AccessGroupKey").Sql);
			Assert.DoesNotContain("JOIN", ctx2.From());
		}

		[Fact]
		public void DataSourceReadsColumnsThroughTheJoin()
		{
			AccessGroup child = m_Db.Group("Child", m_Parent.AccessGroupKey, true);
			SchemaLoader loader = ServerApplication.GetSchemaLoader(new CDBProvider());
			CDBSchema schema = null;
			// Builds the schema from the path. The unknown property on the next line returns a
			// failed result, and the schema is still used for Init afterwards.
			Assert.True(loader.GenerateSchemaByCommonID(CoreDatabase.Module, "AccessGroup.AccessGroupParent", ref schema).IsSuccess);
			Assert.False(loader.AddToSchemaByCommonID(CoreDatabase.Module, "AccessGroup.NoSuchThing", ref schema).IsSuccess);
			DataSource ds = new DataSource();
			Assert.True(ds.Init(schema, new CDBProvider()).IsSuccess);
			DataSetPager data = null;
			// The first list gives the output columns and the second the where-condition, which
			// keeps only the child's row.
			Result r = ds.Select_AsSingleTable(
				Ops(new IDOperativeByCommonID(CoreDatabase.Module, "AccessGroup.AccessGroupName"),
					new IDOperativeByCommonID(CoreDatabase.Module, "AccessGroup.AccessGroupParent.AccessGroupName")),
				Ops(new IDOperativeByCommonID(CoreDatabase.Module, "AccessGroup.AccessGroupKey", ComparisonOperator.Equal, child.AccessGroupKey)),
				null, ref data);
			Assert.True(r.IsSuccess && !r.IsNoDataFound, r.Description);
			DataRow row = data.Tables[0].Rows[0];
			Assert.Equal(child.AccessGroupName, row["ACCESSGROUPNAME"]);
			// The joined parent's name comes back with the same _2 suffix as its table alias.
			Assert.Equal(m_Parent.AccessGroupName, row["ACCESSGROUPNAME_2"]);
		}

		[Fact]
		public void ComparisonOperatorsSelectExactlyTheirRows()
		{
			string p = m_Db.Prefix;
			Assert.Equal(new[] { "Beta" }, Names(Ops(Name(ComparisonOperator.Equal, p + "Beta"))));
			Assert.Equal(new[] { "Alpha", "Gamma" }, Names(Ops(Name(ComparisonOperator.NotEqual, p + "Beta"))));
			// Both LIKEs must hold. "%m%" leaves only Gamma, and the capital A of "%A" still
			// matches Gamma's closing a, so the match ignores case.
			Assert.Equal(new[] { "Gamma" }, Names(Ops(Name(ComparisonOperator.Like, p + "%m%"), Name(ComparisonOperator.Like, p + "%A"))));
			Assert.Equal(new[] { "Alpha", "Gamma" }, Names(Ops(Name(ComparisonOperator.In, new[] { p + "Alpha", p + "Gamma" }))));
			// Plain string order: Beta and Gamma sort after Alpha.
			Assert.Equal(new[] { "Beta", "Gamma" }, Names(Ops(Name(ComparisonOperator.Greater, p + "Alpha"))));
			Assert.Equal(new[] { "Alpha", "Beta" }, Names(Ops(Name(ComparisonOperator.LessThanOrEqual, p + "Beta"))));
			// The string "N" selects the group made with display false. The nested test below
			// passes true for the same column.
			Assert.Equal(new[] { "Beta" }, Names(Ops(new IDOperativeByCommonID(CoreDatabase.Module, "AccessGroup.Display", ComparisonOperator.Equal, "N"))));
			// Empty even though the parent is set: IS NULL contradicts the parent restriction that
			// Names adds.
			Assert.Empty(Names(Ops(new IDOperativeByCommonID(CoreDatabase.Module, "AccessGroup.AccessGroupParent", ComparisonOperator.IsNull, null))));
		}

		[Fact]
		public void NestFreeFormAndExpressionSelectExactlyTheirRows()
		{
			string p = m_Db.Prefix;
			// (name = Alpha OR name = Beta) AND display = Y
			DBOperativeCollection nest = Ops(Name(ComparisonOperator.Equal, p + "Alpha"), Name(ComparisonOperator.Equal, p + "Beta"));
			// The inner Or joins the two names and the outer And joins the nest to the display
			// condition. Alpha and Beta pass the nest, and only Alpha is displayed.
			Assert.Equal(new[] { "Alpha" }, Names(Ops(new IDOpNestCollection(nest, Concatinator.Or, Concatinator.And),
				new IDOperativeByCommonID(CoreDatabase.Module, "AccessGroup.Display", ComparisonOperator.Equal, true))));

			// A free-form condition names the table by its name; {0} is a parameter.
			Assert.Equal(new[] { "Gamma" }, Names(Ops(new IDOpFreeForm("ACCESSGROUP.ACCESSGROUPNAME = {0}", p + "Gamma"))));
			// A sub-select (in parentheses or not) as the value: LIKE ANY, IN.
			IDOpFreeForm sub = new IDOpFreeForm("(select accessgroupname from core_accesscontrol.accessgroup where accessgroupname in ({0}, {1}))", p + "Beta", p + "Gamma");
			Assert.Equal(new[] { "Beta", "Gamma" }, Names(Ops(Name(ComparisonOperator.Like, sub))));
			Assert.Equal(new[] { "Beta", "Gamma" }, Names(Ops(Name(ComparisonOperator.In, new IDOpFreeForm("select accessgroupname from core_accesscontrol.accessgroup where accessgroupname > {0}", p + "Alpha")))));

			// Expression over the interface, through a reference.
			int parentKey = m_Parent.AccessGroupKey;
			string beta = p + "Beta";
			DBOperativeCollection expr = new DBOperativeCollection();
			// The expression captures the locals parentKey and beta. The parent key keeps all
			// three groups, the OR keeps Alpha and Gamma by display plus Beta by name, and the NOT
			// removes Gamma.
			expr.Add<IAccessGroup>(g => g.AccessGroupParent.AccessGroupKey == parentKey && (g.Display == true || g.AccessGroupName == beta) && !g.AccessGroupName.EndsWith("Gamma"));
			Assert.Equal(new[] { "Alpha", "Beta" }, Names(expr));

			AccessGroupCollection byExpression = new AccessGroupCollection();
			// No AccessGroupParent is set here. The parent is matched by name through the join,
			// and names stay unstripped, so the prefixed Beta is expected.
			Assert.True(byExpression.Load<IAccessGroup>(g => g.AccessGroupParent.AccessGroupName == m_Parent.AccessGroupName && g.Display == false).IsSuccess);
			Assert.Equal(new[] { beta }, byExpression.Select(g => g.AccessGroupName).ToArray());
		}
	}
}
