/*
 * Checks the bulk changes on ServiceRequest, which act on every request number in an ArrayList
 * rather than on the instance they are called on. Request adds a request under the fixture prefix.
 * Read reloads a request by key, so the assertions see the stored values.
 */
using System.Collections;
using Welririx.Core;
using Welririx.CRM;
using Welririx.Resources;
using Xunit;

namespace Welririx.WorkManagement.Tests.Modules
{
	/// <summary>The supervisor's bulk changes to service requests.</summary>
	public class ServiceRequestTests : IClassFixture<ModulesDatabase>
	{
		private readonly ModulesDatabase m_Db;

		public ServiceRequestTests(ModulesDatabase db)
		{
			m_Db = db;
		}

		private ServiceRequest Request()
		{
			return m_Db.Add(new ServiceRequest { Description = m_Db.Prefix });
		}

		private static IServiceRequest Read(int number)
		{
			ServiceRequest sr = new ServiceRequest { ServiceRequestNumber = number };
			Assert.True(sr.LoadByKey().IsSuccess);
			return sr;
		}

		[Fact]
		public void AssignInspectorChecksTheEmployeeAndMarksEachRequest()
		{
			ServiceRequest a = Request(), b = Request();
			ArrayList numbers = new ArrayList { a.ServiceRequestNumber, b.ServiceRequestNumber };
			System.DateTime on = new System.DateTime(2026, 5, 4, 9, 0, 0);
			// An unknown employee ID fails the whole call, so b stays unassigned with an empty
			// flag.
			Assert.True(a.AssignInspector(numbers, m_Db.Prefix + "nobody", on).HasFailed);
			Assert.Equal("", Read(b.ServiceRequestNumber).IsAssigned);

			Employee inspector = m_Db.Add(new Employee { EmployeeID = m_Db.Prefix + "I" });
			Assert.True(a.AssignInspector(numbers, inspector.EmployeeID, on).IsSuccess);
			IServiceRequest readB = Read(b.ServiceRequestNumber);
			// Each listed request is marked Y with the given start time and inspector.
			Assert.Equal("Y", readB.IsAssigned);
			Assert.Equal(on, readB.ScheduledStartDateTime);
			Assert.Equal(inspector.EmployeeID, readB.Inspector.EmployeeID);
		}

		[Fact]
		public void LinkSkipsTheTargetItselfAndRefusesUnknownTargets()
		{
			ServiceRequest a = Request(), b = Request(), c = Request();
			string message = "";
			ArrayList numbers = new ArrayList { a.ServiceRequestNumber, b.ServiceRequestNumber };
			// Linking a and b to b: a is linked, b is skipped as the target itself, and the
			// message carries b's number.
			Assert.True(a.LinkServiceRequest(numbers, b.ServiceRequestNumber, ref message).IsSuccess);
			Assert.Contains(b.ServiceRequestNumber.ToString(), message);
			Assert.Equal(b.ServiceRequestNumber, Read(a.ServiceRequestNumber).LinkedServiceRequest.ServiceRequestNumber);
			Assert.Equal(0, Read(b.ServiceRequestNumber).LinkedServiceRequest.ServiceRequestNumber);

			message = "";
			// An unknown target number still returns success, but the message is filled in and c
			// stays unlinked.
			Assert.True(c.LinkServiceRequest(new ArrayList { c.ServiceRequestNumber }, int.MaxValue, ref message).IsSuccess);
			Assert.NotEqual("", message);
			Assert.Equal(0, Read(c.ServiceRequestNumber).LinkedServiceRequest.ServiceRequestNumber);
		}
	}
}
