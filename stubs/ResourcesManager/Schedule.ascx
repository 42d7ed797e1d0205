<%@ Control Language="C#" AutoEventWireup="false" Inherits="System.Web.UI.UserControl" %>
<%-- STAND-IN form of the scheduling screens (stubs/ResourcesManager/Schedules.cs); copied to ~/StandIns/ by the build. --%>
<div class="content">
<welririx:editbox id="ebEmployee" runat="server" datamember="EmployeeSchedule" propertyname="Employee.EmployeeID" required="true"
	isnewline="true" labelcaption="Employee" labelwidth="120px" columns="20"></welririx:editbox>
<welririx:editbox id="ebStart" runat="server" datamember="EmployeeSchedule" propertyname="ScheduledStartDateTime" datafieldtype="DateTime" required="true"
	isnewline="true" labelcaption="Start" labelwidth="120px" columns="20"></welririx:editbox>
<welririx:editbox id="ebFinish" runat="server" datamember="EmployeeSchedule" propertyname="ScheduledCompletionDateTime" datafieldtype="DateTime" required="true"
	isnewline="true" labelcaption="Finish" labelwidth="120px" columns="20"></welririx:editbox>
<welririx:button id="btnSave" runat="server" buttontext="Save" rule="Save"></welririx:button>
<welririx:button id="btnCancel" runat="server" buttontext="Cancel" rule="Cancel" causesvalidation="false"></welririx:button>
</div>
