<%@ Page language="c#" Codebehind="CreateWorkOrderPage2.aspx.cs" AutoEventWireup="false" Inherits="Welririx.WorkManagement.CreateWorkOrderPage2" %>
<!DOCTYPE html>
<html>
<head runat="server"><title>Create Work Order</title></head>
<body>
	<form id="Form1" runat="server">
		<p><a href="../Default.aspx">Start page</a></p>
		<h1>Create Work Order: Completion</h1>
		<welririx:groupbox id="GroupBox1" runat="server" caption="Completion" datamember="WorkOrder" visible="true">
			<welririx:editbox id="ebStartedDateTime" runat="server" propertyname="StartDateTime" datafieldtype="DateTime"
				isnewline="true" labelcaption="Started" labelwidth="140px" columns="20"></welririx:editbox>
			<welririx:editbox id="ebCompletedDateTime" runat="server" propertyname="CompletedDateTime" datafieldtype="DateTime"
				isnewline="true" labelcaption="Completed" labelwidth="140px" columns="20"></welririx:editbox>
			<welririx:editbox id="ebCompletedBy" runat="server" propertyname="CompletedBy.EmployeeID"
				isnewline="true" labelcaption="Completed By" labelwidth="140px" columns="20"></welririx:editbox>
			<welririx:editbox id="ebHours" runat="server" propertyname="CompletionHours" datafieldtype="Decimal"
				isnewline="true" labelcaption="Hours" labelwidth="140px" columns="10"></welririx:editbox>
			<welririx:editbox id="ebDownTime" runat="server" propertyname="AssetDownTime" datafieldtype="Decimal"
				isnewline="true" labelcaption="Down Time" labelwidth="140px" columns="10"></welririx:editbox>
			<welririx:editbox id="ebQuantity" runat="server" propertyname="ActualQuantity" datafieldtype="Decimal"
				isnewline="true" labelcaption="Actual Quantity" labelwidth="140px" columns="10"></welririx:editbox>
			<welririx:editbox id="ebResult" runat="server" propertyname="HistResult.Code"
				isnewline="true" labelcaption="Result" labelwidth="140px" columns="20"></welririx:editbox>
			<welririx:editbox id="ebCondition" runat="server" propertyname="Condition.Code"
				isnewline="true" labelcaption="Condition" labelwidth="140px" columns="20"></welririx:editbox>
			<welririx:checkbox id="cbMajorFailure" runat="server" propertyname="IsAssetFailure" isnewline="true"
				labelcaption="Major Failure" labelwidth="140px"></welririx:checkbox>
		</welririx:groupbox>
		<welririx:grid id="gFailures" runat="server" datamember="WorkOrder" propertyname="Failures" keycolumn="gcFailureKey"
			canadd="true" canedit="true" candelete="true" bindeditsbefore="CreateWorkOrderSaveRule" pagesize="15" caption="Failures">
			<welririx:gridcolumn id="gcFailure" runat="server" datafield="Failure" headertext="Failure"></welririx:gridcolumn>
			<welririx:gridcolumn id="gcDesc" runat="server" datafield="Description" headertext="Description"></welririx:gridcolumn>
			<welririx:gridcolumn id="gcFailureDelete" runat="server" columntype="DeleteButton"></welririx:gridcolumn>
			<welririx:gridcolumn id="gcFailureKey" runat="server" datafield="HistoryFailureKey" columntype="Hidden"></welririx:gridcolumn>
		</welririx:grid>
		<welririx:button id="btnFailureCode" runat="server" buttontext="Find Failure Code" rule="OnFailureCodePopup" causesvalidation="false"></welririx:button>
		<welririx:groupbox id="gbComments" runat="server" caption="Comments" datamember="WorkOrder" visible="true">
			<welririx:htmlcomments id="HTMLComments1" runat="server" propertyname="Comments"></welririx:htmlcomments>
		</welririx:groupbox>
		<welririx:navigationbar id="NavigationBar1" runat="server">
			<welririx:button id="btnPrev" runat="server" buttontext="Previous" rule="OnCreateWorkOrderPreviousClick"></welririx:button>
			<welririx:button id="btnNext" runat="server" buttontext="Next" rule="OnCreateWorkOrderPage2NextClick"></welririx:button>
			<welririx:button id="btnSave" runat="server" buttontext="Save" rule="CreateWorkOrderSaveRule"></welririx:button>
			<welririx:button id="btnCancel" runat="server" buttontext="Cancel" rule="CloseRule" causesvalidation="false"></welririx:button>
		</welririx:navigationbar>
	</form>
</body>
</html>
