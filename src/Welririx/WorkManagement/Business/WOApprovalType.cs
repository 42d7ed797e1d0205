using System;
using System.Collections.Generic;
using Welririx.Core;
using Welririx.Core.Business;

namespace Welririx.WorkManagement
{
	/// <summary>
	/// A work order approval type: a named set of approval levels that activity definitions and
	/// milestones name. Table WORKMANAGEMENT.WOAPPROVALTYPE; the name identifies it (LoadByID).
	/// </summary>
	[Serializable]
	public class WOApprovalType : WorkManagementComponent, IWOApprovalType
	{
		#region Properties
		/// <summary>The key.</summary>
		[Key]
		public int WOApprovalTypeKey { get; set; }

		/// <summary>The name, unique among the approval types.</summary>
		[ID]
		public string Name { get; set; }

		/// <summary>The date from which the type is no longer offered (empty: never).</summary>
		public DateTime ExpireDate { get; set; }

		/// <summary>The levels of this type, loaded when first read.</summary>
		[NotMapped]
		public IWOApprovalLevelCollection WOApprovalLevels
		{
			get { return GetCollection<IWOApprovalLevelCollection>("WOApprovalLevels", "ApprovalType"); }
		}
		#endregion

		#region Methods
		/// <summary>Loads the type with its key; its levels are read again (the viewer reloads the type to show levels saved apart).</summary>
		public override Result LoadByKey()
		{
			Result r = base.LoadByKey();
			if (r.HasFailed || r.IsNoDataFound) return r;
			Result lr = WOApprovalLevels.Load();
			return lr.HasFailed ? lr : r;
		}

		/// <summary>
		/// Adds the type: the name must be filled in and used by no other type. Levels put into
		/// <see cref="WOApprovalLevels"/> before the add are added with it.
		/// </summary>
		public Result AddWOApprovalType()
		{
			Result r = CheckName();
			if (r.HasFailed) return r;
			List<IWOApprovalLevel> pending = new List<IWOApprovalLevel>();
			foreach (IWOApprovalLevel level in WOApprovalLevels)
				pending.Add(level);
			r = Add();
			if (r.HasFailed) return r;
			foreach (IWOApprovalLevel level in pending)
			{
				level.ApprovalType = this;
				r += level.IsLoaded ? level.UpdateWOApprovalLevel() : level.AddWOApprovalLevel();
				if (r.HasFailed) return r;
			}
			if (pending.Count > 0)
			{
				Result lr = WOApprovalLevels.Load();
				if (lr.HasFailed) return lr;
			}
			return r;
		}

		/// <summary>Saves the type: the name must be filled in and used by no other type.</summary>
		public Result UpdateWOApprovalType()
		{
			Result r = CheckName();
			if (r.HasFailed) return r;
			return Update();
		}

		/// <summary>Error when the name is empty or another type already has it (case ignored).</summary>
		private Result CheckName()
		{
			if (Name == null || Name.Trim().Length == 0)
				return new Result(this, 6001, ResultSeverity.UserError, "The approval type needs a name");
			Name = Name.Trim();
			WOApprovalTypeCollection all = new WOApprovalTypeCollection();
			all.UserInfo = UserInfo;
			Result r = all.Load();
			if (r.HasFailed) return r;
			foreach (IWOApprovalType t in all)
			{
				if (t.WOApprovalTypeKey != WOApprovalTypeKey && string.Equals((t.Name ?? "").Trim(), Name, StringComparison.OrdinalIgnoreCase))
					return new Result(this, 6002, ResultSeverity.UserError, "An approval type named '" + Name + "' already exists");
			}
			return Result.Success;
		}
		#endregion
	}

	/// <summary>The approval types (all, in key order).</summary>
	[Serializable]
	public class WOApprovalTypeCollection : ComponentCollection<IWOApprovalType>
	{
	}
}
