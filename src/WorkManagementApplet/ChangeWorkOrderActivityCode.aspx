<%@ Page language="c#" Codebehind="ChangeWorkOrderActivityCode.aspx.cs" AutoEventWireup="false" Inherits="Welririx.WorkManagement.ChangeWorkOrderActivityCode" %>
<!DOCTYPE html>
<html>
<head runat="server"><title>Change Activity Code</title></head>
<body>
	<form id="Form1" runat="server">
		<h1>Change Activity Code</h1>
		<welririx:groupbox id="GroupBox1" runat="server" caption="Activity" datamember="WorkOrder" visible="true">
			<welririx:editbox id="ebActivityCode" runat="server" objectrule="ActivityDefnPopupSearch" required="true"
				isnewline="true" labelcaption="Activity Code" labelwidth="120px" columns="20"></welririx:editbox>
			<welririx:button id="btnApplyCode" runat="server" buttontext="Apply code" rule="OnChangeActivityCode" causesvalidation="false"></welririx:button>
			<welririx:editbox id="ebActivityDesc" runat="server" readonly="true"
				isnewline="true" labelcaption="Description" labelwidth="120px" columns="40"></welririx:editbox>
		</welririx:groupbox>
		<welririx:navigationbar id="NavigationBar1" runat="server">
			<welririx:button id="btnSave" runat="server" buttontext="Save" rule="OnSaveActivityCodeChange"></welririx:button>
			<welririx:button id="btnCancel" runat="server" buttontext="Cancel" rule="OnCancelActivityCodeChange" causesvalidation="false"></welririx:button>
		</welririx:navigationbar>
	</form>
</body>
</html>
