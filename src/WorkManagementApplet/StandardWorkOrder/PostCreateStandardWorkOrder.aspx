<%@ Page language="c#" Codebehind="PostCreateStandardWorkOrder.aspx.cs" AutoEventWireup="false" Inherits="Welririx.WorkManagement.PostCreateStandardWorkOrder" %>
<!DOCTYPE html>
<html>
<head runat="server"><title>Standard Work Order Created</title></head>
<body>
	<form id="Form1" runat="server">
		<p><a href="../../Default.aspx">Start page</a></p>
		<h1>Standard Work Order Created</h1>
		<welririx:groupbox id="GroupBox1" runat="server" caption="The standard work order was saved" datamember="StandardWorkOrder">
			<welririx:label id="lblStandardWorkOrderName" runat="server" propertyname="Name" isnewline="true"
				labelcaption="Name" labelwidth="120px"></welririx:label>
		</welririx:groupbox>
		<welririx:navigationbar id="NavigationBar1" runat="server">
			<welririx:button id="button1" runat="server" buttontext="Open Standard Work Order" rule="OpenInfoviewer" causesvalidation="false"></welririx:button>
		</welririx:navigationbar>
		<welririx:label id="llblNewBlankSWO" runat="server" text="Create a new blank standard work order" isnewline="true"
			infoviewerenabled="true" infoviewer="OnClearClick"></welririx:label>
		<welririx:label id="lblNewBlankSWOwithSameInformation" runat="server" text="Create a new standard work order with the same information" isnewline="true"
			infoviewerenabled="true" infoviewer="RestartProcessWithSameInformation"></welririx:label>
	</form>
</body>
</html>
