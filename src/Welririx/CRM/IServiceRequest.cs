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
	#region IServiceRequest
	/// <summary>A service request from a citizen.</summary>
	public interface IServiceRequest : IComponent
	{
		/// <summary>Number of the request.</summary>
		int ServiceRequestNumber { get; set; }
		/// <summary>The kind of request.</summary>
		IRequestType RequestType { get; set; }
		/// <summary>Where.</summary>
		IAddress Address { get; set; }
		/// <summary>The asset concerned.</summary>
		IAsset Asset { get; set; }
		/// <summary>Floor.</summary>
		string BuildingFloor { get; set; }
		/// <summary>Room.</summary>
		string BuildingRoom { get; set; }
		/// <summary>Start along a linear asset, in feet.</summary>
		double LinearFromFeet { get; set; }
		/// <summary>End along a linear asset, in feet.</summary>
		double LinearToFeet { get; set; }
		/// <summary>Start along a linear asset, in meters.</summary>
		double LinearFromMeters { get; set; }
		/// <summary>End along a linear asset, in meters.</summary>
		double LinearToMeters { get; set; }
		/// <summary>The employee assigned to inspect.</summary>
		IEmployee Inspector { get; set; }
		/// <summary>Y once an inspector is assigned.</summary>
		string IsAssigned { get; set; }
		/// <summary>Who is answerable.</summary>
		IResponsibility Responsibility { get; set; }
		/// <summary>Priority.</summary>
		IPriority Priority { get; set; }
		/// <summary>The request this one is linked to (a duplicate of it).</summary>
		IServiceRequest LinkedServiceRequest { get; set; }
		/// <summary>True once the request is resolved.</summary>
		bool IsResolved { get; set; }
		/// <summary>When the work is scheduled to start.</summary>
		DateTime ScheduledStartDateTime { get; set; }
		/// <summary>When it was inspected.</summary>
		DateTime InspectedDateTime { get; set; }
		/// <summary>When the inspection is to be complete.</summary>
		DateTime ScheduledInspCompDateTime { get; set; }
		/// <summary>Assigns the employee (by ID) as inspector of every listed request, scheduled to start on scheduledOn. Error when the employee does not exist.</summary>
		Result AssignInspector(ArrayList serviceRequestNumbers, string employeeId, DateTime scheduledOn);
		/// <summary>Sets the responsibility (by code) of every listed request. Error when the code does not exist.</summary>
		Result ChangeResponsibility(ArrayList serviceRequestNumbers, string responsibility);
		/// <summary>Sets the priority (by code) of every listed request. Error when the code does not exist.</summary>
		Result ChangePriority(ArrayList serviceRequestNumbers, string priority);
		/// <summary>Sets the scheduled start of every listed request.</summary>
		Result ChangeScheduleStartDateTime(ArrayList serviceRequestNumbers, DateTime scheduledStart);
		/// <summary>Links every listed request to request linkTo; a request is not linked to itself, and an unknown linkTo links none (the reason goes to errorMessage).</summary>
		Result LinkServiceRequest(ArrayList serviceRequestNumbers, int linkTo, ref string errorMessage);
	}
	#endregion
}
