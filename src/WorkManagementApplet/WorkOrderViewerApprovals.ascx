<%@ Control language="c#" Codebehind="WorkOrderViewerApprovals.ascx.cs" AutoEventWireup="false" Inherits="Welririx.WorkManagement.WorkOrderViewerApprovals" %>
<welririx:grid id="gPerfInds" runat="server" datamember="WorkOrder" propertyname="WOApprovalLogs" keycolumn="gdTaskKey"
	canadd="false" canedit="false" candelete="false" pagesize="15" caption="Approvals">
	<welririx:gridcolumn id="gdTaskKey" runat="server" datafield="WOApprovalLogKey" hidealways="true"></welririx:gridcolumn>
	<welririx:gridcolumn id="gcApprovalType" runat="server" datafield="ApprovalType#.Name" headertext="Approval Type"
		zoomrule="OnUpdateApprovalLog" zoomcolumn="gdTaskKey"></welririx:gridcolumn>
	<welririx:gridcolumn id="gcApprovalLevel" runat="server" datafield="ApprovalLevel#.Name" headertext="Level"></welririx:gridcolumn>
	<welririx:gridcolumn id="gcStatus" runat="server" datafield="Status" headertext="Status"></welririx:gridcolumn>
	<welririx:gridcolumn id="gcSubmitted" runat="server" datafield="SubmittedDateTime" headertext="Submitted"></welririx:gridcolumn>
	<welririx:gridcolumn id="gcReviewedBy" runat="server" datafield="ReviewedBy#.EmployeeID" headertext="Reviewed By"></welririx:gridcolumn>
	<welririx:gridcolumn id="gcReviewDate" runat="server" datafield="ReviewDate" headertext="Reviewed"></welririx:gridcolumn>
	<welririx:gridcolumn id="gcComments" runat="server" datafield="Comments" headertext="Comments"></welririx:gridcolumn>
</welririx:grid>
