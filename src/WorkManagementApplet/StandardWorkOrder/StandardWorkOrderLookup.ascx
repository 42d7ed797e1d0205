<%@ Control language="c#" Codebehind="StandardWorkOrderLookup.ascx.cs" AutoEventWireup="false" Inherits="Welririx.WorkManagement.StandardWorkOrderLookup" %>
<div class="content">
<h1>Standard Work Orders</h1>
<welririx:navigationbar id="NavigationBar1" runat="server">
	<welririx:button id="button1" runat="server" buttontext="Search" rule="PerformSearch" causesvalidation="false"></welririx:button>
	<welririx:button id="btnClear" runat="server" buttontext="Clear" rule="ClearForm" causesvalidation="false"></welririx:button>
	<welririx:button id="btnDelete" runat="server" buttontext="Delete" predefinedtype="Delete" rule="DeleteStandardWorkOrder" causesvalidation="false"></welririx:button>
	<welririx:button id="btnClose" runat="server" buttontext="Close" rule="QuitSearch" causesvalidation="false"></welririx:button>
</welririx:navigationbar>
<welririx:searchgridlayout id="SearchGridLayout1" runat="server" visible="true">
	<welririx:groupbox id="GroupBox1" runat="server" caption="Search" visible="true">
		<welririx:editbox id="ebName" runat="server" propertyname="Name" isnewline="true"
			labelcaption="Name" labelwidth="100px" width="250px"></welririx:editbox>
		<welririx:editbox id="ebDescription" runat="server" propertyname="Description" isnewline="true"
			labelcaption="Description" labelwidth="100px" width="250px"></welririx:editbox>
	</welririx:groupbox>
	<welririx:grid id="gdSearch" runat="server" visible="true" datamember="StandardWorkOrderCollection"
		keycolumn="gcKey" canadd="false" candelete="false" canedit="false" showselection="true" multiselect="true"
		pagesize="15" pagerposition="Bottom" caption="Standard Work Orders">
		<welririx:gridcolumn id="gcKey" runat="server" datafield="StandardWorkOrderKey" columntype="Hidden"></welririx:gridcolumn>
		<welririx:gridcolumn id="gcName" runat="server" datafield="Name" sortfield="Name" headertext="Name"
			zoom="Welririx.WorkManagement.StandardWorkOrderInfoViewerApplet" zoomcolumn="gcKey"></welririx:gridcolumn>
		<welririx:gridcolumn id="gcDescription" runat="server" datafield="Description" sortfield="Description" headertext="Description"></welririx:gridcolumn>
	</welririx:grid>
</welririx:searchgridlayout>
</div>
