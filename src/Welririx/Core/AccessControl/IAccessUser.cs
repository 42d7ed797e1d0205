using System;
using Welririx.Core.Data;

namespace Welririx.Core.AccessControl
{
	/// <summary>
	/// The signed-in user: his database provider, his rights (access items granted to his
	/// access groups, read from the database) and his licences (the licence stand-in).
	/// </summary>
	public interface IAccessUser
	{
		/// <summary>The user's sign-in name.</summary>
		string UserName { get; }

		/// <summary>The employee the user is (loaded by the account's employee ID when first read).</summary>
		Welririx.Resources.IEmployee Employee { get; }

		/// <summary>The user's preferences.</summary>
		Welririx.Core.Prefs.UserPreferences Preferences { get; }

		/// <summary>The user himself (callers read UserInfo.UsersDefaultProvider).</summary>
		IAccessUser UserInfo { get; }

		/// <summary>The user's database provider.</summary>
		CDBProvider UsersDefaultProvider { get; }

		/// <summary>The user's database provider.</summary>
		CDBProvider GetProvider();

		/// <summary>True when one of the user's access groups is granted the access item (right) with that id.</summary>
		bool HasAccess(int accessId);

		/// <summary>True when the access item at the path (groups ..., item name) is granted to the user.</summary>
		bool HasAccess(string[] path);

		/// <summary>True when the licence stand-in grants the named licence (it never does).</summary>
		bool HasLicense(string licenseName);

		/// <summary>The id of the access item at a path ("Work Management/Setup/.../Item"), 0 (and NoDataFound) when none.</summary>
		int GetAccessId(string path, out Result result);

		/// <summary>The key of the access group at a path (one name a part), 0 (and NoDataFound) when none.</summary>
		int GetGroupId(out Result result, string[] path);

		/// <summary>Begins a named transaction on the user's provider.</summary>
		Result BeginTransaction(string name);

		/// <summary>Begins an unnamed transaction on the user's provider.</summary>
		Result BeginTransaction();

		/// <summary>Commits the named transaction.</summary>
		Result CommitTransaction(string name);

		/// <summary>Commits the innermost transaction.</summary>
		Result CommitTransaction();

		/// <summary>Rolls the named transaction back.</summary>
		Result RollBackTransaction(string name);

		/// <summary>Rolls the innermost transaction back.</summary>
		Result RollBackTransaction();
	}
}
