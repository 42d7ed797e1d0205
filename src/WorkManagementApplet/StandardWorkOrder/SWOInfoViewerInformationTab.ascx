<%@ Control language="c#" AutoEventWireup="false" %>
<welririx:groupbox id="gbInformation" runat="server" caption="Information" datamember="StandardWorkOrder">
	<welririx:editbox id="ebName" runat="server" propertyname="Name" required="true" isnewline="true"
		labelcaption="Name" labelwidth="120px" width="300px"></welririx:editbox>
	<welririx:editbox id="ebDescription" runat="server" propertyname="Description" isnewline="true"
		labelcaption="Description" labelwidth="120px" width="400px"></welririx:editbox>
</welririx:groupbox>
