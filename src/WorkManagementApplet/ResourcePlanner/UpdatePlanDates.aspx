<%@ Page language="c#" Codebehind="UpdatePlanDates.cs" AutoEventWireup="false" Inherits="Welririx.WorkManagement.UpdatePlanDates" %>
<!DOCTYPE html>
<html>
<head runat="server"><title>Change Plan Dates</title></head>
<body>
	<form id="Form1" runat="server">
		<h1>Change Plan Dates</h1>
		<welririx:searchrange id="srPlanDates" runat="server" isnewline="true" labelcaption="Plan Dates" labelwidth="120px"></welririx:searchrange>
		<welririx:label id="FromDate" runat="server" isnewline="true"></welririx:label>
		<welririx:button id="button1" runat="server" buttontext="Save" rule="SaveDates"></welririx:button>
		<welririx:button id="button2" runat="server" buttontext="Cancel" rule="DefaultCancelRule" causesvalidation="false"></welririx:button>
	</form>
</body>
</html>
