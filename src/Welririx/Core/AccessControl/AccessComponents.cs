using System;
using System.Collections.Generic;
using Welririx.Core.Business;

namespace Welririx.Core.AccessControl
{
	#region Interfaces
	/// <summary>A folder of the access tree ("Work Management/Setup/..."), holding access items and child groups.</summary>
	public interface IAccessGroup : IComponent
	{
		/// <summary>The key.</summary>
		int AccessGroupKey { get; set; }
		/// <summary>The group's name (a part of the access path).</summary>
		string AccessGroupName { get; set; }
		/// <summary>The parent group.</summary>
		IAccessGroup AccessGroupParent { get; set; }
		/// <summary>The group whose children were copied under this one.</summary>
		int SourceGroupKey { get; set; }
		/// <summary>True when the group is shown in the access tree.</summary>
		bool Display { get; set; }
		/// <summary>Adds the group and gives its new key.</summary>
		Result addAccessGrp(out int newKey);
	}

	/// <summary>Access groups, filtered by parent.</summary>
	public interface IAccessGroupCollection : IComponentCollection
	{
		/// <summary>Filter: the parent group's key.</summary>
		int AccessGroupParent { get; set; }
		/// <summary>The group at a position.</summary>
		IAccessGroup this[int index] { get; }
		/// <summary>Copies the child groups (with their items, recursively) of one group under another.</summary>
		Result CopyGroups(int sourceGroupKey, int targetGroupKey, out int groupsCopied);
	}

	/// <summary>A securable item (a right): its id is what HasAccess/HasRight checks.</summary>
	public interface IAccessItem : IComponent
	{
		/// <summary>The id (key) of the right.</summary>
		int AccessId { get; set; }
		/// <summary>The item's name (the last part of its access path).</summary>
		string AccessName { get; set; }
		/// <summary>The group holding the item.</summary>
		IAccessGroup AccessGroup { get; set; }
	}

	/// <summary>A user account (table ACCESSUSER).</summary>
	public interface IUserAccount : IComponent
	{
		/// <summary>The key.</summary>
		int UserKey { get; set; }
		/// <summary>The sign-in name.</summary>
		string UserName { get; set; }
		/// <summary>The employee ID of the user.</summary>
		string EmployeeID { get; set; }
	}

	/// <summary>A right (access item) granted to a user.</summary>
	public interface IUserRight : IComponent
	{
	}
	#endregion

	#region Components
	/// <summary>A folder of the access tree (table CORE_ACCESSCONTROL.ACCESSGROUP).</summary>
	[Serializable]
	public class AccessGroup : Component, IAccessGroup
	{
		/// <summary>The key.</summary>
		public int AccessGroupKey { get; set; }
		/// <summary>The name.</summary>
		[ID]
		public string AccessGroupName { get; set; }
		/// <summary>The parent group (column PARENTKEY).</summary>
		[ID]
		[Column("PARENTKEY")]
		public IAccessGroup AccessGroupParent
		{
			get { return GetReference<IAccessGroup>("AccessGroupParent"); }
			set { SetReference("AccessGroupParent", value); }
		}
		/// <summary>The group copied from.</summary>
		public int SourceGroupKey { get; set; }
		/// <summary>Shown in the access tree.</summary>
		public bool Display { get; set; }

		/// <summary>
		/// Adds the group and gives its new key; a displayed group also gets the access item of its
		/// own name (".../Name/Name", the item a rename of the group renames with it).
		/// </summary>
		public Result addAccessGrp(out int newKey)
		{
			AccessGroupKey = 0;
			Result r = Add();
			newKey = AccessGroupKey;
			if (r.IsSuccess && Display)
			{
				AccessItem item = new AccessItem();
				item.UserInfo = UserInfo;
				item.AccessName = AccessGroupName;
				item.AccessGroup.AccessGroupKey = newKey;
				r += item.Add();
			}
			return r;
		}
	}

	/// <summary>Access groups, filtered by parent key.</summary>
	[Serializable]
	public class AccessGroupCollection : ComponentCollection<IAccessGroup>, IAccessGroupCollection
	{
		/// <summary>Filter: the parent group's key.</summary>
		public int AccessGroupParent { get; set; }

		/// <summary>Copies the child groups of a group (with their access items and children) under another group.</summary>
		public Result CopyGroups(int sourceGroupKey, int targetGroupKey, out int groupsCopied)
		{
			groupsCopied = 0;
			AccessGroupCollection children = new AccessGroupCollection();
			children.UserInfo = UserInfo;
			children.AccessGroupParent = sourceGroupKey;
			Result r = children.Load();
			if (r.HasFailed || r.IsNoDataFound) return r.HasFailed ? r : Result.Success;
			foreach (IAccessGroup child in children)
			{
				AccessGroup copy = new AccessGroup();
				copy.UserInfo = UserInfo;
				copy.AccessGroupName = child.AccessGroupName;
				copy.Display = child.Display;
				copy.SourceGroupKey = child.AccessGroupKey;
				copy.AccessGroupParent.AccessGroupKey = targetGroupKey;
				r += copy.Add();
				if (r.HasFailed) return r;
				groupsCopied++;

				AccessItemCollection items = new AccessItemCollection();
				items.UserInfo = UserInfo;
				items.AccessGroup = child.AccessGroupKey;
				Result ri = items.Load();
				if (ri.HasFailed) return ri;
				foreach (IAccessItem item in items)
				{
					AccessItem itemCopy = new AccessItem();
					itemCopy.UserInfo = UserInfo;
					itemCopy.AccessName = item.AccessName;
					itemCopy.AccessGroup.AccessGroupKey = copy.AccessGroupKey;
					r += itemCopy.Add();
					if (r.HasFailed) return r;
				}
				int below;
				r += CopyGroups(child.AccessGroupKey, copy.AccessGroupKey, out below);
				if (r.HasFailed) return r;
				groupsCopied += below;
			}
			return r.IsNoDataFound ? Result.Success : r;
		}
	}

	/// <summary>A right (table CORE_ACCESSCONTROL.ACCESSITEM); Load without a key finds it by group and name.</summary>
	[Serializable]
	public class AccessItem : Component, IAccessItem
	{
		/// <summary>The id of the right.</summary>
		[Key]
		public int AccessId { get; set; }
		/// <summary>The name.</summary>
		[ID]
		public string AccessName { get; set; }
		/// <summary>The group (column ACCESSGROUPKEY).</summary>
		[ID]
		public IAccessGroup AccessGroup
		{
			get { return GetReference<IAccessGroup>("AccessGroup"); }
			set { SetReference("AccessGroup", value); }
		}
	}

	/// <summary>Access items, filtered by group key.</summary>
	[Serializable]
	public class AccessItemCollection : ComponentCollection<IAccessItem>
	{
		/// <summary>Filter: the group's key.</summary>
		public int AccessGroup { get; set; }
	}

	/// <summary>A user account (table CORE_ACCESSCONTROL.ACCESSUSER).</summary>
	[Serializable]
	[Table("ACCESSUSER")]
	public class UserAccount : Component, IUserAccount
	{
		/// <summary>The key.</summary>
		[Key]
		public int UserKey { get; set; }
		/// <summary>The sign-in name.</summary>
		[ID]
		public string UserName { get; set; }
		/// <summary>The employee ID.</summary>
		public string EmployeeID { get; set; }
		/// <summary>The full name.</summary>
		public string FullName { get; set; }
	}

	/// <summary>A right granted to a user (table CORE_ACCESSCONTROL.USERRIGHT).</summary>
	[Serializable]
	public class UserRight : Component, IUserRight
	{
		/// <summary>The key.</summary>
		public int UserRightKey { get; set; }
		/// <summary>The user (column USERKEY).</summary>
		[Column("USERKEY")]
		public IUserAccount User
		{
			get { return GetReference<IUserAccount>("User"); }
			set { SetReference("User", value); }
		}
		/// <summary>The right (column ACCESSID).</summary>
		[Column("ACCESSID")]
		public IAccessItem AccessItem
		{
			get { return GetReference<IAccessItem>("AccessItem"); }
			set { SetReference("AccessItem", value); }
		}
	}
	#endregion
}
