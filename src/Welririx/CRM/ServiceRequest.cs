using System;
using System.Collections.Generic;
using Welririx.Core;
using Welririx.Core.Business;
using System.Collections;
using Welririx.Property;
using Welririx.AssetManagement;
using Welririx.Resources;

namespace Welririx.CRM
{
	#region ServiceRequest
	/// <summary>A service request from a citizen.</summary>
	[Serializable]
	[Table("CRM.CUSTPROB")]
	public class ServiceRequest : Component, IServiceRequest
	{
		#region Properties
		/// <summary>Number of the request.</summary>
		[Key, Column("SERVNO")]
		public int ServiceRequestNumber { get; set; }
		/// <summary>The kind of request.</summary>
		[Column("REQUESTTYPE", RefProperty = "RequestType")]
		public IRequestType RequestType
		{
			get { return GetReference<IRequestType>("RequestType"); }
			set { SetReference("RequestType", value); }
		}
		/// <summary>Where.</summary>
		[Column("ADDRKEY")]
		public IAddress Address
		{
			get { return GetReference<IAddress>("Address"); }
			set { SetReference("Address", value); }
		}
		/// <summary>The asset concerned.</summary>
		[Column("COMPKEY")]
		public IAsset Asset
		{
			get { return GetReference<IAsset>("Asset"); }
			set { SetReference("Asset", value); }
		}
		/// <summary>What the request is about.</summary>
		public string Description { get; set; } = string.Empty;
		/// <summary>Floor.</summary>
		public string BuildingFloor { get; set; } = string.Empty;
		/// <summary>Room.</summary>
		public string BuildingRoom { get; set; } = string.Empty;
		/// <summary>Start along a linear asset, in feet.</summary>
		public double LinearFromFeet { get; set; }
		/// <summary>End along a linear asset, in feet.</summary>
		public double LinearToFeet { get; set; }
		/// <summary>Start along a linear asset, in meters.</summary>
		public double LinearFromMeters { get; set; }
		/// <summary>End along a linear asset, in meters.</summary>
		public double LinearToMeters { get; set; }
		/// <summary>The employee assigned to inspect.</summary>
		[Column("INSPECTOR", RefProperty = "EmployeeID")]
		public IEmployee Inspector
		{
			get { return GetReference<IEmployee>("Inspector"); }
			set { SetReference("Inspector", value); }
		}
		/// <summary>Y once an inspector is assigned.</summary>
		public string IsAssigned { get; set; } = string.Empty;
		/// <summary>Who is answerable.</summary>
		[Column("RESP", RefProperty = "Code")]
		public IResponsibility Responsibility
		{
			get { return GetReference<IResponsibility>("Responsibility"); }
			set { SetReference("Responsibility", value); }
		}
		/// <summary>Priority.</summary>
		[Column("PRIORITY", RefProperty = "Code")]
		public IPriority Priority
		{
			get { return GetReference<IPriority>("Priority"); }
			set { SetReference("Priority", value); }
		}
		/// <summary>The request this one is linked to (a duplicate of it).</summary>
		[Column("LINKEDSERVNO")]
		public IServiceRequest LinkedServiceRequest
		{
			get { return GetReference<IServiceRequest>("LinkedServiceRequest"); }
			set { SetReference("LinkedServiceRequest", value); }
		}
		/// <summary>True once the request is resolved.</summary>
		public bool IsResolved { get; set; }
		/// <summary>When the work is scheduled to start.</summary>
		[Column("SCHEDSTARTDTTM")]
		public DateTime ScheduledStartDateTime { get; set; } = NullDefault.DateTimeDefault;
		/// <summary>When the work started.</summary>
		[Column("STARTDTTM")]
		public DateTime StartDateTime { get; set; } = NullDefault.DateTimeDefault;
		/// <summary>When the inspection is due to start.</summary>
		[Column("INSPSTARTDUEDTTM")]
		public DateTime InspectionStartDueDateTime { get; set; } = NullDefault.DateTimeDefault;
		/// <summary>When it was inspected.</summary>
		[Column("INSPDTTM")]
		public DateTime InspectedDateTime { get; set; } = NullDefault.DateTimeDefault;
		/// <summary>When the inspection is to be complete.</summary>
		[Column("SCHEDINSPCOMPDTTM")]
		public DateTime ScheduledInspCompDateTime { get; set; } = NullDefault.DateTimeDefault;
		#endregion

		#region Bulk changes
		/// <summary>
		/// Loads each listed request (in its own component), lets <paramref name="change"/> set it
		/// and updates it; stops at the first failure. Error for a request that does not exist.
		/// </summary>
		private Result ChangeEach(ArrayList serviceRequestNumbers, Action<IServiceRequest> change)
		{
			if (serviceRequestNumbers == null || serviceRequestNumbers.Count == 0)
				return new Result(this, 7050, ResultSeverity.Error, "No service request chosen");
			Result r = Result.Success;
			foreach (object o in serviceRequestNumbers)
			{
				int number = Converter.CastToInt(o);
				IServiceRequest sr = ServerApplication.NewComponent<IServiceRequest>(UserInfo);
				sr.ServiceRequestNumber = number;
				Result l = sr.LoadByKey();
				if (l.HasFailed) return r + l;
				if (l.IsNoDataFound)
					return r + new Result(this, 7051, ResultSeverity.Error, "Service request " + number + " does not exist");
				change(sr);
				r += sr.Update();
				if (r.HasFailed) return r;
				if (number == ServiceRequestNumber)
					CopyFrom(sr);
			}
			return r;
		}

		/// <summary>
		/// Assigns the employee <paramref name="employeeId"/> as inspector of every listed
		/// request, marks it assigned and schedules it to start on <paramref name="scheduledOn"/>.
		/// Error when the employee does not exist.
		/// </summary>
		public Result AssignInspector(ArrayList serviceRequestNumbers, string employeeId, DateTime scheduledOn)
		{
			IEmployee employee = ServerApplication.NewComponent<IEmployee>(UserInfo);
			employee.EmployeeID = employeeId ?? string.Empty;
			Result r = string.IsNullOrEmpty(employeeId) ? Result.NoDataFound : employee.LoadByID();
			if (r.HasFailed) return r;
			if (r.IsNoDataFound)
				return new Result(this, 7052, ResultSeverity.Error, "Employee '" + employeeId + "' does not exist");
			return ChangeEach(serviceRequestNumbers, sr =>
			{
				sr.Inspector = employee;
				sr.IsAssigned = "Y";
				sr.ScheduledStartDateTime = scheduledOn;
			});
		}

		/// <summary>Sets the responsibility (by code) of every listed request. Error when the code does not exist.</summary>
		public Result ChangeResponsibility(ArrayList serviceRequestNumbers, string responsibility)
		{
			IResponsibility resp = ServerApplication.NewComponent<IResponsibility>(UserInfo);
			resp.Code = responsibility ?? string.Empty;
			Result r = string.IsNullOrEmpty(responsibility) ? Result.NoDataFound : resp.LoadByID();
			if (r.HasFailed) return r;
			if (r.IsNoDataFound)
				return new Result(this, 7053, ResultSeverity.Error, "Responsibility '" + responsibility + "' does not exist");
			return ChangeEach(serviceRequestNumbers, sr => sr.Responsibility = resp);
		}

		/// <summary>Sets the priority (by code) of every listed request. Error when the code does not exist.</summary>
		public Result ChangePriority(ArrayList serviceRequestNumbers, string priority)
		{
			IPriority p = ServerApplication.NewComponent<IPriority>(UserInfo);
			p.Code = priority ?? string.Empty;
			Result r = string.IsNullOrEmpty(priority) ? Result.NoDataFound : p.LoadByID();
			if (r.HasFailed) return r;
			if (r.IsNoDataFound)
				return new Result(this, 7054, ResultSeverity.Error, "Priority '" + priority + "' does not exist");
			return ChangeEach(serviceRequestNumbers, sr => sr.Priority = p);
		}

		/// <summary>Sets the scheduled start of every listed request.</summary>
		public Result ChangeScheduleStartDateTime(ArrayList serviceRequestNumbers, DateTime scheduledStart)
		{
			return ChangeEach(serviceRequestNumbers, sr => sr.ScheduledStartDateTime = scheduledStart);
		}

		/// <summary>
		/// Links every listed request to request <paramref name="linkTo"/> (1 unlinks them). A
		/// request is not linked to itself: it is skipped and named in
		/// <paramref name="errorMessage"/>. An unknown <paramref name="linkTo"/> links none and
		/// says so in <paramref name="errorMessage"/>.
		/// </summary>
		public Result LinkServiceRequest(ArrayList serviceRequestNumbers, int linkTo, ref string errorMessage)
		{
			errorMessage = errorMessage ?? string.Empty;
			if (linkTo > 1)
			{
				IServiceRequest target = ServerApplication.NewComponent<IServiceRequest>(UserInfo);
				target.ServiceRequestNumber = linkTo;
				Result t = target.LoadByKey();
				if (t.HasFailed) return t;
				if (t.IsNoDataFound)
				{
					errorMessage = "Service request " + linkTo + " does not exist.";
					return Result.Success;
				}
			}
			ArrayList others = new ArrayList();
			foreach (object o in serviceRequestNumbers ?? new ArrayList())
			{
				if (Converter.CastToInt(o) == linkTo)
					errorMessage = "Service request " + linkTo + " cannot be linked to itself.";
				else
					others.Add(o);
			}
			if (others.Count == 0) return Result.Success;
			return ChangeEach(others, sr => sr.LinkedServiceRequest.ServiceRequestNumber = linkTo);
		}
		#endregion
	}
	#endregion
}
