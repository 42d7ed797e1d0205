<%@ Page language="c#" Codebehind="DuplicatePlan.aspx.cs" AutoEventWireup="false" Inherits="Welririx.WorkManagement.DuplicatePlan" %>
<!DOCTYPE html>
<html>
<head runat="server"><title>Duplicate Resource Plan</title></head>
<body>
	<form id="Form1" runat="server">
		<h1>Duplicate Resource Plan</h1>
		<welririx:grouparea id="GroupArea1" runat="server" caption="Copy of the plan, with its activities, inspections and resources" datamember="ResourcePlan">
			<welririx:editbox id="ebPlanCode" runat="server" propertyname="Code" isnewline="true" labelcaption="Plan Code" labelwidth="120px" maxlength="20"></welririx:editbox>
			<welririx:editbox id="ebDescription" runat="server" propertyname="Description" isnewline="true" labelcaption="Description" labelwidth="120px" width="250px"></welririx:editbox>
		</welririx:grouparea>
		<welririx:button id="button1" runat="server" buttontext="Save" rule="SavePlan"></welririx:button>
		<welririx:button id="button2" runat="server" buttontext="Cancel" rule="DefaultCancelRule" causesvalidation="false"></welririx:button>
	</form>
</body>
</html>
