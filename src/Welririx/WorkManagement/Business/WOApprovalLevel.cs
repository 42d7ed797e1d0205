using System;
using Welririx.Core;
using Welririx.Core.AccessControl;
using Welririx.Core.Business;

namespace Welririx.WorkManagement
{
	/// <summary>
	/// One level of an approval type: a name, a description and the amount up to which a
	/// reviewer of this level approves. Table WORKMANAGEMENT.WOAPPROVALLEVEL.
	/// </summary>
	[Serializable]
	public class WOApprovalLevel : WorkManagementComponent, IWOApprovalLevel
	{
		#region Constants
		/// <summary>The access path under which each type has its group of level access items.</summary>
		public const string AccessPathRoot = "Work Management/Setup/Work Order Approval Types/Approval Types/";
		#endregion

		#region Properties
		/// <summary>The key.</summary>
		[Key]
		public int WOApprovalLevelKey { get; set; }

		/// <summary>The approval type the level belongs to (column APPROVALTYPEKEY).</summary>
		[ID]
		public IWOApprovalType ApprovalType
		{
			get { return GetReference<IWOApprovalType>("ApprovalType"); }
			set { SetReference("ApprovalType", value); }
		}

		/// <summary>The level name, unique within its type.</summary>
		[ID]
		public string Name { get; set; }

		/// <summary>The description.</summary>
		public string Description { get; set; }

		/// <summary>The amount up to which this level approves.</summary>
		public decimal Amount { get; set; }
		#endregion

		#region Methods
		/// <summary>Adds the level: it needs a name and a type, and the name must be new within the type.</summary>
		public Result AddWOApprovalLevel()
		{
			Result r = Check();
			if (r.HasFailed) return r;
			return Add();
		}

		/// <summary>Saves the level: it needs a name and a type, and no other level of the type may have the name.</summary>
		public Result UpdateWOApprovalLevel()
		{
			Result r = Check();
			if (r.HasFailed) return r;
			return Update();
		}

		private Result Check()
		{
			if (Name == null || Name.Trim().Length == 0)
				return new Result(this, 6011, ResultSeverity.UserError, "The approval level needs a name");
			int typeKey = ApprovalType.WOApprovalTypeKey;
			if (typeKey <= 0)
				return new Result(this, 6015, ResultSeverity.UserError, "The approval level needs an approval type");
			// A type given by key only is read, so that its name (the access path of the level) is known.
			if (!ApprovalType.IsLoaded && ApprovalType.LoadByKey().IsNoDataFound)
				return new Result(this, 6014, ResultSeverity.UserError, "Approval type " + typeKey + " does not exist");
			WOApprovalLevelCollection levels = new WOApprovalLevelCollection();
			levels.UserInfo = UserInfo;
			levels.ApprovalType = typeKey;
			Result r = levels.Load();
			if (r.HasFailed) return r;
			foreach (IWOApprovalLevel l in levels)
			{
				if (l.WOApprovalLevelKey != WOApprovalLevelKey && string.Equals((l.Name ?? "").Trim(), Name.Trim(), StringComparison.OrdinalIgnoreCase))
					return new Result(this, 6013, ResultSeverity.UserError, "Approval level '" + Name + "' already exists for this type");
			}
			return Result.Success;
		}

		/// <summary>
		/// True when the user of the component holds the access item of this level
		/// (Work Management/Setup/Work Order Approval Types/Approval Types/&lt;type&gt;/Approval Levels/&lt;level&gt;).
		/// </summary>
		public bool CheckApprovalLevelPermission()
		{
			IAccessUser user = UserInfo;
			if (user == null) return false;
			if (!ApprovalType.IsLoaded && ApprovalType.WOApprovalTypeKey > 0) ApprovalType.LoadByKey();
			if (string.IsNullOrEmpty(Name) && WOApprovalLevelKey > 0) LoadByKey();
			Result r;
			int id = user.GetAccessId(AccessPathRoot + ApprovalType.Name + "/Approval Levels/" + Name, out r);
			return r.IsSuccess && id > 0 && user.HasAccess(id);
		}
		#endregion
	}

	/// <summary>The approval levels, filtered by type.</summary>
	[Serializable]
	public class WOApprovalLevelCollection : ComponentCollection<IWOApprovalLevel>, IWOApprovalLevelCollection
	{
		/// <summary>Filter: the key of the approval type (0: all types).</summary>
		public int ApprovalType { get; set; }
	}
}
