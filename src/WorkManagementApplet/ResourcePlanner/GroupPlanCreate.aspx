<%@ Page language="c#" Codebehind="GroupPlanCreate.aspx.cs" AutoEventWireup="false" Inherits="Welririx.WorkManagement.GroupPlanCreate" %>
<!DOCTYPE html>
<html>
<head runat="server"><title>Create Group Plan</title></head>
<body>
	<form id="Form1" runat="server">
		<p><a href="../../Default.aspx">Start page</a></p>
		<h1>Create Group Plan</h1>
		<welririx:groupbox id="GroupBox1" runat="server" caption="Group Plan" datamember="PlanGroup" visible="true">
			<welririx:editbox id="ebGroupPlan" runat="server" propertyname="Code" isnewline="true" labelcaption="Group Plan Code" labelwidth="120px" maxlength="20"></welririx:editbox>
			<welririx:editbox id="ebDescription" runat="server" propertyname="Description" isnewline="true" labelcaption="Description" labelwidth="120px" width="250px"></welririx:editbox>
		</welririx:groupbox>
		<welririx:button id="button1" runat="server" buttontext="Save" rule="SaveGroupPlan"></welririx:button>
		<welririx:button id="button2" runat="server" buttontext="Cancel" rule="DefaultCancelRule" causesvalidation="false"></welririx:button>
	</form>
</body>
</html>
