<%@ Page language="c#" Codebehind="CreateWorkOrderExtra.aspx.cs" AutoEventWireup="false" Inherits="Welririx.WorkManagement.CreateWorkOrderExtra" %>
<!DOCTYPE html>
<html>
<head runat="server"><title>Create Work Order</title></head>
<body>
	<form id="Form1" runat="server">
		<p><a href="../Default.aspx">Start page</a></p>
		<h1>Create Work Order: Activity for the Service Request</h1>
		<welririx:groupbox id="GroupBox2" runat="server" caption="Service Request" visible="true">
			<welririx:editbox id="ebServiceRequest" runat="server" readonly="true"
				isnewline="true" labelcaption="Service Request #" labelwidth="140px" columns="12"></welririx:editbox>
		</welririx:groupbox>
		<welririx:groupbox id="GroupBox1" runat="server" caption="Activity" visible="true">
			<welririx:editbox id="ebActivityCode" runat="server" objectrule="OnExtraActivityDefnPopupSearch"
				isnewline="true" labelcaption="Activity Code" labelwidth="140px" columns="20"></welririx:editbox>
			<welririx:editbox id="ebStandardWorkOrder" runat="server" readonly="true"
				isnewline="true" labelcaption="Standard Work Order" labelwidth="140px" columns="30"></welririx:editbox>
		</welririx:groupbox>
		<welririx:groupbox id="GroupBox3" runat="server" caption="Work orders of earlier requests of this type" visible="true">
			<welririx:label id="Label1" runat="server" text="Select the activity of a similar work order, or type an activity code."></welririx:label>
			<welririx:grid id="gdWorkOrderSearchGrid" runat="server" keycolumn="gcActCode" canadd="false" candelete="false" canedit="false"
				showselection="true" onselectruleid="OnExtraSelectActivity" pagesize="15" pagerposition="Bottom">
				<welririx:gridcolumn id="gcHistKey" runat="server" datafield="HISTKEY" columntype="Hidden"></welririx:gridcolumn>
				<welririx:gridcolumn id="gcMatchHidden" runat="server" datafield="gcMatchHidden" columntype="Hidden"></welririx:gridcolumn>
				<welririx:gridcolumn id="gcMatch" runat="server" datafield="gcMatch" sortfield="gcMatchHidden" headertext="Match"></welririx:gridcolumn>
				<welririx:gridcolumn id="gcActCode" runat="server" datafield="ACTCODE" headertext="Activity"></welririx:gridcolumn>
				<welririx:gridcolumn id="gcCompDesc" runat="server" datafield="COMPDESC" headertext="Asset Type"></welririx:gridcolumn>
			</welririx:grid>
		</welririx:groupbox>
		<welririx:navigationbar id="NavigationBar1" runat="server">
			<welririx:button id="btnNext" runat="server" buttontext="Next" rule="OnValidateActivityCode"></welririx:button>
			<welririx:button id="btnCancel" runat="server" buttontext="Cancel" rule="CloseRule" causesvalidation="false"></welririx:button>
		</welririx:navigationbar>
	</form>
</body>
</html>
