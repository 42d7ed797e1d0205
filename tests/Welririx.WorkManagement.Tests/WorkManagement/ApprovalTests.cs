/*
 * Checks work order approval types, their levels, the lists read from the approval log, and the
 * access right that lets a user review a level, all in the database prepared by the shared
 * WmDatabase fixture. Names carry the fixture's Prefix, so duplicate checks only meet rows of this
 * run. Every saved object is tracked so that the fixture deletes it, newest first, after the class
 * finishes. NewType and NewLog build local rows, and m_Db.ApprovalType and m_Db.Group build the
 * rest.
 */
using System;
using Welririx.Core;
using Welririx.Core.Business;
using Welririx.Core.AccessControl;
using Welririx.Core.Data.Paging;
using Xunit;

namespace Welririx.WorkManagement.Tests.WorkManagement
{
	/// <summary>Approval types, levels and the approval log.</summary>
	public class ApprovalTests : IClassFixture<WmDatabase>
	{
		private readonly WmDatabase m_Db;

		public ApprovalTests(WmDatabase db)
		{
			m_Db = db;
		}

		/// <summary>
		/// Returns an unsaved type with a prefixed name, so the caller decides whether to add it or
		/// look it up with LoadByID.
		/// </summary>
		private WOApprovalType NewType(string name)
		{
			WOApprovalType t = new WOApprovalType();
			t.Name = m_Db.Prefix + name;
			return t;
		}

		[Fact]
		public void ApprovalTypeNameMustBeNew()
		{
			WOApprovalType first = NewType("Roads");
			WmDatabase.Ok(first.AddWOApprovalType());
			m_Db.Track(first);

			// This name differs from the first only in case, and it is still refused.
			WOApprovalType same = NewType("ROADS");
			Result r = same.AddWOApprovalType();
			Assert.True(r.HasFailed);

			// Saving the type under its own name is allowed; LoadByID finds it by name.
			WmDatabase.Ok(first.UpdateWOApprovalType());
			WOApprovalType byName = NewType("Roads");
			WmDatabase.Ok(byName.LoadByID());
			Assert.Equal(first.WOApprovalTypeKey, byName.WOApprovalTypeKey);
		}

		[Fact]
		public void LevelsAreAddedWithTheirTypeAndNamesAreUniquePerType()
		{
			WOApprovalType type = NewType("Bridges");
			IWOApprovalLevel low = new WOApprovalLevel();
			low.Name = "Supervisor";
			low.Amount = 1000m;
			// The level goes into the type's list before the type is saved. AddWOApprovalType then
			// saves it and fills in its type key.
			type.WOApprovalLevels.Add(low);
			WmDatabase.Ok(type.AddWOApprovalType());
			m_Db.Track(type);
			m_Db.Track(low);
			Assert.Single(type.WOApprovalLevels);
			Assert.Equal(type.WOApprovalTypeKey, low.ApprovalType.WOApprovalTypeKey);

			WOApprovalLevel dup = new WOApprovalLevel();
			// Setting only the type key is enough for the per-type name check to meet
			// "Supervisor".
			dup.ApprovalType.WOApprovalTypeKey = type.WOApprovalTypeKey;
			dup.Name = "supervisor";
			Assert.True(dup.AddWOApprovalLevel().HasFailed);
		}

		[Fact]
		public void PendingAndReviewedListsFollowAssigneeAndAcknowledgement()
		{
			string emp = m_Db.Prefix + "EMP";
			WorkOrder mine = m_Db.WorkOrder(emp);
			// An empty employee ID gives an unassigned work order, which the assignee filter must
			// leave out.
			WorkOrder nobodys = m_Db.WorkOrder("");
			WOApprovalType type = NewType("Lists");
			WmDatabase.Ok(type.AddWOApprovalType());
			m_Db.Track(type);
			WOApprovalLevel level = new WOApprovalLevel();
			level.ApprovalType = type;
			level.Name = "L1";
			WmDatabase.Ok(level.AddWOApprovalLevel());
			m_Db.Track(level);
			WOApprovalLog a = NewLog(mine, level);
			NewLog(nobodys, level);

			DataTablePager dp;
			// With false, only the log of emp's work order is listed. With true, the list is wider
			// and may include rows from other tests, hence the at-least check.
			WmDatabase.Ok(new WOApprovalLog().LoadPendingApprovalsDataTable(emp, false, out dp));
			Assert.Equal(1, dp.Rows.Count);
			// Columns are named by their property path from the log.
			Assert.Equal(mine.WorkOrderNumber, Converter.CastToInt(dp.Rows[0]["WOApprovalLog.WorkOrder.WorkOrderNumber"]));
			WmDatabase.Ok(new WOApprovalLog().LoadPendingApprovalsDataTable(emp, true, out dp));
			Assert.True(dp.Rows.Count >= 2);
			// The review list is selected by the level key as a string, and it holds both logs of
			// this level.
			WmDatabase.Ok(new WOApprovalLog().LoadApprovalsForReviewDataTable(level.WOApprovalLevelKey.ToString(), out dp));
			Assert.Equal(2, dp.Rows.Count);

			// Rejecting the log moves it to its assignee's reviewed list. Acknowledging it
			// afterwards removes it, leaving no data.
			a.Status = WOApprovalStatus.Rejected;
			a.ReviewDate = DateTime.Now;
			a.ReviewedBy.EmployeeID = "BOSS";
			WmDatabase.Ok(a.UpdateWOApprovalLog());
			WmDatabase.Ok(new WOApprovalLog().LoadReviewedApprovalsDataTable(emp, false, out dp));
			Assert.Equal(1, dp.Rows.Count);
			Assert.Equal("Rejected", dp.Rows[0]["WOApprovalLog.Status"]);

			a.Acknowledged = true;
			WmDatabase.Ok(a.UpdateWOApprovalLog());
			Assert.True(new WOApprovalLog().LoadReviewedApprovalsDataTable(emp, false, out dp).IsNoDataFound);
		}

		[Fact]
		public void OnlyHoldersOfTheLevelsRightMayReview()
		{
			// The fixture names the single level L1, with amount 100.
			WOApprovalType type = m_Db.ApprovalType("Rights", 100m);
			WOApprovalLevelCollection levels = new WOApprovalLevelCollection { ApprovalType = type.WOApprovalTypeKey };
			WmDatabase.Ok(levels.Load());
			IWOApprovalLevel level = levels[0];

			// Work Management/Setup/Work Order Approval Types/Approval Types/<type>/Approval Levels/<level>
			int parent = 0;
			// m_Db.Group finds or creates each group under the previous key, starting from 0 for a
			// root, so the loop ends holding the key of the Approval Levels group.
			foreach (string name in new[] { "Work Management", "Setup", "Work Order Approval Types", "Approval Types", type.Name, "Approval Levels" })
				parent = m_Db.Group(name, parent);
			// The access item takes the level's name, which is the right that
			// CheckApprovalLevelPermission looks for.
			AccessItem item = new AccessItem { AccessName = level.Name };
			item.AccessGroup.AccessGroupKey = parent;
			m_Db.Add(item);
			UserAccount holder = m_Db.Add(new UserAccount { UserName = m_Db.Prefix + "holder" });
			UserAccount other = m_Db.Add(new UserAccount { UserName = m_Db.Prefix + "other" });
			UserRight right = new UserRight { User = holder, AccessItem = item };
			m_Db.Add(right);

			// Only the user who holds the right passes. Another user fails, and so does a level
			// with no user set.
			level.UserInfo = new AccessUser(holder);
			Assert.True(level.CheckApprovalLevelPermission());
			level.UserInfo = new AccessUser(other);
			Assert.False(level.CheckApprovalLevelPermission());
			level.UserInfo = null;
			Assert.False(level.CheckApprovalLevelPermission());
		}

		/// <summary>
		/// Saves and tracks a log linking the work order to the level.
		/// </summary>
		private WOApprovalLog NewLog(IWorkOrder wo, IWOApprovalLevel level)
		{
			WOApprovalLog log = new WOApprovalLog();
			log.WorkOrder = wo;
			log.ApprovalLevel = level;
			WmDatabase.Ok(log.AddWOApprovalLog());
			m_Db.Track(log);
			return log;
		}
	}
}
