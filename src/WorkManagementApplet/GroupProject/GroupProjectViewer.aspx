<%@ Page language="c#" Codebehind="GroupProjectViewerPage.aspx.cs" AutoEventWireup="false" Inherits="Welririx.WorkManagement.GroupProjectViewerPage" %>
<!DOCTYPE html>
<html>
<head runat="server"><title>Group Project</title></head>
<body>
	<form id="Form1" runat="server">
		<p><a href="../../Default.aspx">Start page</a></p>
		<h1>Group Project</h1>
		<welririx:navigationbar id="NavigationBar1" runat="server">
			<welririx:button id="button1" runat="server" buttontext="Save" rule="UpdateRule"></welririx:button>
			<welririx:button id="button2" runat="server" buttontext="Close" rule="CloseRule" causesvalidation="false"></welririx:button>
		</welririx:navigationbar>
		<welririx:groupbox id="GroupBox1" runat="server" caption="Group Project" datamember="GroupProject" visible="true">
			<welririx:editbox id="EditBox2" runat="server" propertyname="GroupProjectKey" enabled="false"
				isnewline="true" labelcaption="Group Project #" labelwidth="120px" width="120px"></welririx:editbox>
			<welririx:editbox id="ebProjectDescription" runat="server" propertyname="ProjectDescription" required="true"
				isnewline="true" labelcaption="Description" labelwidth="120px" width="300px" columns="60"></welririx:editbox>
		</welririx:groupbox>
		<welririx:tabpane id="tpGroupProject" runat="server" datamember="GroupProject">
			<welririx:tabpage id="tpgWorkOrders" runat="server" title="Work Orders" method="Swap_WorkOrders"></welririx:tabpage>
			<welririx:tabpage id="tpgComments" runat="server" title="Comments" method="Swap_Comments"></welririx:tabpage>
			<welririx:tabpage id="tpgUsage" runat="server" title="Costs" method="Swap_Usage"></welririx:tabpage>
			<welririx:tabpage id="tpgSchedules" runat="server" title="Schedules" method="Swap_Schedules"></welririx:tabpage>
		</welririx:tabpane>
	</form>
</body>
</html>
