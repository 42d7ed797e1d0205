using System;
using System.Collections.Generic;
using System.Data;
using Welririx.Core;
using Welririx.Core.Business;
using Welririx.Core.Data;

namespace Welririx.WorkManagement
{
	/// <summary>A standard work order (table WORKMANAGEMENT.STANDARDWORKORDER): a named set of work order values (details: property and value) and the activities it applies to; a new work order can be filled from it.</summary>
	[Serializable]
	public class StandardWorkOrder : WorkManagementComponent, IStandardWorkOrder
	{
		#region Properties
		/// <summary>The activities of the standard work order.</summary>
		[NotMapped] public IStandardWorkOrderActivityCollection Activities { get { return GetCollection<IStandardWorkOrderActivityCollection>("Activities", "StandardWorkOrder"); } }
		/// <summary>The description of the standard work order.</summary>
		public string Description { get; set; }
		/// <summary>The name of the standard work order.</summary>
		[ID] public string Name { get; set; }
		/// <summary>The standard work order details of the standard work order.</summary>
		[NotMapped] public IStandardWorkOrderDetailCollection StandardWorkOrderDetails { get { return GetCollection<IStandardWorkOrderDetailCollection>("StandardWorkOrderDetails", "StandardWorkOrder"); } }
		/// <summary>The standard work order key of the standard work order.</summary>
		[Key] public int StandardWorkOrderKey { get; set; }
		/// <summary>For linear assets: where the work the template describes starts (feet; 0: anywhere).</summary>
		public double LinearFromFeet { get; set; }
		/// <summary>For linear assets: where it ends (feet; 0: anywhere).</summary>
		public double LinearToFeet { get; set; }
		#endregion

		#region Methods

		/// <summary>The work order values a standard work order can preset: property path and value type.</summary>
		internal static readonly string[][] PresetProperties = new string[][]
		{
			new[] { "Priority.Code", "string" }, new[] { "Problem.Code", "string" }, new[] { "MaintenanceType.Code", "string" },
			new[] { "Responsibility.Code", "string" }, new[] { "Project.Code", "string" }, new[] { "AuthorizationSource.Code", "string" },
			new[] { "AssignedTo.EmployeeID", "string" }, new[] { "Budget.BudgetNumberKey", "int" }, new[] { "Comments", "string" },
			new[] { "Location", "string" }, new[] { "BuildingFloor", "string" }, new[] { "BuildingRoom", "string" },
			new[] { "PlannedQuantity", "int" }, new[] { "CausesOutage", "bool" }, new[] { "PotentialServiceRequest", "bool" }
		};

		/// <summary>
		/// Fills the details from a work order: one detail for each value the work order has among
		/// the values a standard work order can preset, and its activity as the first activity.
		/// </summary>
		public Result FillFrom(IWorkOrder workOrder)
		{
			if (workOrder == null) return new Result(this, 6301, ResultSeverity.Error, "No work order to fill from");
			StandardWorkOrderDetails.Clear();
			int n = 0;
			foreach (string[] p in PresetProperties)
			{
				object v = workOrder.GetProperty(p[0]);
				if (NullDefault.IsNullDefault(v)) continue;
				StandardWorkOrderDetail d = new StandardWorkOrderDetail();
				d.UserInfo = UserInfo;
				d.StandardWorkOrderDetailKey = ++n;
				d.PropertyName = p[0];
				d.PropertyValue = Converter.CastToString(v is bool ? ((bool)v ? "True" : "False") : v);
				d.TableMoniker = "Welririx.WorkManagement.WorkOrder";
				d.SQLType = p[1];
				StandardWorkOrderDetails.Add(d);
			}
			if (workOrder.Activity.ActivityDefinitionKey > 0)
			{
				Activities.Clear();
				StandardWorkOrderActivity a = new StandardWorkOrderActivity();
				a.UserInfo = UserInfo;
				a.Activity = workOrder.Activity;
				Activities.Add(a);
			}
			return Result.Success;
		}

		/// <summary>Error (naming the property) when a detail has no value.</summary>
		public Result CheckPropertiesContainAValue()
		{
			foreach (IStandardWorkOrderDetail d in StandardWorkOrderDetails)
				if (string.IsNullOrEmpty(d.PropertyValue))
					return new Result(this, 6302, ResultSeverity.UserError, "The value of " + d.PropertyName + " is missing");
			return Result.Success;
		}

		/// <summary>True when the property differs from the stored standard work order (always for a new one).</summary>
		public bool IsDataChanged(string propertyName)
		{
			if (StandardWorkOrderKey <= 0) return true;
			StandardWorkOrder stored = new StandardWorkOrder();
			stored.UserInfo = UserInfo;
			stored.AutoLoad = false;
			stored.StandardWorkOrderKey = StandardWorkOrderKey;
			if (stored.LoadByKey().IsNoDataFound) return true;
			return !Equals(Converter.CastToString(stored.GetProperty(propertyName)), Converter.CastToString(GetProperty(propertyName)));
		}

		/// <summary>True when an activity with the code exists and has not expired.</summary>
		public bool ValidActivity(string activityCode)
		{
			ActivityDefinition a = new ActivityDefinition();
			a.UserInfo = UserInfo;
			a.ActivityCode = activityCode;
			return a.Inquire().IsSuccess && a.IsLoaded && !a.IsExpired;
		}

		/// <summary>Adds the standard work order with its activities and details; the name must be new.</summary>
		public override Result Add()
		{
			Result r = CheckName();
			if (r.HasFailed) return r;
			List<object> acts = new List<object>(); foreach (object o in Activities) acts.Add(o);
			List<object> dets = new List<object>(); foreach (object o in StandardWorkOrderDetails) dets.Add(o);
			r = CheckParts(acts, dets);
			if (r.HasFailed) return r;
			r = base.Add();
			if (r.HasFailed) return r;
			return r + SaveParts(acts, dets);
		}

		/// <summary>Saves the standard work order with its activities and details; the name must stay unique.</summary>
		public override Result Update()
		{
			Result r = CheckName();
			if (r.HasFailed) return r;
			List<object> acts = new List<object>(); foreach (object o in Activities) acts.Add(o);
			List<object> dets = new List<object>(); foreach (object o in StandardWorkOrderDetails) dets.Add(o);
			r = CheckParts(acts, dets);
			if (r.HasFailed) return r;
			r = base.Update();
			if (r.HasFailed) return r;
			return r + SaveParts(acts, dets);
		}

		/// <summary>Deletes the standard work order with its activities and details.</summary>
		public override Result Delete()
		{
			Result r = Result.Success;
			foreach (IComponentCollection c in new IComponentCollection[] { Activities, StandardWorkOrderDetails })
			{
				c.Load();
				foreach (object o in c)
				{
					r += ((IComponent)o).Delete();
					if (r.HasFailed) return r;
				}
			}
			return r + base.Delete();
		}

		/// <summary>Stores the given activities and details under this key and removes the stored ones not among them.</summary>
		private Result SaveParts(List<object> acts, List<object> dets)
		{
			Result r = Result.Success;
			int key = StandardWorkOrderKey;
			StandardWorkOrderActivityCollection oldActs = NewCollection<StandardWorkOrderActivityCollection>();
			oldActs.StandardWorkOrder = key;
			oldActs.Load();
			foreach (IStandardWorkOrderActivity old in oldActs)
				if (!acts.Exists(o => ((IStandardWorkOrderActivity)o).StandardWorkOrderActivityKey == old.StandardWorkOrderActivityKey))
				{ r += old.Delete(); if (r.HasFailed) return r; }
			foreach (IStandardWorkOrderActivity a in acts)
			{
				a.StandardWorkOrder = this;
				r += a.Update();
				if (r.HasFailed) return r;
			}
			StandardWorkOrderDetailCollection oldDets = NewCollection<StandardWorkOrderDetailCollection>();
			oldDets.StandardWorkOrder = key;
			oldDets.Load();
			foreach (IStandardWorkOrderDetail old in oldDets) { r += old.Delete(); if (r.HasFailed) return r; }
			foreach (IStandardWorkOrderDetail d in dets)
			{
				r += d.ValidatePropertyValue();
				if (r.HasFailed) return r;
				d.StandardWorkOrder = this;
				d.StandardWorkOrderDetailKey = 0;
				r += d.Add();
				if (r.HasFailed) return r;
			}
			Activities.Load();
			StandardWorkOrderDetails.Load();
			return r;
		}

		/// <summary>Checks the activities (each one's activity found) and the details' values before anything is stored.</summary>
		private static Result CheckParts(List<object> acts, List<object> dets)
		{
			Result r = Result.Success;
			foreach (object a in acts)
			{
				StandardWorkOrderActivity act = a as StandardWorkOrderActivity;
				if (act != null) r += act.FindActivity();
				if (r.HasFailed) return r;
			}
			foreach (IStandardWorkOrderDetail d in dets)
			{
				r += d.ValidatePropertyValue();
				if (r.HasFailed) return r;
			}
			return r;
		}

		private Result CheckName()
		{
			if (string.IsNullOrEmpty(Name) || Name.Trim().Length == 0)
				return new Result(this, 6303, ResultSeverity.UserError, "The standard work order needs a name");
			string name = Name;
			int key = StandardWorkOrderKey;
			StandardWorkOrderCollection same = NewCollection<StandardWorkOrderCollection>();
			Result r = same.Load<IStandardWorkOrder>(s => s.Name == name && s.StandardWorkOrderKey != key);
			if (r.HasFailed) return r;
			if (same.Count > 0)
				return new Result(this, 6304, ResultSeverity.UserError, "A standard work order named '" + name + "' already exists");
			return Result.Success;
		}
		#endregion
	}

	/// <summary>The StandardWorkOrder items, filtered by the properties below.</summary>
	[Serializable]
	public class StandardWorkOrderCollection : ComponentCollection<IStandardWorkOrder>, IStandardWorkOrderCollection
	{
	}

	/// <summary>An activity a standard work order applies to (table WORKMANAGEMENT.STANDARDWORKORDERACTIVITY).</summary>
	[Serializable]
	public class StandardWorkOrderActivity : WorkManagementComponent, IStandardWorkOrderActivity
	{
		#region Properties
		/// <summary>The key.</summary>
		[Key] public int StandardWorkOrderActivityKey { get; set; }
		/// <summary>The standard work order.</summary>
		public IStandardWorkOrder StandardWorkOrder
		{
			get { return GetReference<IStandardWorkOrder>("StandardWorkOrder"); }
			set { SetReference("StandardWorkOrder", value); }
		}
		/// <summary>The activity.</summary>
		[Column("ACTKEY")]
		public IActivityDefinition Activity
		{
			get { return GetReference<IActivityDefinition>("Activity"); }
			set { SetReference("Activity", value); }
		}
		#endregion

		#region Methods

		/// <summary>Adds the row; an activity given by its code only (as the pages enter it) is looked up first.</summary>
		public override Result Add()
		{
			Result r = FindActivity();
			return r.HasFailed ? r : base.Add();
		}

		/// <summary>Saves the row; an activity given by its code only is looked up first.</summary>
		public override Result Update()
		{
			Result r = FindActivity();
			return r.HasFailed ? r : base.Update();
		}

		/// <summary>Loads the activity of the code when the activity has a code but no key; an error when there is none.</summary>
		internal Result FindActivity()
		{
			ActivityDefinition activity = Activity as ActivityDefinition;
			if (activity == null || activity.ActivityDefinitionKey != 0 || string.IsNullOrWhiteSpace(activity.ActivityCode))
				return Result.Success;
			activity.ActivityCode = activity.ActivityCode.Trim();
			Result r = activity.Inquire();
			if (r.HasFailed) return r;
			if (r.IsNoDataFound)
				return new Result(this, 6305, ResultSeverity.UserError, "There is no activity '" + activity.ActivityCode + "'");
			return Result.Success;
		}
		#endregion
	}

	/// <summary>The StandardWorkOrderActivity items, filtered by the properties below.</summary>
	[Serializable]
	public class StandardWorkOrderActivityCollection : ComponentCollection<IStandardWorkOrderActivity>, IStandardWorkOrderActivityCollection
	{
		/// <summary>Filter: the standard work order key.</summary>
		public int StandardWorkOrder { get; set; }
		/// <summary>Filter: the activity key.</summary>
		public int Activity { get; set; }
	}

	/// <summary>One work order value a standard work order presets (table WORKMANAGEMENT.STANDARDWORKORDERDETAIL): the property path, its value, and the value type.</summary>
	[Serializable]
	public class StandardWorkOrderDetail : WorkManagementComponent, IStandardWorkOrderDetail
	{
		#region Properties
		/// <summary>The property name of the standard work order detail.</summary>
		public string PropertyName { get; set; }
		/// <summary>The property value of the standard work order detail.</summary>
		public string PropertyValue { get; set; }
		/// <summary>The sqltype of the standard work order detail.</summary>
		public string SQLType { get; set; }
		/// <summary>The standard work order of the standard work order detail.</summary>
		public IStandardWorkOrder StandardWorkOrder
		{
			get { return GetReference<IStandardWorkOrder>("StandardWorkOrder"); }
			set { SetReference("StandardWorkOrder", value); }
		}
		/// <summary>The standard work order detail key of the standard work order detail.</summary>
		[Key] public int StandardWorkOrderDetailKey { get; set; }
		/// <summary>The table moniker of the standard work order detail.</summary>
		public string TableMoniker { get; set; }
		/// <summary>Paging of the grid showing the details (not stored).</summary>
		[NotMapped] public bool CollectionAutoPage { get; set; }
		/// <summary>Rows per page of the grid showing the details (not stored).</summary>
		[NotMapped] public int CollectionMaxRecords { get; set; }
		#endregion

		#region Methods

		/// <summary>Adds the detail, after checking its value when <paramref name="validate"/>.</summary>
		public Result Add(bool validate)
		{
			if (validate)
			{
				Result r = ValidatePropertyValue();
				if (r.HasFailed) return r;
			}
			return Add();
		}

		/// <summary>Error when the property is missing or the value does not convert to the value type.</summary>
		public Result ValidatePropertyValue()
		{
			if (string.IsNullOrEmpty(PropertyName))
				return new Result(this, 6311, ResultSeverity.UserError, "The detail needs a property");
			string v = PropertyValue ?? "";
			if (v.Length == 0) return Result.Success;
			bool ok = true;
			switch ((SQLType ?? "string").ToLowerInvariant())
			{
				case "int": case "integer": int i; ok = int.TryParse(v, out i); break;
				case "double": case "decimal": case "float": double d; ok = double.TryParse(v, out d); break;
				case "bool": case "boolean": bool b; ok = bool.TryParse(v, out b) || v == "Y" || v == "N"; break;
				case "datetime": case "date": DateTime t; ok = DateTime.TryParse(v, out t); break;
			}
			return ok ? Result.Success : new Result(this, 6312, ResultSeverity.UserError, "'" + v + "' is not a valid value for " + PropertyName);
		}
		#endregion
	}

	/// <summary>The StandardWorkOrderDetail items, filtered by the properties below.</summary>
	[Serializable]
	public class StandardWorkOrderDetailCollection : ComponentCollection<IStandardWorkOrderDetail>, IStandardWorkOrderDetailCollection
	{
		/// <summary>Filter: the standard work order key.</summary>
		public int StandardWorkOrder { get; set; }
		/// <summary>Paging of the grid showing the details (not a filter).</summary>
		[NotMapped] public bool AutoPage { get; set; }
	}
}
