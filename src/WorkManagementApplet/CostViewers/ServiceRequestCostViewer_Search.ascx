<%@ Control language="c#" AutoEventWireup="false" Inherits="WorkManagementApplet.ServiceRequestCostViewer_Search" %>
<welririx:searchgridlayout id="sglSRSearch" runat="server" visible="true">
	<welririx:groupbox id="GroupBox1" runat="server" caption="Service request" visible="true">
		<welririx:editbox id="SearchEdit_ebSRNum" runat="server" datamember="ServiceRequest" propertyname="ServiceRequestNumber" datafieldtype="Integer" isnewline="true" labelcaption="Service Request #" labelwidth="150px" width="120px"></welririx:editbox>
		<welririx:editbox id="SearchEdit_ebResp" runat="server" datamember="ServiceRequest" propertyname="Responsibility#.Code" isnewline="true" labelcaption="Responsibility" labelwidth="150px" width="120px"></welririx:editbox>
		<welririx:assetcontrol id="SearchEdit_AssetControl1" runat="server" labelcaption="Asset"></welririx:assetcontrol>
	</welririx:groupbox>
	<welririx:groupbox id="GroupBox2" runat="server" caption="Dates" visible="true">
		<welririx:searchrange id="srCharged" runat="server" isnewline="true" labelcaption="Charged" labelwidth="150px"></welririx:searchrange>
		<welririx:searchrange id="srScheduled" runat="server" datamember="ServiceRequest" propertyname="ScheduledStartDateTime" isnewline="true" labelcaption="Scheduled" labelwidth="150px"></welririx:searchrange>
		<welririx:searchrange id="srStarted" runat="server" datamember="ServiceRequest" propertyname="StartDateTime" isnewline="true" labelcaption="Started" labelwidth="150px"></welririx:searchrange>
		<welririx:searchrange id="srCompleted" runat="server" datamember="ServiceRequest" propertyname="InspectedDateTime" isnewline="true" labelcaption="Inspected" labelwidth="150px"></welririx:searchrange>
		<welririx:searchrange id="srDue" runat="server" datamember="ServiceRequest" propertyname="InspectionStartDueDateTime" isnewline="true" labelcaption="Inspection due" labelwidth="150px"></welririx:searchrange>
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
		<welririx:dropdownbox id="ddbCompleted" runat="server" noautopostback="true" isnewline="true" labelcaption="Inspected" labelwidth="150px">
			<welririx:dropdownitem runat="server" text="" value="BOTH"></welririx:dropdownitem>
			<welririx:dropdownitem runat="server" text="Yes" value="YES"></welririx:dropdownitem>
			<welririx:dropdownitem runat="server" text="No" value="NO"></welririx:dropdownitem>
		</welririx:dropdownbox>
		<welririx:dropdownbox id="ddbResolved" runat="server" noautopostback="true" isnewline="true" labelcaption="Resolved" labelwidth="150px">
			<welririx:dropdownitem runat="server" text="" value="BOTH"></welririx:dropdownitem>
			<welririx:dropdownitem runat="server" text="Yes" value="YES"></welririx:dropdownitem>
			<welririx:dropdownitem runat="server" text="No" value="NO"></welririx:dropdownitem>
		</welririx:dropdownbox>
		<welririx:dropdownbox id="ddbDue" runat="server" noautopostback="true" isnewline="true" labelcaption="Inspection due" labelwidth="150px">
			<welririx:dropdownitem runat="server" text="" value="BOTH"></welririx:dropdownitem>
			<welririx:dropdownitem runat="server" text="Yes" value="YES"></welririx:dropdownitem>
			<welririx:dropdownitem runat="server" text="No" value="NO"></welririx:dropdownitem>
		</welririx:dropdownbox>
		<welririx:dropdownbox id="ddbSubtotalOn" runat="server" noautopostback="true" isnewline="true" labelcaption="Subtotal on" labelwidth="150px">
			<welririx:dropdownitem runat="server" text="None" value="None"></welririx:dropdownitem>
			<welririx:dropdownitem runat="server" text="Request Type" value="RequestType"></welririx:dropdownitem>
			<welririx:dropdownitem runat="server" text="Responsibility" value="Responsibility"></welririx:dropdownitem>
			<welririx:dropdownitem id="dropDownItem5" runat="server" text="Asset Type" value="AssetType"></welririx:dropdownitem>
			<welririx:dropdownitem runat="server" text="Daily" value="Daily"></welririx:dropdownitem>
			<welririx:dropdownitem runat="server" text="Monthly" value="Monthly"></welririx:dropdownitem>
		</welririx:dropdownbox>
	</welririx:groupbox>
</welririx:searchgridlayout>
