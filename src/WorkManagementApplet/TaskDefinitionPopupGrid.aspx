<%@ Page language="c#" Codebehind="TaskDefinitionPopupGrid.aspx.cs" AutoEventWireup="false" Inherits="Welririx.WorkManagement.TaskDefinitionPopupGrid" %>
<!DOCTYPE html>
<html>
<head runat="server"><title>Task Definition Popup</title></head>
<body>
	<form id="Form1" runat="server">
		<h1>Task Definitions</h1>
		<welririx:groupbox id="GroupBox1" runat="server" caption="Tasks of the activity" visible="true">
			<welririx:grid id="gTasks" runat="server" datamember="TaskDefinitionCollection" keycolumn="gdTaskKey"
				canadd="false" canedit="false" candelete="false" showselection="true" pagesize="15" caption="Tasks">
				<welririx:gridcolumn id="gdTaskCode" runat="server" datafield="TaskCode" headertext="Task"></welririx:gridcolumn>
				<welririx:gridcolumn id="gdDescription" runat="server" datafield="Description" headertext="Description"></welririx:gridcolumn>
				<welririx:gridcolumn id="gdTaskKey" runat="server" datafield="TaskDefinitionKey" columntype="Hidden"></welririx:gridcolumn>
			</welririx:grid>
		</welririx:groupbox>
		<welririx:navigationbar id="NavigationBar1" runat="server">
			<welririx:button id="button1" runat="server" buttontext="Select" rule="OnSelectTaskDefinition" causesvalidation="false"></welririx:button>
			<welririx:button id="button2" runat="server" buttontext="Cancel" rule="DefaultCancelRule" causesvalidation="false"></welririx:button>
		</welririx:navigationbar>
	</form>
</body>
</html>
