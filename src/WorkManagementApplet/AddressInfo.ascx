<%@ Control language="c#" Codebehind="AddressInfo.cs" AutoEventWireup="false" Inherits="WorkManagementApplet.AddressInfo" %>
<welririx:uccbindoverride id="uccBindOverride1" runat="server" bindoverride="WorkOrder">
	<welririx:groupbox id="GroupBox1" runat="server" caption="Address" datamember="WorkOrder" visible="true">
		<property:addresscontrol id="uccWorkOrderAddressControl" runat="server" propertyname="Address"></property:addresscontrol>
	</welririx:groupbox>
	<welririx:groupbox id="gbLocation" runat="server" caption="Location" datamember="WorkOrder" visible="true">
		<welririx:editbox id="ebLocationInfo" runat="server" propertyname="Location" isnewline="true"
			labelcaption="Location" labelwidth="140px" columns="50"></welririx:editbox>
	</welririx:groupbox>
</welririx:uccbindoverride>
