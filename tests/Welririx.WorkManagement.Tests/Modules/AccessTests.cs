/*
 * Checks stock area rights against the real access tables: the Group and Item helpers find or
 * create access groups and items by name under a parent, and the test grants one user the Issue
 * item for all stock areas. The assertions then show how HasStockAreaAccess chooses between an
 * area's own item and that shared right.
 */
using Welririx.Core;
using Welririx.Core.AccessControl;
using Welririx.Inventory;
using Xunit;

namespace Welririx.WorkManagement.Tests.Modules
{
	/// <summary>Stock area rights: the area's own item when it has one, else the right for every area.</summary>
	public class AccessTests : IClassFixture<ModulesDatabase>
	{
		private readonly ModulesDatabase m_Db;

		public AccessTests(ModulesDatabase db)
		{
			m_Db = db;
		}

		/// <summary>The group at the path under <paramref name="parentKey"/> (0: a root), made when missing.</summary>
		private int Group(int parentKey, string name)
		{
			AccessGroup g = new AccessGroup { AccessGroupName = name };
			if (parentKey > 0) g.AccessGroupParent.AccessGroupKey = parentKey;
			Result r = g.Load();
			if (r.IsSuccess && !r.IsNoDataFound && (parentKey > 0 || g.AccessGroupParent.AccessGroupKey == 0))
				return g.AccessGroupKey;
			AccessGroup made = new AccessGroup { AccessGroupName = name };
			if (parentKey > 0) made.AccessGroupParent.AccessGroupKey = parentKey;
			return m_Db.Add(made).AccessGroupKey;
		}

		/// <summary>
		/// Loads the item by name within the group and adds it only when no row is found, so
		/// repeated calls share one item.
		/// </summary>
		private AccessItem Item(int groupKey, string name)
		{
			AccessItem item = new AccessItem { AccessName = name };
			item.AccessGroup.AccessGroupKey = groupKey;
			if (item.Load().IsNoDataFound)
				m_Db.Add(item);
			return item;
		}

		[Fact]
		public void AreaItemWinsOverTheRightForEveryArea()
		{
			UserAccount account = m_Db.Add(new UserAccount { UserName = m_Db.Prefix + "storeman" });
			StockArea yard = new StockArea { StockArea = m_Db.Prefix + "YARD" };
			StockArea vault = new StockArea { StockArea = m_Db.Prefix + "VAULT" };
			yard.UserInfo = ServerApplication.GetUser(account.UserName);
			// Before any right exists, the user has no access to any area.
			Assert.False(yard.HasStockAreaAccess());

			int stockAreas = Group(Group(0, "Inventory"), "Stock Area");
			UserRight every = new UserRight();
			every.User.UserKey = account.UserKey;
			every.AccessItem.AccessId = Item(stockAreas, "Issue").AccessId;
			m_Db.Add(every);
			// The vault gets its own Issue item, which is never granted.
			Item(Group(stockAreas, vault.StockArea), "Issue");

			yard.UserInfo = ServerApplication.GetUser(account.UserName);
			vault.UserInfo = ServerApplication.GetUser(account.UserName);
			// The yard has no item of its own, so the all-areas right applies; the vault's own
			// ungranted item takes precedence and refuses access.
			Assert.True(yard.HasStockAreaAccess());
			Assert.False(vault.HasStockAreaAccess());
		}
	}
}
