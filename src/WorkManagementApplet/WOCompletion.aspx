<%@ Page language="c#" AutoEventWireup="false" Inherits="Welririx.UI.Web.Controls.Page" %>
<!DOCTYPE html>
<html>
<head runat="server"><title>Complete Work Orders</title></head>
<body>
	<form id="Form1" runat="server">
		<h1>Complete Work Orders</h1>
		<welririx:groupbox id="GroupBox1" runat="server" caption="Completion" datamember="WorkOrder" visible="true">
			<welririx:editbox id="ebCompletedDateTime" runat="server" propertyname="CompletedDateTime" datafieldtype="DateTime" required="true"
				isnewline="true" labelcaption="Completed on" labelwidth="120px" width="160px"></welririx:editbox>
			<welririx:editbox id="ebCompletedBy" runat="server" propertyname="#CompletedBy.EmployeeID"
				isnewline="true" labelcaption="Completed by" labelwidth="120px" width="160px"></welririx:editbox>
			<welririx:editbox id="ebHours" runat="server" propertyname="CompletionHours" datafieldtype="Decimal"
				isnewline="true" labelcaption="Hours" labelwidth="120px" width="80px"></welririx:editbox>
			<welririx:editbox id="ebDownTime" runat="server" propertyname="AssetDownTime" datafieldtype="Decimal"
				isnewline="true" labelcaption="Asset down time" labelwidth="120px" width="80px"></welririx:editbox>
			<welririx:editbox id="ebQuantity" runat="server" propertyname="ActualQuantity" datafieldtype="Decimal"
				isnewline="true" labelcaption="Quantity" labelwidth="120px" width="80px"></welririx:editbox>
			<welririx:editbox id="EditBox1" runat="server" propertyname="#UnitOfMeasure.Code"
				isnewline="true" labelcaption="Unit of measure" labelwidth="120px" width="120px"></welririx:editbox>
			<welririx:editbox id="ebResult" runat="server" propertyname="#HistResult.Code"
				isnewline="true" labelcaption="Result" labelwidth="120px" width="120px"></welririx:editbox>
			<welririx:editbox id="ebCondition" runat="server" propertyname="#Condition.Code"
				isnewline="true" labelcaption="Condition" labelwidth="120px" width="120px"></welririx:editbox>
		</welririx:groupbox>
		<welririx:button id="btnOK" runat="server" buttontext="Complete" rule="OnCompleteConfirm"></welririx:button>
		<welririx:button id="btnCancel" runat="server" buttontext="Cancel" rule="OnCompleteCancel" causesvalidation="false"></welririx:button>
	</form>
</body>
</html>
