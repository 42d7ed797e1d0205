// STAND-IN for Welririx.CRM.ResolveRequestApplet, the CRM module's screen that resolves the service
// request of a completed work order. The real one is the CRM module's own; this is the shared form
// (stubs/StandIns/Form.ascx) with the request's number; Save marks the service
// request resolved in the database.
#region Using
using System;
using System.Collections;
using Welririx.Core;
using Welririx.StandIns;
#endregion

namespace Welririx.CRM
{
	/// <summary>Resolves the service request (the first value of the caller's list).</summary>
	public class ResolveRequestApplet : FormStandIn
	{
		/// <summary>The form's fields.</summary>
		protected override string[] Fields { get { return new[] { "Service request" }; } }

		/// <summary>Opens the form on the request (the list holds its number and the real screen's flag).</summary>
		public Result InitView(ArrayList request)
		{
			int number = request != null && request.Count > 0 ? Converter.CastToInt(request[0]) : 0;
			SaveStateValue("RequestNumber", number);
			return OpenForm("Resolve service request " + number, number.ToString());
		}

		/// <summary>Marks the request resolved.</summary>
		protected override Result Saved(string[] values)
		{
			IServiceRequest request = (IServiceRequest)NewComponent("Welririx.CRM.ServiceRequest");
			request.ServiceRequestNumber = GetStateValue<int>("RequestNumber");
			Result result = request.LoadByKey();
			if (!result.IsSuccess || result.IsNoDataFound)
			{
				return OpenMessageBox("No service request " + request.ServiceRequestNumber + ".");
			}
			request.IsResolved = true;
			result = request.Update();
			return result.IsSuccess ? CloseModalView(request.ServiceRequestNumber) : OpenErrorBox(result);
		}
	}
}
