/*
 * Exercises the component engine against the database through the shared CoreDatabase fixture.
 * Every group, item and user a test adds is named with the fixture's Prefix, so the fixture's
 * Dispose can delete them all afterwards with a LIKE on that prefix. The tests cover loading by
 * key and by ID properties, updating through a reference, copying with and without the key, nested
 * named transactions, rights lookup and combining results. The transaction test runs its
 * components through ProviderUser, so their reads and writes share one provider and see its open
 * transactions.
 */
using Welririx.Core;
using Welririx.Core.AccessControl;
using Welririx.Core.Data;
using Xunit;

namespace Welririx.WorkManagement.Tests.Core
{
	/// <summary>The component engine, transactions, rights and results, against PostgreSQL.</summary>
	public class ComponentTests : IClassFixture<CoreDatabase>
	{
		/// <summary>
		/// One fixture instance is shared by all tests of the class, so they share one Prefix and
		/// one cleanup.
		/// </summary>
		private readonly CoreDatabase m_Db;

		public ComponentTests(CoreDatabase db)
		{
			m_Db = db;
		}

		[Fact]
		public void LoadUpdateDeleteRoundTripThroughReference()
		{
			AccessGroup group = m_Db.Group("Folder", 0, true);
			IAccessItem item = ServerApplication.NewComponent<IAccessItem>();
			// The prefix lets the fixture's cleanup find this row.
			item.AccessName = m_Db.Prefix + "Item";
			// Only the reference's key is set; that is enough for Add to link the item to the
			// group.
			item.AccessGroup.AccessGroupKey = group.AccessGroupKey;
			Assert.True(item.Add().IsSuccess);
			// On success, Add fills in the new AccessId, so a positive value shows the row was
			// written.
			Assert.True(item.AccessId > 0);

			// A fresh component loads by key; its reference loads when first read.
			IAccessItem read = new AccessItem();
			read.AccessId = item.AccessId;
			Assert.True(read.LoadByKey().IsSuccess);
			Assert.Equal(group.AccessGroupName, read.AccessGroup.AccessGroupName);

			// Update through the reference.
			read.AccessGroup.AccessGroupName = m_Db.Prefix + "Renamed";
			Assert.True(read.AccessGroup.Update().IsSuccess);
			// A fresh object is used so the renamed value is shown to come from the database, not
			// from memory.
			AccessGroup again = new AccessGroup();
			again.AccessGroupKey = group.AccessGroupKey;
			Assert.True(again.LoadByKey().IsSuccess);
			Assert.Equal(m_Db.Prefix + "Renamed", again.AccessGroupName);

			// Load without key finds the item by its ID properties (group and name).
			AccessItem byId = new AccessItem();
			byId.AccessName = item.AccessName;
			byId.AccessGroup.AccessGroupKey = group.AccessGroupKey;
			Assert.True(byId.Load().IsSuccess);
			Assert.Equal(item.AccessId, byId.AccessId);

			Assert.True(read.Delete().IsSuccess);
			Result gone = read.LoadByKey();
			// A missing row is not a failure: LoadByKey still succeeds and only flags NoDataFound.
			Assert.True(gone.IsSuccess && gone.IsNoDataFound);
		}

		[Fact]
		public void CopyKeepsTheKeySoACopiedReferencePointsAtTheSourceAndAnAddedCopyIsANewRow()
		{
			AccessGroup first = m_Db.Group("First", 0, true);
			AccessGroup second = m_Db.Group("Second", 0, true);
			AccessItem item = new AccessItem();
			item.AccessName = m_Db.Prefix + "Copied";
			item.AccessGroup.AccessGroupKey = first.AccessGroupKey;
			Assert.True(item.Add().IsSuccess);

			// copied without its key, then its reference copied from another group: it belongs there
			AccessItem moved = new AccessItem();
			// Passing false leaves the key out of the copy, so AccessId stays 0 and the later Add
			// inserts a new row.
			Assert.True(moved.CopyFrom(item, false).IsSuccess);
			Assert.Equal(0, moved.AccessId);
			// Copying the second group into the reference carries its key, so the moved item is
			// stored under the second group.
			Assert.True(moved.AccessGroup.CopyFrom(second).IsSuccess);
			Assert.True(moved.Add().IsSuccess);
			AccessItem read = new AccessItem();
			read.AccessId = moved.AccessId;
			Assert.True(read.LoadByKey().IsSuccess);
			Assert.Equal(second.AccessGroupKey, read.AccessGroup.AccessGroupKey);

			// copied with its key it names the source's row; added, it is a new row beside it
			AccessItem twin = new AccessItem();
			// This time the key is copied, yet Add at 384 still inserts a new row with a new
			// AccessId, and the source row keeps its name and group.
			Assert.True(twin.CopyFrom(item).IsSuccess);
			Assert.Equal(item.AccessId, twin.AccessId);
			twin.AccessName = m_Db.Prefix + "Twin";
			Assert.True(twin.Add().IsSuccess);
			Assert.NotEqual(item.AccessId, twin.AccessId);
			read.AccessId = item.AccessId;
			Assert.True(read.LoadByKey().IsSuccess);
			Assert.Equal(m_Db.Prefix + "Copied", read.AccessName);
			Assert.Equal(first.AccessGroupKey, read.AccessGroup.AccessGroupKey);
		}

		[Fact]
		public void NamedTransactionRollsBack()
		{
			// One provider holds both named transactions; each component joins them through
			// ProviderUser.
			CDBProvider provider = new CDBProvider();
			Assert.True(provider.BeginTransaction("Outer").IsSuccess);
			AccessGroup outer = NewGroupOn(provider, "Outer");
			Assert.True(provider.BeginTransaction("Inner").IsSuccess);
			AccessGroup inner = NewGroupOn(provider, "Inner");

			// Rolling back Inner removes only the inner row. The outer row is still visible on the
			// same provider.
			Assert.True(provider.Rollback("Inner").IsSuccess);
			Assert.True(Reload(inner, provider).IsNoDataFound);
			Assert.False(Reload(outer, provider).IsNoDataFound);

			Assert.True(provider.Rollback("Outer").IsSuccess);
			Assert.True(Reload(outer, provider).IsNoDataFound);
			// Outer was already rolled back, so committing it fails.
			Assert.False(provider.Commit("Outer").IsSuccess);
		}

		private AccessGroup NewGroupOn(CDBProvider provider, string name)
		{
			AccessGroup g = new AccessGroup();
			// With this user, Add runs on the given provider, inside its open transaction.
			g.UserInfo = new ProviderUser(provider);
			g.AccessGroupName = m_Db.Prefix + name;
			Assert.True(g.Add().IsSuccess);
			return g;
		}

		private static Result Reload(AccessGroup g, CDBProvider provider)
		{
			AccessGroup r = new AccessGroup();
			// The reload uses the same provider, so it sees rows that are not yet committed.
			r.UserInfo = new ProviderUser(provider);
			r.AccessGroupKey = g.AccessGroupKey;
			return r.LoadByKey();
		}

		[Fact]
		public void UserWithoutRightIsRefused()
		{
			AccessGroup folder = m_Db.Group("Rights", 0, true);
			AccessItem right = new AccessItem();
			right.AccessName = m_Db.Prefix + "Right";
			right.AccessGroup.AccessGroupKey = folder.AccessGroupKey;
			Assert.True(right.Add().IsSuccess);

			UserAccount granted = new UserAccount { UserName = m_Db.Prefix + "granted" };
			UserAccount other = new UserAccount { UserName = m_Db.Prefix + "other" };
			Assert.True(granted.Add().IsSuccess);
			Assert.True(other.Add().IsSuccess);
			UserRight grant = new UserRight();
			grant.User.UserKey = granted.UserKey;
			grant.AccessItem.AccessId = right.AccessId;
			// The grant links the user key to the access id.
			Assert.True(grant.Add().IsSuccess);

			Assert.True(ServerApplication.GetUser(granted.UserName).HasAccess(right.AccessId));
			Assert.False(ServerApplication.GetUser(other.UserName).HasAccess(right.AccessId));
			// Access can also be checked by path, here the group name followed by the item name.
			Assert.True(ServerApplication.GetUser(granted.UserName).HasAccess(new[] { folder.AccessGroupName, right.AccessName }));
			// An unknown user name gives null, not a user without rights.
			Assert.Null(ServerApplication.GetUser(m_Db.Prefix + "nobody"));
		}

		[Fact]
		public void ResultsCombineToTheMostSevere()
		{
			// Adding results keeps the most severe one. With NoDataFound added, r is still a
			// success but flagged, and a later Success does not clear the flag. The error with
			// code 7 wins, and another Success added afterwards leaves it in place.
			Result r = Result.Success;
			r += Result.NoDataFound;
			Assert.True(r.IsSuccess && r.IsNoDataFound);
			r += Result.Success;
			Assert.True(r.IsNoDataFound);
			r += new Result(7, ResultSeverity.Error, "broken");
			r += Result.Success;
			Assert.True(r.HasFailed);
			Assert.Equal(7, r.Code);
			Assert.Equal("broken", r.Exception.Message);
			// A result built with NoDataFoundCode and Information severity compares equal to
			// Result.NoDataFound.
			Assert.True(Result.NoDataFound == new Result(Result.NoDataFoundCode, ResultSeverity.Information, "x"));
		}

		/// <summary>A user whose provider is the one given (to run components inside its transaction).</summary>
		private sealed class ProviderUser : IAccessUser
		{
			private readonly CDBProvider m_Provider;
			public ProviderUser(CDBProvider provider) { m_Provider = provider; }
			/// <summary>
			/// A fixed user that holds no rights or licences and resolves no path; each transaction
			/// call goes to the one provider.
			/// </summary>
			public string UserName { get { return "test"; } }
			public int UserKey { get { return 0; } }
			public Welririx.Resources.IEmployee Employee { get { return null; } }
			public Welririx.Core.Prefs.UserPreferences Preferences { get { return null; } }
			public IAccessUser UserInfo { get { return this; } }
			public CDBProvider UsersDefaultProvider { get { return m_Provider; } }
			public CDBProvider GetProvider() { return m_Provider; }
			public bool HasAccess(int accessId) { return false; }
			public bool HasAccess(string[] path) { return false; }
			public bool HasLicense(string licenseName) { return false; }
			public int GetAccessId(string path, out Result result) { result = Result.NoDataFound; return 0; }
			public int GetGroupId(out Result result, string[] path) { result = Result.NoDataFound; return 0; }
			public Result BeginTransaction(string name) { return m_Provider.BeginTransaction(name); }
			/// <summary>
			/// The unnamed begin uses the transaction name "User".
			/// </summary>
			public Result BeginTransaction() { return m_Provider.BeginTransaction("User"); }
			public Result CommitTransaction(string name) { return m_Provider.Commit(name); }
			public Result CommitTransaction() { return m_Provider.Commit(); }
			public Result RollBackTransaction(string name) { return m_Provider.Rollback(name); }
			public Result RollBackTransaction() { return m_Provider.Rollback(); }
		}
	}
}
