<%@ Page language="c#" Codebehind="CreateGroupPlanFinish.aspx.cs" AutoEventWireup="false" Inherits="Welririx.WorkManagement.CreateGroupPlanFinish" %>
<!DOCTYPE html>
<html>
<head runat="server"><title>Create Group Plan</title></head>
<body>
	<form id="Form1" runat="server">
		<p><a href="../../Default.aspx">Start page</a></p>
		<h1>Group Plan Created</h1>
		<welririx:groupbox id="GroupBox1" runat="server" caption="The group plan was created" datamember="PlanGroup" visible="true">
			<welririx:label id="Label1" runat="server" propertyname="Code" isnewline="true" labelcaption="Group Plan Code" labelwidth="120px"></welririx:label>
			<welririx:label id="Label2" runat="server" propertyname="Description" isnewline="true" labelcaption="Description" labelwidth="120px"></welririx:label>
		</welririx:groupbox>
		<welririx:button id="button1" runat="server" buttontext="Open Group Plan" rule="OpenInfoViewer" causesvalidation="false"></welririx:button>
	</form>
</body>
</html>
