<%@ Page language="c#" Codebehind="ApprovalTypeViewer.aspx.cs" AutoEventWireup="false" Inherits="Welririx.WorkManagement.ApprovalTypeViewer" %>
<!DOCTYPE html>
<html>
<head runat="server"><title>Work Order Approval Type</title></head>
<body>
	<form id="Form1" runat="server">
		<p><a href="../../Default.aspx">Start page</a></p>
		<h1>Work Order Approval Type</h1>
		<welririx:groupbox id="GroupBox1" runat="server" caption="Approval Type" datamember="WOApprovalType" visible="true">
			<welririx:editbox id="ebName" runat="server" visible="true" propertyname="Name" required="true"
				isnewline="true" labelcaption="Name" labelwidth="100px" width="250px" columns="50"></welririx:editbox>
			<welririx:button id="button1" runat="server" buttontext="Save" rule="OnSaveApproval"></welririx:button>
		</welririx:groupbox>
		<welririx:groupbox id="GroupBox2" runat="server" caption="Approval Levels" visible="true">
			<welririx:grid id="gLevels" runat="server" visible="true" datamember="WOApprovalType" propertyname="WOApprovalLevels"
				keycolumn="gcLevelKey" canadd="true" canedit="true" candelete="true" showselection="false"
				ondeleteruleid="OnDeleteApprovalLevel" pagesize="20" pagerposition="Bottom">
				<welririx:gridcolumn id="gcLevelName" runat="server" datafield="Name" sortfield="Name" headertext="Name" defaultvalue=""></welririx:gridcolumn>
				<welririx:gridcolumn id="gcLevelDescription" runat="server" datafield="Description" sortfield="Description" headertext="Description" defaultvalue=""></welririx:gridcolumn>
				<welririx:gridcolumn id="gcLevelAmount" runat="server" datafield="Amount" sortfield="Amount" headertext="Amount" defaultvalue="0"></welririx:gridcolumn>
				<welririx:gridcolumn id="gcLevelKey" runat="server" datafield="WOApprovalLevelKey" columntype="Hidden"></welririx:gridcolumn>
				<welririx:gridcolumn id="gcLevelDelete" runat="server" headertext="" columntype="DeleteButton"></welririx:gridcolumn>
			</welririx:grid>
			<welririx:button id="button2" runat="server" buttontext="Add New Levels" rule="OnAddApprovalLevel"></welririx:button>
			<welririx:button id="button3" runat="server" buttontext="Save Level Changes" rule="OnUpdateApprovalLevel"></welririx:button>
		</welririx:groupbox>
	</form>
</body>
</html>
