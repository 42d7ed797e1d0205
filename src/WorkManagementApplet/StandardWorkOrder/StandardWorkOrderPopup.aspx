<%@ Page language="c#" AutoEventWireup="false" Inherits="Welririx.UI.Web.Controls.Page" %>
<!DOCTYPE html>
<html>
<head runat="server"><title>Standard Work Orders</title></head>
<body>
	<form id="Form1" runat="server">
		<h1>Select a Standard Work Order</h1>
		<welririx:groupbox id="GroupBox1" runat="server" caption="Search" visible="true">
			<welririx:editbox id="SearchEdit_EBName" runat="server" propertyname="Name" isnewline="true" labelcaption="Name"
				labelwidth="100px" columns="30"></welririx:editbox>
			<welririx:button id="btnSearch" runat="server" buttontext="Search" rule="PerformSearch" causesvalidation="false"></welririx:button>
		</welririx:groupbox>
		<welririx:grid id="sGrid" runat="server" datamember="StandardWorkOrderCollection" keycolumn="gcKey"
			canadd="false" candelete="false" canedit="false" showselection="true" pagesize="15" caption="Standard Work Orders">
			<welririx:gridcolumn id="gcName" runat="server" datafield="Name" headertext="Name"></welririx:gridcolumn>
			<welririx:gridcolumn id="gcDescription" runat="server" datafield="Description" headertext="Description"></welririx:gridcolumn>
			<welririx:gridcolumn id="gcKey" runat="server" datafield="StandardWorkOrderKey" columntype="Hidden"></welririx:gridcolumn>
		</welririx:grid>
		<welririx:button id="btnSelect" runat="server" buttontext="Select" rule="OnSelect"></welririx:button>
		<welririx:button id="btnCancel" runat="server" buttontext="Cancel" rule="DefaultCancelRule" causesvalidation="false"></welririx:button>
	</form>
</body>
</html>
