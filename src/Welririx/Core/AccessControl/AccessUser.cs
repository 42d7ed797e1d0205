using System;
using System.Collections.Generic;
using System.Data;
using Npgsql;
using Welririx.Core.Business;
using Welririx.Core.Data;
using Welririx.Core.Prefs;

namespace Welririx.Core.AccessControl
{
	/// <summary>
	/// A signed-in user read from CORE_ACCESSCONTROL.ACCESSUSER; his rights are the access
	/// items granted to him in CORE_ACCESSCONTROL.USERRIGHT (read once per user object, again
	/// after a Load). The user is also a read-only component over his account row (callers cast
	/// the current user to IReadOnlyComponent); the account's table belongs to UserAccount.
	/// </summary>
	[Serializable]
	[NotPersistent]
	public class AccessUser : IAccessUser, IReadOnlyComponent
	{
		private int m_UserKey;
		private string m_UserName;
		private string m_EmployeeID;
		private bool m_AutoLoad = true;
		private bool m_ProcessCollectionsRecursively;
		private HashSet<int> m_Rights;
		[NonSerialized] private Welririx.Resources.IEmployee m_Employee;
		private UserPreferences m_Preferences;

		/// <summary>A user from his account row.</summary>
		public AccessUser(IUserAccount account)
		{
			Take(account);
		}

		private void Take(IUserAccount account)
		{
			m_UserKey = account.UserKey;
			m_UserName = account.UserName;
			m_EmployeeID = account.EmployeeID;
			m_Rights = null;
			m_Employee = null;
		}

		/// <summary>
		/// Reads the user with that sign-in name; null (and the reason logged) when there is no
		/// such user.
		/// </summary>
		public static AccessUser Load(string userName)
		{
			UserAccount account = new UserAccount();
			account.UserName = userName;
			Result r = account.LoadByID();
			if (r.HasFailed || r.IsNoDataFound)
			{
				new Result("AccessUser", 7001, ResultSeverity.Error, "No user " + userName + " (" + r.Description + ")");
				return null;
			}
			return new AccessUser(account);
		}

		/// <summary>The sign-in name.</summary>
		public string UserName { get { return m_UserName; } }
		/// <summary>The key.</summary>
		public int UserKey { get { return m_UserKey; } }
		/// <summary>Himself.</summary>
		public IAccessUser UserInfo { get { return this; } }
		/// <summary>The session's provider.</summary>
		public CDBProvider UsersDefaultProvider { get { return CDBProvider.Default; } }
		/// <summary>The session's provider.</summary>
		public CDBProvider GetProvider() { return CDBProvider.Default; }

		/// <summary>The employee with the account's employee ID (an empty employee when none).</summary>
		public Welririx.Resources.IEmployee Employee
		{
			get
			{
				if (m_Employee == null)
				{
					m_Employee = ServerApplication.NewComponent<Welririx.Resources.IEmployee>(this);
					if (m_Employee != null && !string.IsNullOrEmpty(m_EmployeeID))
					{
						m_Employee.EmployeeID = m_EmployeeID;
						m_Employee.LoadByID();
					}
				}
				return m_Employee;
			}
		}

		/// <summary>The user's preferences.</summary>
		public UserPreferences Preferences
		{
			get
			{
				if (m_Preferences == null)
					m_Preferences = new UserPreferences(m_UserName);
				return m_Preferences;
			}
		}

		#region Rights
		/// <summary>True when the access item (right) with that id is granted to the user.</summary>
		public bool HasAccess(int accessId)
		{
			if (m_Rights == null)
			{
				HashSet<int> rights = new HashSet<int>();
				DataTable dt = GetProvider().Select("SELECT \"accessid\" FROM \"core_accesscontrol\".\"userright\" WHERE \"userkey\" = @u",
					new[] { new NpgsqlParameter("u", m_UserKey) });
				foreach (DataRow row in dt.Rows)
					rights.Add(Converter.CastToInt(row[0]));
				m_Rights = rights;
			}
			return m_Rights.Contains(accessId);
		}

		/// <summary>True when the access item at the path (groups ..., item name) is granted to the user.</summary>
		public bool HasAccess(string[] path)
		{
			Result r;
			int id = GetAccessId(string.Join("/", path ?? new string[0]), out r);
			return id > 0 && HasAccess(id);
		}

		/// <summary>Asks the licence stand-in (which refuses every licence).</summary>
		public bool HasLicense(string licenseName)
		{
			return Welririx.Licensing.LicenseManager.IsLicensed(licenseName);
		}

		/// <summary>The id of the access item at "Group/Group/.../Item"; 0 and NoDataFound when none.</summary>
		public int GetAccessId(string path, out Result result)
		{
			string[] parts = (path ?? "").Split('/');
			if (parts.Length < 2)
			{
				result = Result.NoDataFound;
				return 0;
			}
			string[] groups = new string[parts.Length - 1];
			Array.Copy(parts, groups, groups.Length);
			int group = GetGroupId(out result, groups);
			if (group <= 0) return 0;
			try
			{
				object id = GetProvider().Scalar("SELECT \"accessid\" FROM \"core_accesscontrol\".\"accessitem\" WHERE \"accessgroupkey\" = @g AND \"accessname\" = @n",
					new[] { new NpgsqlParameter("g", group), new NpgsqlParameter("n", parts[parts.Length - 1]) });
				result = id == null ? Result.NoDataFound : Result.Success;
				return Converter.CastToInt(id);
			}
			catch (Exception ex)
			{
				result = new Result(this, 7002, ResultSeverity.Error, ex.Message, ex);
				return 0;
			}
		}

		/// <summary>The key of the group reached by the names from a root group (no parent); 0 and NoDataFound when none.</summary>
		public int GetGroupId(out Result result, string[] path)
		{
			int key = 0;
			result = Result.Success;
			try
			{
				foreach (string name in path)
				{
					object k = GetProvider().Scalar(
						"SELECT \"accessgroupkey\" FROM \"core_accesscontrol\".\"accessgroup\" WHERE \"accessgroupname\" = @n AND "
						+ (key == 0 ? "\"parentkey\" IS NULL" : "\"parentkey\" = @p") + " ORDER BY 1 LIMIT 1",
						new[] { new NpgsqlParameter("n", name), new NpgsqlParameter("p", key) });
					if (k == null)
					{
						result = Result.NoDataFound;
						return 0;
					}
					key = Converter.CastToInt(k);
				}
				return key;
			}
			catch (Exception ex)
			{
				result = new Result(this, 7003, ResultSeverity.Error, ex.Message, ex);
				return 0;
			}
		}
		#endregion

		#region Read-only component
		/// <summary>True: the user is made from his loaded account.</summary>
		public bool IsLoaded { get { return true; } }

		/// <summary>As for components (the user loads nothing by himself).</summary>
		public bool AutoLoad
		{
			get { return m_AutoLoad; }
			set { m_AutoLoad = value; }
		}

		/// <summary>As for components (the user has no child collections).</summary>
		public bool ProcessCollectionsRecursively
		{
			get { return m_ProcessCollectionsRecursively; }
			set { m_ProcessCollectionsRecursively = value; }
		}

		/// <summary>The user's key; setting it names the account <see cref="LoadByKey"/> reads.</summary>
		public object PrimaryKey
		{
			get { return m_UserKey; }
			set { m_UserKey = Converter.CastToInt(value); }
		}

		/// <summary>A user works for himself: setting another user is refused.</summary>
		IAccessUser IReadOnlyComponent.UserInfo
		{
			get { return this; }
			set
			{
				if (value != null && !ReferenceEquals(value, this))
					throw new InvalidOperationException("The user " + m_UserName + " works for himself");
			}
		}

		/// <summary>Reads the account again by sign-in name (rights are read again when next asked).</summary>
		public Result Load() { return LoadByID(); }

		/// <summary>Reads the account with the user's key.</summary>
		public Result LoadByKey()
		{
			UserAccount account = new UserAccount();
			account.UserKey = m_UserKey;
			return Read(account, account.LoadByKey());
		}

		/// <summary>Reads the account with the user's sign-in name.</summary>
		public Result LoadByID()
		{
			UserAccount account = new UserAccount();
			account.UserName = m_UserName;
			return Read(account, account.LoadByID());
		}

		/// <summary>Reads the first account matching the where-ops.</summary>
		public Result Load(DBOperativeCollection where)
		{
			UserAccount account = new UserAccount();
			return Read(account, account.Load(where));
		}

		/// <summary>As <see cref="Load(DBOperativeCollection)"/>.</summary>
		public Result Load(DBOperativeCollection select, DBOperativeCollection where) { return Load(where); }

		private Result Read(UserAccount account, Result r)
		{
			if (r.IsSuccess && !r.IsNoDataFound)
				Take(account);
			return r;
		}

		/// <summary>A public property of the user by name (null when none).</summary>
		public object GetProperty(string propertyName)
		{
			System.Reflection.PropertyInfo p = GetType().GetProperty(propertyName ?? "", System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.IgnoreCase);
			return p == null || p.GetIndexParameters().Length > 0 ? null : p.GetValue(this, null);
		}
		#endregion

		#region Transactions
		/// <summary>Begins a named transaction.</summary>
		public Result BeginTransaction(string name) { return GetProvider().BeginTransaction(name); }
		/// <summary>Begins an unnamed transaction.</summary>
		public Result BeginTransaction() { return GetProvider().BeginTransaction("User"); }
		/// <summary>Commits the named transaction.</summary>
		public Result CommitTransaction(string name) { return GetProvider().Commit(name); }
		/// <summary>Commits the innermost transaction.</summary>
		public Result CommitTransaction() { return GetProvider().Commit(); }
		/// <summary>Rolls the named transaction back.</summary>
		public Result RollBackTransaction(string name) { return GetProvider().Rollback(name); }
		/// <summary>Rolls the innermost transaction back.</summary>
		public Result RollBackTransaction() { return GetProvider().Rollback(); }
		#endregion
	}
}
