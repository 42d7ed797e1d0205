<%@ Page language="c#" Codebehind="GlobalSettings.aspx.cs" AutoEventWireup="false" Inherits="Welririx.WorkManagement.GlobalSettings" %>
<!DOCTYPE html>
<html>
<head runat="server"><title>Global Settings</title></head>
<body>
	<form id="globalSettingsForm" runat="server">
		<p><a href="../Default.aspx">Start page</a></p>
		<h1>Global Settings</h1>
		<welririx:navigationbar id="globalSettingsNavigationBar" runat="server">
			<welririx:button id="btnSave" runat="server" buttontext="Done" rule="OnSave" causesvalidation="false"></welririx:button>
			<welririx:button id="btnClose" runat="server" buttontext="Close" rule="DefaultCancelRule" causesvalidation="false"></welririx:button>
		</welririx:navigationbar>
		<welririx:tabpane id="tbAdmin" runat="server">
			<welririx:tabpage id="workOrdersTab" runat="server" title="Work Order Detail Pages"
				method="workOrdersTab_Render" onselectrule="workOrdersTab_Load"></welririx:tabpage>
			<welririx:tabpage id="workOrderLogsTab" runat="server" title="Work Order Log Detail Pages"
				method="workOrderLogsTab_Render" onselectrule="workOrderLogsTab_Load"></welririx:tabpage>
		</welririx:tabpane>
	</form>
</body>
</html>
