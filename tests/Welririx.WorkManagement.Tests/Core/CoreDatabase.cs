using System;
using System.Collections.Generic;
using Welririx.Core;
using Welririx.Core.AccessControl;
using Welririx.Core.Data;
using Welririx.Core.Data.Mapping;
using Xunit;

namespace Welririx.WorkManagement.Tests.Core
{
	/// <summary>
	/// Prepares the database through the core's schema step and removes the access groups,
	/// items, users and rights the tests made (their names start with a run prefix).
	/// </summary>
	public sealed class CoreDatabase : IDisposable
	{
		public const string Module = "Core.AccessControl";

		public CoreDatabase()
		{
			Result r = DatabaseSchema.EnsureCreated();
			Assert.True(r.IsSuccess, r.Description);
			Prefix = "T" + Guid.NewGuid().ToString("N").Substring(0, 8) + "_";
		}

		/// <summary>Start of every name the tests give their rows.</summary>
		public string Prefix { get; private set; }

		/// <summary>Adds an access group (under a parent when given).</summary>
		public AccessGroup Group(string name, int parentKey, bool display)
		{
			AccessGroup g = new AccessGroup();
			g.AccessGroupName = Prefix + name;
			g.Display = display;
			if (parentKey > 0) g.AccessGroupParent.AccessGroupKey = parentKey;
			Result r = g.Add();
			Assert.True(r.IsSuccess, r.Description);
			return g;
		}

		public void Dispose()
		{
			DBParameterCollection p = new DBParameterCollection();
			p.Add("@p", Prefix + "%");
			CDBProvider db = new CDBProvider();
			DataServices.ExecSQLNonSelect(db, "DELETE FROM core_accesscontrol.userright WHERE userkey IN (SELECT userkey FROM core_accesscontrol.accessuser WHERE username LIKE @p)", p);
			DataServices.ExecSQLNonSelect(db, "DELETE FROM core_accesscontrol.userright WHERE accessid IN (SELECT accessid FROM core_accesscontrol.accessitem WHERE accessname LIKE @p)", p);
			DataServices.ExecSQLNonSelect(db, "DELETE FROM core_accesscontrol.accessuser WHERE username LIKE @p", p);
			DataServices.ExecSQLNonSelect(db, "DELETE FROM core_accesscontrol.accessitem WHERE accessname LIKE @p", p);
			DataServices.ExecSQLNonSelect(db, "DELETE FROM core_accesscontrol.accessgroup WHERE accessgroupname LIKE @p", p);
		}
	}
}
