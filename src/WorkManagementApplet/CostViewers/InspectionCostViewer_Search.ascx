<%@ Control language="c#" AutoEventWireup="false" Inherits="WorkManagementApplet.InspectionCostViewer_Search" %>
<welririx:navigationbar id="NavigationBar1" runat="server">
	<welririx:button id="button1" runat="server" buttontext="Search" rule="OnSearch" causesvalidation="false"></welririx:button>
	<welririx:button id="btnClear" runat="server" buttontext="Clear" rule="ClearForm" causesvalidation="false"></welririx:button>
</welririx:navigationbar>
<welririx:groupbox id="GroupBox1" runat="server" caption="Inspection" visible="true">
	<welririx:editbox id="SearchEdit_ebInspectionNum" runat="server" datamember="AssetInspection" propertyname="InspectionNumber" datafieldtype="Integer" isnewline="true" labelcaption="Inspection #" labelwidth="150px" width="120px"></welririx:editbox>
	<welririx:editbox id="SearchEdit_ebResponsibililty" runat="server" datamember="AssetInspection" propertyname="Responsibility" isnewline="true" labelcaption="Responsibility" labelwidth="150px" width="120px"></welririx:editbox>
	<welririx:editbox id="SearchEdit_ebAssignedTo" runat="server" datamember="AssetInspection" propertyname="AssignedTo#.EmployeeID" isnewline="true" labelcaption="Assigned To" labelwidth="150px" width="120px"></welririx:editbox>
	<welririx:assetcontrol id="SearchEdit_AssetControl1" runat="server" labelcaption="Asset"></welririx:assetcontrol>
</welririx:groupbox>
<welririx:groupbox id="GroupBox2" runat="server" caption="Dates" visible="true">
	<welririx:searchrange id="srCharged" runat="server" isnewline="true" labelcaption="Charged" labelwidth="150px"></welririx:searchrange>
	<welririx:searchrange id="srScheduled" runat="server" datamember="AssetInspection" propertyname="ScheduledDateTime" isnewline="true" labelcaption="Scheduled" labelwidth="150px"></welririx:searchrange>
	<welririx:searchrange id="srStarted" runat="server" datamember="AssetInspection" propertyname="StartDateTime" isnewline="true" labelcaption="Started" labelwidth="150px"></welririx:searchrange>
	<welririx:searchrange id="srCompleted" runat="server" datamember="AssetInspection" propertyname="CompletedDateTime" isnewline="true" labelcaption="Completed" labelwidth="150px"></welririx:searchrange>
	<welririx:dropdownbox id="ddbAssigned" runat="server" noautopostback="true" isnewline="true" labelcaption="Assigned" labelwidth="150px">
		<welririx:dropdownitem runat="server" text="" value="BOTH"></welririx:dropdownitem>
		<welririx:dropdownitem runat="server" text="Yes" value="YES"></welririx:dropdownitem>
		<welririx:dropdownitem runat="server" text="No" value="NO"></welririx:dropdownitem>
	</welririx:dropdownbox>
	<welririx:dropdownbox id="ddbScheduled" runat="server" noautopostback="true" isnewline="true" labelcaption="Scheduled" labelwidth="150px">
		<welririx:dropdownitem runat="server" text="" value="BOTH"></welririx:dropdownitem>
		<welririx:dropdownitem runat="server" text="Yes" value="YES"></welririx:dropdownitem>
		<welririx:dropdownitem runat="server" text="No" value="NO"></welririx:dropdownitem>
	</welririx:dropdownbox>
	<welririx:dropdownbox id="ddbStarted" runat="server" noautopostback="true" isnewline="true" labelcaption="Started" labelwidth="150px">
		<welririx:dropdownitem runat="server" text="" value="BOTH"></welririx:dropdownitem>
		<welririx:dropdownitem runat="server" text="Yes" value="YES"></welririx:dropdownitem>
		<welririx:dropdownitem runat="server" text="No" value="NO"></welririx:dropdownitem>
	</welririx:dropdownbox>
	<welririx:dropdownbox id="ddbCompleted" runat="server" noautopostback="true" isnewline="true" labelcaption="Completed" labelwidth="150px">
		<welririx:dropdownitem runat="server" text="" value="BOTH"></welririx:dropdownitem>
		<welririx:dropdownitem runat="server" text="Yes" value="YES"></welririx:dropdownitem>
		<welririx:dropdownitem runat="server" text="No" value="NO"></welririx:dropdownitem>
	</welririx:dropdownbox>
	<welririx:dropdownbox id="ddbSubtotalOn" runat="server" noautopostback="true" isnewline="true" labelcaption="Subtotal on" labelwidth="150px">
		<welririx:dropdownitem runat="server" text="None" value="None"></welririx:dropdownitem>
		<welririx:dropdownitem runat="server" text="Asset Type" value="AssetType"></welririx:dropdownitem>
		<welririx:dropdownitem runat="server" text="Inspection Type" value="InspectionType"></welririx:dropdownitem>
		<welririx:dropdownitem runat="server" text="Responsibility" value="Responsibility"></welririx:dropdownitem>
		<welririx:dropdownitem runat="server" text="Daily" value="Daily"></welririx:dropdownitem>
		<welririx:dropdownitem runat="server" text="Monthly" value="Monthly"></welririx:dropdownitem>
	</welririx:dropdownbox>
</welririx:groupbox>
