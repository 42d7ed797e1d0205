<%@ Control language="c#" Codebehind="ApprovalTypeLookup.aspx.cs" AutoEventWireup="false" Inherits="Welririx.WorkManagement.ApprovalTypeLookup" %>
<div class="content">
<welririx:searchgridlayout id="SearchGridLayout1" runat="server" visible="true">
	<welririx:editbox id="ebDescription" runat="server" visible="true" propertyname="Name" required="false"
		isnewline="true" labelcaption="Name" labelwidth="100px" width="250px" columns="50"></welririx:editbox>
	<welririx:checkbox id="SearchCheck_cbEffOnly" runat="server" visible="true" isnewline="true"
		labelcaption="Effective only" labelwidth="100px"></welririx:checkbox>
	<welririx:button id="btnSearch" runat="server" buttontext="Search" rule="PerformSearch" causesvalidation="false"></welririx:button>
	<welririx:button id="btnClear" runat="server" buttontext="Clear" rule="ClearForm" causesvalidation="false"></welririx:button>
	<welririx:grid id="Grid1" runat="server" visible="true" datamember="WOApprovalTypeCollection"
		keycolumn="gcKey" canadd="false" candelete="false" canedit="false" showselection="false" pagesize="15"
		pagerposition="Bottom" caption="Approval Types">
		<welririx:gridcolumn id="gcName" runat="server" datafield="Name" sortfield="Name" headertext="Name"
			zoom="Welririx.WorkManagement.ApprovalTypeViewerApplet" zoomcolumn="gcKey"></welririx:gridcolumn>
		<welririx:gridcolumn id="gcExpireDate" runat="server" datafield="ExpireDate" sortfield="ExpireDate"
			headertext="Expiration Date" datatype="Date"></welririx:gridcolumn>
		<welririx:gridcolumn id="gcKey" runat="server" datafield="WOApprovalTypeKey" columntype="Hidden"></welririx:gridcolumn>
	</welririx:grid>
</welririx:searchgridlayout>
</div>
