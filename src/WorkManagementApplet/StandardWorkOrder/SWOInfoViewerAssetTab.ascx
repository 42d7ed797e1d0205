<%@ Control language="c#" AutoEventWireup="false" %>
<welririx:groupbox id="gbAsset" runat="server" caption="Linear asset range" datamember="StandardWorkOrder">
	<welririx:editbox id="ebLinearFrom" runat="server" propertyname="LinearFromFeet" isnewline="true"
		labelcaption="From (ft)" labelwidth="120px" width="100px"></welririx:editbox>
	<welririx:editbox id="ebLinearTo" runat="server" propertyname="LinearToFeet" isnewline="true"
		labelcaption="To (ft)" labelwidth="120px" width="100px"></welririx:editbox>
</welririx:groupbox>
