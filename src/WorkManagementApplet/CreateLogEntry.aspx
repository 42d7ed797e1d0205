<%@ Page language="c#" Codebehind="CreateLogEntry.aspx.cs" AutoEventWireup="false" Inherits="Welririx.WorkManagement.CreateLogEntry" %>
<!DOCTYPE html>
<html>
<head runat="server"><title>Log Entry</title></head>
<body>
	<form id="Form1" runat="server">
		<h1>Log Entry</h1>
		<welririx:groupbox id="gbCreateTaskDefinition" runat="server" caption="Log Entry" datamember="WorkOrderLog" visible="true">
			<welririx:editbox id="ebLogTypeCode" runat="server" propertyname="LogType.Code" isnewline="true"
				labelcaption="Log Type" labelwidth="120px" columns="20"></welririx:editbox>
			<welririx:editbox id="ebFromDate" runat="server" propertyname="LogDateTime" datafieldtype="DateTime" required="true" isnewline="true"
				labelcaption="Date" labelwidth="120px" columns="20"></welririx:editbox>
			<welririx:editbox id="ebLoggedBy" runat="server" propertyname="LoggedBy" isnewline="true"
				labelcaption="Logged By" labelwidth="120px" columns="20"></welririx:editbox>
		</welririx:groupbox>
		<welririx:usercontrolcontainer id="uccLogEntryTabContainer" runat="server"></welririx:usercontrolcontainer>
		<welririx:navigationbar id="NavigationBar1" runat="server">
			<welririx:button id="button1" runat="server" buttontext="Save" rule="LogSaveRule"></welririx:button>
			<welririx:button id="button2" runat="server" buttontext="Cancel" rule="OnLogClose" causesvalidation="false"></welririx:button>
		</welririx:navigationbar>
	</form>
</body>
</html>
