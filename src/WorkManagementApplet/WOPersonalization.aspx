<%@ Page language="c#" AutoEventWireup="false" Inherits="Welririx.UI.Web.Controls.Page" %>
<!DOCTYPE html>
<html>
<head runat="server"><title>Create Work Order</title></head>
<body>
	<form id="Form1" runat="server">
		<p><a href="../Default.aspx">Start page</a></p>
		<h1>Create Work Order: Agency Details</h1>
		<welririx:groupbox id="GroupBox1" runat="server" caption="Work Order" datamember="WorkOrder" visible="true">
			<welririx:editbox id="ebActivityCode" runat="server" propertyname="Activity.ActivityCode" readonly="true"
				isnewline="true" labelcaption="Activity" labelwidth="140px" columns="20"></welririx:editbox>
			<welririx:editbox id="ebLocationInfo" runat="server" propertyname="Location" readonly="true"
				isnewline="true" labelcaption="Location" labelwidth="140px" columns="50"></welririx:editbox>
		</welririx:groupbox>
		<welririx:navigationbar id="NavigationBar1" runat="server">
			<welririx:button id="btnPrev" runat="server" buttontext="Previous" rule="OnWOPersonalPreviousPage" causesvalidation="false"></welririx:button>
			<welririx:button id="btnSave" runat="server" buttontext="Save" rule="CreateWorkOrderSaveRule"></welririx:button>
			<welririx:button id="btnCancel" runat="server" buttontext="Cancel" rule="CloseRule" causesvalidation="false"></welririx:button>
		</welririx:navigationbar>
	</form>
</body>
</html>
