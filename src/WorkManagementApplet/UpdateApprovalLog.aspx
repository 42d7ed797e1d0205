<%@ Page language="c#" AutoEventWireup="false" Inherits="Welririx.UI.Web.Controls.Page" %>
<!DOCTYPE html>
<html>
<head runat="server"><title>Update Approval Log</title></head>
<body>
	<form id="Form1" runat="server">
		<h1>Update Approval Log</h1>
		<welririx:groupbox id="gbApprovalLog" runat="server" caption="Approval" datamember="WOApprovalLog">
			<welririx:label id="lblWorkOrder" runat="server" propertyname="#WorkOrder.WorkOrderNumber" isnewline="true" labelcaption="Work Order #" labelwidth="120px"></welririx:label>
			<welririx:label id="lblApprovalType" runat="server" propertyname="#ApprovalType.Name" isnewline="true" labelcaption="Approval Type" labelwidth="120px"></welririx:label>
			<welririx:label id="lblApprovalLevel" runat="server" propertyname="#ApprovalLevel.Name" isnewline="true" labelcaption="Approval Level" labelwidth="120px"></welririx:label>
			<welririx:label id="lblSubmitted" runat="server" propertyname="SubmittedDateTime" isnewline="true" labelcaption="Submitted" labelwidth="120px"></welririx:label>
			<welririx:dropdownbox id="ddbStatus" runat="server" propertyname="Status" noautopostback="true" isnewline="true" labelcaption="Status" labelwidth="120px">
				<welririx:dropdownitem runat="server" text="Pending" value="Pending"></welririx:dropdownitem>
				<welririx:dropdownitem runat="server" text="Approved" value="Approved"></welririx:dropdownitem>
				<welririx:dropdownitem runat="server" text="Rejected" value="Rejected"></welririx:dropdownitem>
			</welririx:dropdownbox>
			<welririx:editbox id="ebReviewDate" runat="server" propertyname="ReviewDate" datafieldtype="DateTime" formattype="DateCompleteConsistentWithTime"
				isnewline="true" labelcaption="Review Date" labelwidth="120px"></welririx:editbox>
			<welririx:editbox id="ebReviewedBy" runat="server" propertyname="#ReviewedBy.EmployeeID"
				isnewline="true" labelcaption="Reviewed By" labelwidth="120px"></welririx:editbox>
			<welririx:htmlcomments id="hcComments" runat="server" propertyname="Comments" isnewline="true"
				labelcaption="Comments" labelwidth="120px"></welririx:htmlcomments>
		</welririx:groupbox>
		<welririx:button id="btnSaveApproval" runat="server" buttontext="Save" rule="OnSaveApprovalLog"></welririx:button>
		<welririx:button id="btnClose" runat="server" buttontext="Close" rule="OnClose" causesvalidation="false"></welririx:button>
	</form>
</body>
</html>
