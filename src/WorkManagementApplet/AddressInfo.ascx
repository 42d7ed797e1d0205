<%@ Control language="c#" Codebehind="AddressInfo.cs" AutoEventWireup="false" Inherits="WorkManagementApplet.AddressInfo" %>
<%@ Register TagPrefix="property" Namespace="Welririx.Property" Assembly="Welririx.WorkManagement" %>
<welririx:uccbindoverride id="uccBindOverride1" runat="server" bindoverride="WorkOrder">
	<welririx:groupbox id="GroupBox1" runat="server" caption="Address" datamember="WorkOrder" visible="true">
		<property:addresscontrol id="uccWorkOrderAddressControl" runat="server" propertyname="Address"></property:addresscontrol>
	</welririx:groupbox>
	<welririx:groupbox id="gbLocation" runat="server" caption="Location" datamember="WorkOrder" visible="true">
		<welririx:editbox id="ebLocationInfo" runat="server" propertyname="Location" isnewline="true"
			labelcaption="Location" labelwidth="140px" columns="50"></welririx:editbox>
	</welririx:groupbox>
</welririx:uccbindoverride>
