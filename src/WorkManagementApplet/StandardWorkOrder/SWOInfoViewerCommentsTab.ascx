<%@ Control language="c#" AutoEventWireup="false" %>
<welririx:groupbox id="gbComments" runat="server" caption="Comments" datamember="StandardWorkOrder">
	<welririx:htmlcomments id="hcDescription" runat="server" propertyname="Description" isnewline="true"
		labelcaption="Description" labelwidth="120px"></welririx:htmlcomments>
</welririx:groupbox>
