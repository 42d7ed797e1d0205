<%@ Page language="c#" Codebehind="PostSubmitWO.aspx.cs" AutoEventWireup="false" Inherits="Welririx.WorkManagement.PostSubmitWO" %>
<!DOCTYPE html>
<html>
<head runat="server"><title>Create Work Order</title></head>
<body>
	<form id="Form1" runat="server">
		<p><a href="../Default.aspx">Start page</a></p>
		<h1>Work Order Created</h1>
		<welririx:groupbox id="GroupBox1" runat="server" caption="Work Order" datamember="WorkOrder" visible="true">
			<welririx:label id="lbWorkOrderNo" runat="server" propertyname="WorkOrderNumber" isnewline="true"
				labelcaption="Work Order Number" labelwidth="160px"></welririx:label>
			<welririx:subprocessbox id="SummarySubProcessBox" runat="server" caption="Summary"></welririx:subprocessbox>
			<welririx:button id="button1" runat="server" buttontext="Open Work Order" rule="OpenInfoviewer"></welririx:button>
		</welririx:groupbox>
		<welririx:groupbox id="GroupBox2" runat="server" caption="Next" visible="true">
			<welririx:label id="lbWOwithNewActivityMessage" runat="server" isnewline="true" text="Create another work order"
				infoviewerenabled="true" infoviewer="RestartProcess"></welririx:label>
			<welririx:label id="lbWOwithSameActivityMessage" runat="server" isnewline="true" text="Create another work order for the same activity"
				infoviewerenabled="true" infoviewer="RestartProcesswithActivity"></welririx:label>
			<welririx:label id="lbWOwithSameInformation" runat="server" isnewline="true" text="Create another work order with the same information"
				infoviewerenabled="true" infoviewer="RestartProcessWithSameInformation"></welririx:label>
		</welririx:groupbox>
	</form>
</body>
</html>
