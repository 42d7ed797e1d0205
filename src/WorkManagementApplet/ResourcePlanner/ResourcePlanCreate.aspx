<%@ Page language="c#" Codebehind="ResourcePlanCreate.aspx.cs" AutoEventWireup="false" Inherits="Welririx.WorkManagement.ResourcePlanCreate" %>
<!DOCTYPE html>
<html>
<head runat="server"><title>Create Resource Plan</title></head>
<body>
	<form id="Form1" runat="server">
		<p><a href="../../Default.aspx">Start page</a></p>
		<h1>Create Resource Plan</h1>
		<welririx:groupbox id="GroupBox1" runat="server" caption="Resource Plan" datamember="ResourcePlan" visible="true">
			<welririx:editbox id="ebPlanCode" runat="server" propertyname="Code" isnewline="true" labelcaption="Plan Code" labelwidth="120px" maxlength="20"></welririx:editbox>
			<welririx:editbox id="ebDescription" runat="server" propertyname="Description" isnewline="true" labelcaption="Description" labelwidth="120px" width="250px"></welririx:editbox>
			<welririx:searchrange id="srPlanDate" runat="server" isnewline="true" labelcaption="Plan Dates" labelwidth="120px"></welririx:searchrange>
			<welririx:label id="srFromDate" runat="server" isnewline="true"></welririx:label>
			<welririx:label id="srToDate" runat="server" isnewline="true"></welririx:label>
		</welririx:groupbox>
		<welririx:button id="button1" runat="server" buttontext="Save" rule="SavePlan"></welririx:button>
		<welririx:button id="button2" runat="server" buttontext="Cancel" rule="DefaultCancelRule" causesvalidation="false"></welririx:button>
	</form>
</body>
</html>
