<%@ Page language="c#" Codebehind="ResourcePlanCreateFinish.aspx.cs" AutoEventWireup="false" Inherits="Welririx.WorkManagement.ResourcePlanCreateFinish" %>
<!DOCTYPE html>
<html>
<head runat="server"><title>Create Resource Plan</title></head>
<body>
	<form id="Form1" runat="server">
		<p><a href="../../Default.aspx">Start page</a></p>
		<h1>Resource Plan Created</h1>
		<welririx:groupbox id="GroupBox1" runat="server" caption="The resource plan was created" datamember="ResourcePlan" visible="true">
			<welririx:label id="lblPlanCode" runat="server" propertyname="Code" isnewline="true" labelcaption="Plan Code" labelwidth="120px"></welririx:label>
			<welririx:label id="Label1" runat="server" propertyname="Description" isnewline="true" labelcaption="Description" labelwidth="120px"></welririx:label>
		</welririx:groupbox>
		<welririx:button id="button1" runat="server" buttontext="Open Resource Plan" rule="OpenInfoViewer" causesvalidation="false"></welririx:button>
	</form>
</body>
</html>
