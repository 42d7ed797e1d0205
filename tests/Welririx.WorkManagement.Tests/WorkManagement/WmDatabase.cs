using System;
using System.Collections.Generic;
using Welririx.Core;
using Welririx.Core.Business;
using Welririx.Core.Data;
using Welririx.Core.Data.Mapping;
using Xunit;

namespace Welririx.WorkManagement.Tests.WorkManagement
{
	/// <summary>
	/// Prepares the database through the core's schema step and deletes, at the end, every
	/// Work Management row the tests added (they register it with <see cref="Track"/>).
	/// </summary>
	public sealed class WmDatabase : IDisposable
	{
		private readonly List<IComponent> m_Added = new List<IComponent>();

		public WmDatabase()
		{
			Result r = DatabaseSchema.EnsureCreated();
			Assert.True(r.IsSuccess, r.Description);
			Prefix = "T" + Guid.NewGuid().ToString("N").Substring(0, 8) + "_";
		}

		/// <summary>Start of every name the tests give their rows.</summary>
		public string Prefix { get; private set; }

		/// <summary>Adds a component (asserting success) and remembers it for deletion.</summary>
		public T Add<T>(T component) where T : IComponent
		{
			Result r = component.Add();
			Assert.True(r.IsSuccess, r.Description);
			Track(component);
			return component;
		}

		/// <summary>Remembers a component added elsewhere for deletion.</summary>
		public void Track(IComponent component)
		{
			m_Added.Add(component);
		}

		/// <summary>Asserts success, showing the result's description when it failed.</summary>
		public static void Ok(Result r)
		{
			Assert.True(r.IsSuccess, r.Description + (r.Exception != null ? " " + r.Exception : ""));
		}

		/// <summary>A saved work order assigned to <paramref name="employeeId"/> (empty: nobody).</summary>
		public WorkOrder WorkOrder(string employeeId)
		{
			WorkOrder wo = new WorkOrder();
			wo.Comments = Prefix;
			wo.AssignedTo.EmployeeID = employeeId ?? "";
			wo.IsAssigned = !string.IsNullOrEmpty(employeeId);
			return Add(wo);
		}

		/// <summary>The key of the access group of that name under the parent (0: a root group), made when missing.</summary>
		public int Group(string name, int parentKey)
		{
			Welririx.Core.AccessControl.AccessGroupCollection found = new Welririx.Core.AccessControl.AccessGroupCollection();
			Ok(parentKey > 0
				? found.Load<Welririx.Core.AccessControl.IAccessGroup>(g => g.AccessGroupName == name && g.AccessGroupParent.AccessGroupKey == parentKey)
				: found.Load<Welririx.Core.AccessControl.IAccessGroup>(g => g.AccessGroupName == name && g.AccessGroupParent.AccessGroupKey == 0));
			if (found.Count > 0) return found[0].AccessGroupKey;
			Welririx.Core.AccessControl.AccessGroup group = new Welririx.Core.AccessControl.AccessGroup { AccessGroupName = name };
			if (parentKey > 0) group.AccessGroupParent.AccessGroupKey = parentKey;
			Add(group);
			return group.AccessGroupKey;
		}

		/// <summary>A saved activity definition with a prefixed code.</summary>
		public ActivityDefinition Activity(string code)
		{
			ActivityDefinition a = new ActivityDefinition();
			a.ActivityCode = Prefix + code;
			a.Description = code;
			return Add(a);
		}

		/// <summary>An approval type with one level per amount, saved.</summary>
		public WOApprovalType ApprovalType(string name, params decimal[] amounts)
		{
			WOApprovalType t = new WOApprovalType();
			t.Name = Prefix + name;
			Ok(t.AddWOApprovalType());
			Track(t);
			int n = 0;
			foreach (decimal a in amounts)
			{
				WOApprovalLevel l = new WOApprovalLevel();
				l.ApprovalType = t;
				l.Name = "L" + (++n);
				l.Amount = a;
				Ok(l.AddWOApprovalLevel());
				Track(l);
			}
			return t;
		}

		public void Dispose()
		{
			for (int i = m_Added.Count - 1; i >= 0; i--)
				m_Added[i].Delete();
		}
	}
}
