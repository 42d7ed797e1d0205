<%@ Page language="c#" AutoEventWireup="false" Inherits="Welririx.UI.Web.Controls.Page" %>
<!DOCTYPE html>
<html>
<head runat="server"><title>Update Approval Log</title></head>
<body>
	<form id="Form1" runat="server">
		<h1>Update Approval Log</h1>
		<welririx:groupbox id="gbReview" runat="server" caption="Review of the selected approvals" datamember="WOApprovalLog">
			<welririx:label id="lblStatus" runat="server" propertyname="Status" isnewline="true" labelcaption="Status" labelwidth="120px"></welririx:label>
			<welririx:editbox id="ebReviewDate" runat="server" propertyname="ReviewDate" readonly="true" datafieldtype="DateTime" formattype="DateCompleteConsistentWithTime"
				isnewline="true" labelcaption="Review Date" labelwidth="120px"></welririx:editbox>
			<welririx:editbox id="ebReviewedBy" runat="server" propertyname="#ReviewedBy.EmployeeID" readonly="true"
				isnewline="true" labelcaption="Reviewed By" labelwidth="120px"></welririx:editbox>
			<welririx:htmlcomments id="hcComments" runat="server" propertyname="Comments" isnewline="true"
				labelcaption="Comments" labelwidth="120px"></welririx:htmlcomments>
		</welririx:groupbox>
		<welririx:button id="btnSave" runat="server" buttontext="Save" rule="SaveApproval"></welririx:button>
		<welririx:button id="btnClose" runat="server" buttontext="Close" rule="CloseApproval" causesvalidation="false"></welririx:button>
	</form>
</body>
</html>
